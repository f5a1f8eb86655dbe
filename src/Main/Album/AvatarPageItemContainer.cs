/*
 * Shows one saved avatar inside a grid cell. SetData first clears any picture already in the cell,
 * then creates either an event avatar picture or a normal avatar picture for the save, named after
 * the save id.
 */
using UnityEngine;
using Game.Common;
using Game.Common.Factory;
using Game.Common.Api.Model;
using Game.Api.Model.PlayerSignIn;

namespace Game.Main.Album
{
	public class AvatarPageItemContainer : MonoBehaviour
	{
		PlayerAlbumAvatarSave avatarSave;
		PlayerCharacterGroup currentPlayerGroup;

		public void SetData(PlayerCharacterGroup currentPlayerGroup, PlayerAlbumAvatarSave avatarSave)
		{
			DestroyChildrenItem();
			this.avatarSave = avatarSave;
			this.currentPlayerGroup = currentPlayerGroup;
			// A group id of 0 marks an event-limited avatar; only the normal picture receives the
			// current character group.
			if (avatarSave.m_character_group_id == 0)
			{
				//イベント限定のアバターを動的生成
				GameObject gameObject = GameObjectFactory.Create("Game/Events/Avatar/Prefab/EventAvatarPicture", transform);
				gameObject.name = "AvatarPicture_" + avatarSave.id;
				Game.Events.Jacekt.EventAvatarPicture avatarPicture = gameObject.GetComponent<Game.Events.Jacekt.EventAvatarPicture>();
				avatarPicture.avatarSaveId = avatarSave.id;
				avatarPicture.CreateAvatarPicture(avatarSave);
			}
			else
			{
				//通常のアバターを動的生成
				GameObject gameObject = GameObjectFactory.Create("Game/Main/Album/Prefab/AvatarPicture", transform);
				gameObject.name = "AvatarPicture_" + avatarSave.id;
				AvatarPicture avatarPicture = gameObject.GetComponent<AvatarPicture>();
				avatarPicture.avatarSaveId = avatarSave.id;
				avatarPicture.currentCharacterGroup = currentPlayerGroup;
				avatarPicture.SetData(avatarSave);
			}
		}

		void DestroyChildrenItem()
		{
			int childCount = transform.childCount;
			// Walks the children from last to first. Destroy only takes effect at the end of the
			// frame, so old children sit next to the new picture until then.
			for (int i = childCount; i > 0; i--)
			{
				Destroy(transform.GetChild(i - 1).gameObject);
			}
		}
	}
}
