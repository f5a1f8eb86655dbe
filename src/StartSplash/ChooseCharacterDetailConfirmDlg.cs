using Game.Common.MasterEntities;
using Game.Main.Prologue;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.StartSplash
{
    /// <summary>
    /// the character's profile picture shown in a confirm dialog
    /// </summary>
    public class ChooseCharacterDetailConfirmDlg : MonoBehaviour
    {
        public Image characterDetail;

        /// <summary>
        /// an event character's picture comes from the event bundle: its caller sets it
        /// </summary>
        public void SetData(CharacterItem characterItem, bool isEvent)
        {
            if (!isEvent)
            {
                SetData(characterItem.character);
            }
        }

        public void SetData(MCharacter mCharacter)
        {
            characterDetail.sprite = PrefabImage.Get("Game/StartSplash/Prefab/Image/" + mCharacter.image_resource_name + "_Detail");
        }
    }
}
