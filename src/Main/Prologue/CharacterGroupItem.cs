/*
 * A selectable portrait in the character group picker: each SetData overload sets its Image sprite
 * using the _select suffix, and a click is forwarded to whoever set CharacterSelectedClick.
 */
using UnityEngine;
using Game.Common.MasterEntities;
using UnityEngine.UI;
using Game.Util;
using Game.Common.Assetbundle;
using Game.Common.Sound;

namespace Game.Main.Prologue{
	public class CharacterGroupItem : MonoBehaviour {

		public MCharacterGroup mCharacterGroup;
		public MEventCharacter eventCharacter;

		public delegate void CharacterGroupClick(CharacterGroupItem item);
		public CharacterGroupClick CharacterSelectedClick;

		public void SetData(MCharacterGroup characterGroup,bool init)
		{
			mCharacterGroup = characterGroup;

            // This sprite comes from a prefab image path rather than an asset bundle.
            this.gameObject.GetComponent<Image>().sprite = PrefabImage.Get("Game/Prologue/Prefab/Image/" + characterGroup.image_resource_name + "_select");
        }

        /// <summary>
        /// Loads the sprite from the EventCharacter asset bundle through a newly added
        /// AssetBundleSpriteSetter component.
        /// </summary>
        public void SetData(MEventCharacter eventCharacter,bool isClean = false){
			this.eventCharacter = eventCharacter;
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.EventCharacter.ToString(), eventCharacter.image_resource_name+"_select", this.gameObject.GetComponent<Image>());
		}

		public void CharacterSelectedClickedHandler()
		{
			// Nothing happens if no listener has been set.
			if(CharacterSelectedClick != null) {
				CharacterSelectedClick(this);
			}
		}
	}
}
