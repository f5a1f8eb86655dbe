/*
 * A popup that fills its title, body and confirm label and destroys itself when the close button
 * is pressed. On confirm it passes its own GameObject to ConfirmEvent, leaving any closing to that
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Main.StoryPage;

namespace Game.Events.StoryPage
{
	public class EventFinalCheckPopup : MonoBehaviour {
		
		public delegate void ConfirmDelegate(GameObject popup);
		public ConfirmDelegate ConfirmEvent;

		public Button closeBtn;
		public Button confirmBtn;

		public Text Content;
		public Text confirmText;
		public Text TitleText;

		AvatarCheckMaterialThumb avatarCheckThumb;
		/// <summary>
		/// Each call adds the listeners again, so calling it twice makes one click run Close or
		/// Confirm twice.
		/// </summary>
		public void SetData(string Title, string Contents, string ConfirmText, AvatarCheckMaterialThumb avatarCheckThumb)
		{
			this.TitleText.text = Title;
			this.Content.text = Contents;
			this.confirmText.text = ConfirmText;
			this.avatarCheckThumb = avatarCheckThumb;
			BtnEventRegister ();
		}

		void BtnEventRegister()
		{
			closeBtn.onClick.AddListener (Close);
			confirmBtn.onClick.AddListener (Confirm);
		}

		void Close()
		{
			Destroy (this.gameObject);
		}

		void Confirm()
		{
			if(ConfirmEvent != null)
			{
				ConfirmEvent(this.gameObject);
			}

		}

	}
}
