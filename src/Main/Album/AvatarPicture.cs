/*
 * Renders one saved avatar as a clickable picture. SetData turns the save's material ids into
 * image resource names, builds the avatar image under the container and keeps a reference to it. A
 * click clones that image, turns on its background and opens an avatar dialog with the save and
 * the clone. SetData therefore has to run before the picture is clicked.
 */
using UnityEngine;
using DG.Tweening;
using Game.Common;
using Game.Common.Data;
using Game.Common.Api.Model;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Common.MyAvatarImage;
using Game.Api.Model.PlayerSignIn;

namespace Game.Main.Album
{
	public class AvatarPicture : MonoBehaviour
	{
		public Transform container;
		public UnityEngine.UI.Button pictureBtn;

		public int avatarSaveId;
		public PlayerCharacterGroup currentCharacterGroup;

		string bodyName;
		string faceName;
		string makingName;
		string rightBodyName;
		string rightFaceName;
		string rightMakingName;
		string backgroundName;
		string effectName;
		string logoName;
		GameObject avatarImageGameObject;

		PlayerCharacterGroup characterGroup;

		PlayerAlbumAvatarSave playerAlbumAvatarSave;

		private void Start()
		{
			pictureBtn.onClick.AddListener(BackgroundBtnOnClickHandler);
		}

		public void SetData(PlayerAlbumAvatarSave playerAlbumAvatarSave)
		{
			this.playerAlbumAvatarSave = playerAlbumAvatarSave;
			// Body, face and making are looked up with the save's selected character id, while
			// background, effect and logo below use character id 0.
			bodyName = PlayerAvatarData.GetImageResource(playerAlbumAvatarSave.selected_m_character_id, playerAlbumAvatarSave.character_1_body_m_avatar_material_id);
			faceName = PlayerAvatarData.GetImageResource(playerAlbumAvatarSave.selected_m_character_id, playerAlbumAvatarSave.character_1_face_m_avatar_material_id);
			makingName = PlayerAvatarData.GetImageResource(playerAlbumAvatarSave.selected_m_character_id, playerAlbumAvatarSave.character_1_making_m_avatar_material_id);

			// A material id of 0 gives an empty name instead of a resource lookup; the same rule
			// holds for effect and logo.
			if (playerAlbumAvatarSave.background_m_avatar_material_id == 0)
			{
				backgroundName = string.Empty;
			}
			else
			{
				backgroundName = PlayerAvatarData.GetImageResource(0, playerAlbumAvatarSave.background_m_avatar_material_id);
			}
			if (playerAlbumAvatarSave.effect_m_avatar_material_id == 0)
			{
				effectName = string.Empty;
			}
			else
			{
				effectName = PlayerAvatarData.GetImageResource(0, playerAlbumAvatarSave.effect_m_avatar_material_id);
			}
			if (playerAlbumAvatarSave.logo_m_avatar_material_id == 0)
			{
				logoName = string.Empty;
			}
			else
			{
				logoName = PlayerAvatarData.GetImageResource(0, playerAlbumAvatarSave.logo_m_avatar_material_id);
			}

			AvatarData avatar = new AvatarData(bodyName, faceName, makingName, backgroundName, effectName, logoName);
			// The created image is kept so a click can clone it later.
			avatarImageGameObject = AvatarImage.Create(avatar, container);
		}


		private void BackgroundBtnOnClickHandler()
		{
			// The dialog gets a clone, so turning the background on affects only the copy and not
			// the image in the list.
			GameObject avatarGameObject = Instantiate(avatarImageGameObject);
			AvatarPhoto avatarPhoto = avatarGameObject.GetComponent<AvatarPhoto>();
			avatarPhoto.ShowAvatarBg(true);
			GameObject gameObject = GameObjectFactory.Create("Game/Main/Album/Prefab/AvatarDlg", SceneConstant.UIContainer.transform);
			AvatarDlg avatarDlg = gameObject.GetComponent<AvatarDlg>();
			avatarDlg.Init(playerAlbumAvatarSave, avatarGameObject);
		}

		void OnDestory()
		{
			pictureBtn.onClick.RemoveListener(BackgroundBtnOnClickHandler);
		}
	}
}
