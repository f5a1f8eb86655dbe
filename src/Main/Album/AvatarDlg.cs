/*
 * Enlarged view of one saved avatar photo, with paging and deletion. Init moves the prebuilt photo
 * into the container and records the save. Start then finds that save's index in the shared
 * AvatarPage.plAmAvatarSaveList, which the arrows step through, rebuilding the photo each time.
 * Init therefore has to run before Start, because Start reads the save's id. Delete hides the
 * dialog behind a confirm popup; on yes it launches a BELAvatarsnapDelLogic request. When that
 * succeeds, a completion popup opens and the album detail Avatar tab is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Main.Avatar;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Language;
using Game.Common.MyAvatarImage;
using Game.Common.Popup;
using Game.Common.Delegate;
using Game.Common.Scene;

namespace Game.Main.Album
{
	public class AvatarDlg : MonoBehaviour
	{
		public Button CancelBtn;
		public Button DeleteBtn;
		public Button leftArrow;
		public Button rightArrow;
		public Transform container;
		/// <summary>
		/// The save being shown; its id is used for the index lookup and for the delete request.
		/// </summary>
		private PlayerAlbumAvatarSave currentPlayerAlbumAvatar;
		private AvatarPicture avatarPicture;
		/// <summary>
		/// The completion popup, destroyed together with the dialog in DestroyPopup.
		/// </summary>
		private GameObject delConfirm;
		private GameObject avatarImageGameObject;

		/// <summary>
		/// Index into AvatarPage.plAmAvatarSaveList; FindIndex gives -1 when the save is not in the
		/// list.
		/// </summary>
		private int currentPicIndex;

		void Start()
		{
			CancelBtn.onClick.AddListener (CancelBtnOnClickHandler);
			DeleteBtn.onClick.AddListener (DeleteBtnOnClickHandler);
			leftArrow.onClick.AddListener (LeftArrowClickHandler);
			rightArrow.onClick.AddListener (RightArrowClickHandler);	

			currentPicIndex = AvatarPage.plAmAvatarSaveList.FindIndex (obj => obj.id == currentPlayerAlbumAvatar.id);
			ShowArrowBtn ();
		}

		public void Init(PlayerAlbumAvatarSave playerAlbumAvatarSave,GameObject go)
		{
			currentPlayerAlbumAvatar = playerAlbumAvatarSave;

			// Setting transform.parent keeps the world position, so the anchored position and
			// scale are reset to center the photo in the container.
			go.transform.parent = container;
			RectTransform gorrect = go.GetComponent<RectTransform> ();
			gorrect.anchoredPosition = Vector2.zero;
			go.transform.localScale = Vector3.one;
		}

		void LeftArrowClickHandler()
		{
			// Only reachable while the index is above 0, because ShowArrowBtn hides this arrow at
			// 0.
			currentPicIndex--;
			currentPlayerAlbumAvatar = AvatarPage.plAmAvatarSaveList [currentPicIndex];
			ShowAvatarPhoto (currentPlayerAlbumAvatar);

			ShowArrowBtn ();
		}

		void RightArrowClickHandler()
		{
			currentPicIndex++;
			currentPlayerAlbumAvatar = AvatarPage.plAmAvatarSaveList [currentPicIndex];
			ShowAvatarPhoto (currentPlayerAlbumAvatar);
			
			ShowArrowBtn ();
		}
			
		/// <summary>
		/// With three saves: index 0 shows only the right arrow, 1 shows both, and 2 shows only the
		/// left. With a single save, both arrows are hidden.
		/// </summary>
		private void ShowArrowBtn()
		{
			Debuger.Log ("number is : " + currentPicIndex);
			if (currentPicIndex == 0)
			{
				leftArrow.gameObject.SetActive (false);
			} 
			else
			{
				leftArrow.gameObject.SetActive (true);
			}

			if (currentPicIndex == AvatarPage.plAmAvatarSaveList.Count - 1)
			{
				rightArrow.gameObject.SetActive (false);
			} 
			else
			{
				rightArrow.gameObject.SetActive (true);
			}
		}

		private void ShowAvatarPhoto(PlayerAlbumAvatarSave playerAlbumAvatarSave)
		{
			// Destroy is deferred until the end of the frame, so childCount and GetChild stay
			// stable during this loop.
			for (int i = 0; i < container.childCount; i++)
			{
				GameObject.Destroy (container.GetChild (i).gameObject);
			}

			// A group id of 0 marks an event avatar, built by EventCreateAvatarManager; other
			// saves are assembled from their material ids.
			if (playerAlbumAvatarSave.m_character_group_id == 0)
			{
				EventCreateAvatarManager createAvatarManager = new EventCreateAvatarManager ();
				Game.Events.Avatar.EventAvatarPhoto avatarPhoto = createAvatarManager.CreateEventAvatar (playerAlbumAvatarSave, false, container.transform);
				avatarPhoto.ShowAvatarBg (true);
			}
			else
			{
				// Body, face and dress are resolved against the selected character. The optional
				// layers below use character 0, and a material id of 0 means that layer is empty.
				string bodyName = Common.Data.PlayerAvatarData.GetImageResource(playerAlbumAvatarSave.selected_m_character_id, playerAlbumAvatarSave.character_1_body_m_avatar_material_id);
				string faceName = Common.Data.PlayerAvatarData.GetImageResource(playerAlbumAvatarSave.selected_m_character_id, playerAlbumAvatarSave.character_1_face_m_avatar_material_id);
				string dressName = Common.Data.PlayerAvatarData.GetImageResource(playerAlbumAvatarSave.selected_m_character_id, playerAlbumAvatarSave.character_1_making_m_avatar_material_id);	
	
				string backgroundName = string.Empty;
				string effectName = string.Empty;
				string logoName = string.Empty;
				
				if (playerAlbumAvatarSave.background_m_avatar_material_id == 0)
				{
					backgroundName = string.Empty;
				}
				else
				{
					backgroundName = Common.Data.PlayerAvatarData.GetImageResource (0,playerAlbumAvatarSave.background_m_avatar_material_id);
				}
				
				if (playerAlbumAvatarSave.effect_m_avatar_material_id == 0)
				{
					effectName = string.Empty;
				}
				else
				{
					effectName = Common.Data.PlayerAvatarData.GetImageResource (0,playerAlbumAvatarSave.effect_m_avatar_material_id);
				}
				
				if (playerAlbumAvatarSave.logo_m_avatar_material_id == 0)
				{
					logoName = string.Empty;
				}
				else
				{
					logoName = Common.Data.PlayerAvatarData.GetImageResource (0,playerAlbumAvatarSave.logo_m_avatar_material_id);
				}
	
				AvatarData avatarData = new AvatarData (bodyName, faceName, dressName, backgroundName, effectName, logoName);
				// The photo is created as a child of the container.
				avatarImageGameObject = AvatarImage.Create (avatarData,container);
				AvatarPhoto avatarPhoto = avatarImageGameObject.GetComponent<AvatarPhoto> ();
				avatarPhoto.ShowAvatarBg (true);
			}
		}

		void DeleteBtnOnClickHandler()
		{
			string popupTitle = LanguageJP.DELETE_CONFIRM_DLG_TITLE;
			string popupDlg = LanguageJP.DELETE_CONFIRM_DLG;
			List<ConfirmButton> confirmBtnList = new List<ConfirmButton> ();
			// Yes starts the delete request; No brings back this dialog, which was hidden while
			// the popup is open.
			confirmBtnList.Add (new ConfirmButton (ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, DeleteCompleteHandler, true, true));
			confirmBtnList.Add (new ConfirmButton (ConfirmButtonType.NoBtn, LanguageJP.NO_BTN, ShowGameObject, true, true));
			PopupDlgController.Popup (popupTitle, popupDlg, confirmBtnList);

			gameObject.SetActive (false);
		}

		public void ShowGameObject()
		{
			gameObject.SetActive (true);
		}

		void DeleteConfirmHandler()
		{
			// Hides the dialog again, shows a completion popup with only an OK button, and hides
			// the delete button.
			gameObject.SetActive (false);
			string popupTitle = LanguageJP.DELETE_CONFIRM_DLG_TITLE;
			string popupDlg = LanguageJP.DELETE_CONFIRM_COMPLETE_DLG;
			List<ConfirmButton> confirmBtnList = new List<ConfirmButton> ();
			confirmBtnList.Add (new ConfirmButton (ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, DestroyPopup, true, true));
			delConfirm = PopupDlgController.Popup (popupTitle, popupDlg, confirmBtnList);
			DeleteBtn.gameObject.SetActive (false);
		}

		void DestroyPopup()
		{
		    // Removes both this dialog and the completion popup it opened.
		    Destroy(gameObject);
            Destroy(delConfirm);
        }

		void DeleteCompleteHandler()
		{
			// The request component is attached to the page container rather than to this dialog;
			// launch is set after the id and the callback are assigned.
			BELAvatarsnapDelLogic del = SceneConstant.sceneContainer.pageContainer.gameObject.AddComponent<BELAvatarsnapDelLogic>();
			del.id = currentPlayerAlbumAvatar.id;
			del.functionDel = AvatarsnapDelCompleteHandler;
			del.launch = true;
		}

		void AvatarsnapDelCompleteHandler(bool success,object obj)
		{
			// On failure nothing happens, and the dialog stays hidden from when the confirm popup
			// opened.
			if (success == true)
			{
				DeleteConfirmHandler ();
				// Finds the detail screen by the object name "AlbumDetail"; GameObject.Find
				// returns active objects only. Rebuilding the Avatar tab refreshes the list after
				// the deletion.
				AlbumDetails albumDetailPage = GameObject.Find ("AlbumDetail").GetComponent<AlbumDetails> ();
				albumDetailPage.SwitchTabHandler ("Avatar");
			}
		}
					
		void CancelBtnOnClickHandler()
		{
			Destroy (gameObject);
		}

		void OnDestory()
		{
			CancelBtn.onClick.RemoveListener (CancelBtnOnClickHandler);
			DeleteBtn.onClick.RemoveListener(DeleteBtnOnClickHandler);
			leftArrow.onClick.RemoveListener (LeftArrowClickHandler);
			rightArrow.onClick.RemoveListener (RightArrowClickHandler);
		}
	}
}
