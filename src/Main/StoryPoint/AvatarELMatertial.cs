/*
 * Behaves like the check-point material button: an inactive IconHad offers a purchase dialog and
 * an active one opens the achievement page. Here the dialog content loads the AvatarElBuyConfirm
 * prefab. Confirming shows only a completion dialog, with no buy request and no change to IconHad.
 */
namespace Game.Main.StoryPoint {
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using Common.Factory;
	using Common.Scene;
	using Common.Language;
	using Common.Popup;
	using Common.Data;
	using Common.Delegate;

	public class AvatarELMatertial : MonoBehaviour {

		[SerializeField]
		public GameObject IconHad;

		void Start() {
			transform.GetComponent<Button>().onClick.AddListener(avatarOnClickHandler);
		}

		void avatarOnClickHandler() {

			// IconHad's own active flag stands in as the ownership state.
			if(!this.IconHad.activeSelf) {
				string title = LanguageJP.BUY_DLG_TITLE;
				// A prefab path used as the dialog content and passed to Popup together with true.
				string content = "Game/Main/StoryPage/Prefab/AvatarElBuyConfirm";
				List<ConfirmButton> list = new List<ConfirmButton>() {
							new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.AVATAR_BUY, AvatarBuyComplete),
							new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.NO_BTN)
					};
				PopupDlgController.Popup(title, content, list, true);
			} else {
				StackViewFactory.Create("Game/Main/StoryPage/Prefab/AvatarAchieveCheckPoint", SceneConstant.sceneContainer.pageContainer, true);
			}
		}

		/// <summary>
		/// Shows the completion dialog only; its single button has no callback.
		/// </summary>
		private void AvatarBuyComplete() {
			PopupDlgController.Popup(
				LanguageJP.BUY_COMPLETE_TITLE,
				LanguageJP.BUY_COMPLETE_DLG_DESC,
				new System.Collections.Generic.List<ConfirmButton>() {
					new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.AVATAR_BUY, null),
				});
		}

		void OnDestory() {
			transform.GetComponent<Button>().onClick.RemoveListener(avatarOnClickHandler);
		}
	}
}
