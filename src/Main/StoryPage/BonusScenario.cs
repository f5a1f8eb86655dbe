/*
 * Popup that offers a bonus scenario after a story. The play button runs the scenario with
 * CloseBtnClickHandler as its finish callback, and the close button goes straight to that handler.
 * The next page depends on API_INFO.is_favor_up and on whether an event is running. The header is
 * hidden while the popup is enabled and shown again when it closes.
 */
namespace Game.Main.StoryPage {
	using UnityEngine;
	using UnityEngine.UI;
	using Scenario;
	using Common.Assetbundle;
	using Common.Scene;
	using Common.Data;
	using Common.Factory;
	using Api.Model.PlayerSignIn;
	using Common.Api.Model;

	public class BonusScenario : MonoBehaviour {
		[SerializeField]
		public Button playScenarioBtn;
		[SerializeField]
		public Button closeBonusScenarioBtn;
		BELAPIInfo API_INFO;
		private PlayerCharacterGroup beforePlayerCharacterGroup = null;

		void Start() {
			playScenarioBtn.onClick.AddListener(PlayScenarioBtnClickHandler);
			closeBonusScenarioBtn.onClick.AddListener(CloseBtnClickHandler);
		}

		/// <summary>
		/// Must be called before either button is used, because both handlers read API_INFO. A null
		/// group keeps the one stored before.
		/// </summary>
		public void SetData(BELAPIInfo API_INFO, PlayerCharacterGroup characterGroup = null) {
			this.API_INFO = API_INFO;
			if(characterGroup != null) {
				this.beforePlayerCharacterGroup = characterGroup;
			}
		}

		void PlayScenarioBtnClickHandler() {
			// The scenario type, file path and file name all come from the bonus_ fields of
			// API_INFO. When the scenario finishes, the same close path runs.
			ScenarioController.GetInstance().PlaySingle(   this.API_INFO.bonus_scenario_type, this.API_INFO.bonus_utage_file_path, this.API_INFO.bonus_utage_file_name
				,ScenarioEntrance.None,
				CloseBtnClickHandler);
		}

		void CloseBtnClickHandler() {
			// When favor went up, StoryResult opens with the stored before-group and
			// canShowHeartEffect set. Otherwise a ticket check page opens, using the event version
			// while an event runs.
			if(API_INFO.is_favor_up) {
				GameObject story = StackViewFactory.Create("Game/Main/StoryPage/Prefab/StoryResult", SceneConstant.sceneContainer.pageContainer, true).gameObject;
				StoryResult component = story.GetComponent<StoryResult>();
				component.SetBeforePlayerCharacterGroup(this.beforePlayerCharacterGroup);
				component.canShowHeartEffect = true;
			} else {
				if(Events.Avatar.EventInstance.GetInstance().isEvent) {
					Common.Factory.StackViewFactory.Create("Game/Events/StoryPage/Prefab/EventTicketCheck", SceneConstant.sceneContainer.pageContainer, true);
				} else {
					StackViewFactory.Create("Game/Main/StoryPage/Prefab/TicketCheck", SceneConstant.sceneContainer.pageContainer, true);
				}
			}
			SceneConstant.sceneContainer.header.Show();
		}

		void OnEnable() {
			// Hidden here and shown again at the end of CloseBtnClickHandler.
			SceneConstant.sceneContainer.header.Hide();
		}
	}

}
