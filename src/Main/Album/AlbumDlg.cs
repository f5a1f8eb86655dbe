/*
 * Popup that shows one album entry. SetData branches on the runtime type of the object it
 * receives: CG, scenario, voice scenario or ending sheet. Each branch fills the label, text and
 * image in its own way. The title is the current character's name, or the current character
 * group's description when PlayerSenceData has no current character. The read button calls the
 * optional readScenario callback and then destroys the dialog. The close button plays a cancel
 * sound and destroys it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Scene;
using Game.Common.MasterEntities;
using Game.Common.Api.Model;
using Game.Common.Language;
using Game.Common.Assetbundle;
using Game.Common.GlobalData;
using Game.Common.Sound;

namespace Game.Main.Album
{
	public class AlbumDlg : MonoBehaviour
	{

		public Text title;
		public Text albumLabel;
		public GameObject voiceImg;
		public Button speaker;
		public Image image;
		public Text content;
		public Button readScenarioBtn;
		public Button closeBtn;
		public delegate void ReadScenarioDelegate();
		/// <summary>
		/// Set by whoever opens the dialog; when it is null, the read button only closes the
		/// dialog.
		/// </summary>
		public ReadScenarioDelegate readScenario;
	    /// <summary>
	    /// Set only by the CG branch; Speaker plays whatever name it holds.
	    /// </summary>
	    string voiceName;

		void Start()
		{
			closeBtn.onClick.AddListener (CloseBtnOnClickHandler);
			readScenarioBtn.onClick.AddListener (ReadScenario);
		}

		public void SetData(object obj)
		{
			 // The group lookup runs on every call, even when the character's name ends up as the
			 // title.
			 var characterGroupName = MasterData.GetMCharacterGroup (PlayerSenceData.currentMCharacterGroupId).description
;
			title.text = PlayerSenceData.currentCharacter == null ? characterGroupName : PlayerSenceData.currentCharacter.name;

			// The first matching type wins; an object of any other type leaves only the title
			// filled in.
			if (obj is BELAlbumCgInfo)
			{
                
				BELAlbumCgInfo albumCgInfo = obj as BELAlbumCgInfo;

				albumLabel.gameObject.SetActive (true);
				albumLabel.text = albumCgInfo.title;
				    voiceName = albumCgInfo.voice_resource_name;
				    // The speaker handler is attached only for CG entries.
				    speaker.onClick.AddListener (Speaker);
                content.gameObject.SetActive(false);

                gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Album.ToString(), albumCgInfo.dlg_image_resource_name, image);
				image.gameObject.SetActive (true);
			}

			else if (obj is BELAlbumScenarioInfo)
			{
				BELAlbumScenarioInfo albumScenarioInfo = obj as BELAlbumScenarioInfo;

				content.text = albumScenarioInfo.title;

				bool hasVoice = false;
				// Fixed to false, so the voice icon is always hidden for scenario entries.
				voiceImg.SetActive(hasVoice);

				// With an image name, the image is loaded and the visibility of the content and
				// image objects is left as it was. Without one, a text-only layout is used
				// instead.
				if (!String.IsNullOrEmpty(albumScenarioInfo.image_resource_name))
				{
					gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Album.ToString(), albumScenarioInfo.image_resource_name, image);
				}
				else
				{
					content.gameObject.SetActive (true);
					image.gameObject.SetActive (false);
					// Replaces the plain title set above with the title plus a fixed language line
					// below it.
					content.text = albumScenarioInfo.title + "\n" + LanguageJP.ALBUM_DLG_CONTENT;
				}
			}

		    else if (obj is BELAlbumVoiceScenarioInfo)
		    {
		        BELAlbumVoiceScenarioInfo albumVoiceScenario = obj as BELAlbumVoiceScenarioInfo;

                content.text = albumVoiceScenario.title;
		        
                // Same fallback as the scenario branch, but the voice icon is left as it is.
                if (!String.IsNullOrEmpty(albumVoiceScenario.image_resource_name))
		        {
		            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Album.ToString(), albumVoiceScenario.image_resource_name, image);
		        }
                else
                {
                    content.gameObject.SetActive(true);
                    image.gameObject.SetActive(false);
                    content.text = albumVoiceScenario.title + "\n" + LanguageJP.ALBUM_DLG_CONTENT;
                }
            }

		    else if (obj is BELEndingCompleteSheetInfo)
		    {
		        // Ending entries are always shown as text only, with no image.
		        BELEndingCompleteSheetInfo endinginfo = obj as BELEndingCompleteSheetInfo;
                content.text = endinginfo.title;
                image.gameObject.SetActive(false);
		        content.gameObject.SetActive(true);
                content.text = endinginfo.title + "\n" + LanguageJP.ALBUM_DLG_CONTENT;
		    }
		}

	    void Speaker()
	    {
	        SoundControll.getInstance().CreateSound(voiceName);
	    }
		void CloseBtnOnClickHandler()
		{
		    SoundControll.getInstance().CreateSound("cancel");
			GameObject.Destroy (gameObject);
		}

		void OnDestroy()
		{
			closeBtn.onClick.RemoveListener (CloseBtnOnClickHandler);
		}

		void ReadScenario()
		{
			// The callback runs before Destroy, and Destroy is deferred, so the callback can still
			// use this dialog.
			if (readScenario != null)
			{
				readScenario ();
			}

			GameObject.Destroy (gameObject);
		}
	}
}
