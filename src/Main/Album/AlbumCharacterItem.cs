/*
 * One thumbnail in the album. SetData stores the character and loads its thumbnail sprite from the
 * character asset bundle, and ItemClicked passes the stored character to the CharacterClicked
 * delegate that Album sets.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.MasterEntities;
using Game.Common.Assetbundle;
using Game.Common.Util;
using Game.Common.Popup;
using Game.Common.ConstDef;
using Game.Common.Sound;

namespace Game.Main.Album
{
	public class AlbumCharacterItem : MonoBehaviour
	{
		private MCharacter character = null;

		public delegate void AlbumCharacterClicked(MCharacter character);
		public AlbumCharacterClicked CharacterClicked;
		public Image figure;

		public void SetData(MCharacter character)
		{
			this.character = character;
			// A null character leaves the figure image unchanged, but it is still passed on when
			// the item is clicked.
			if (character != null) {
				var IN_GAME_IMAGE_RESOURCE_ROOT_PATH = gameObject.AddComponent<AssetBundleSpriteSetter> ();
				var IMAGE_NAME = "characterselect_tmb_" + character.image_resource_name;
				IN_GAME_IMAGE_RESOURCE_ROOT_PATH.CreateSprite(AssetBundleName.Character.ToString(), IMAGE_NAME, figure);
			}
		}

		public void ItemClicked()
		{
			if (CharacterClicked != null) {
				CharacterClicked.Invoke (character);
			}
		}
	}
}
