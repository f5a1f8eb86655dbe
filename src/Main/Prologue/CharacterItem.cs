/*
 * Backs one selectable character tile, filled from either an MCharacter or an MEventCharacter. It
 * reports taps through two delegate fields that the owning list sets. Both click handlers do
 * nothing while their delegate is null.
 */
using Game.Common.Assetbundle;
using Game.Common.MasterEntities;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Prologue
    {
    public class CharacterItem : MonoBehaviour
        {
        public delegate void CharacterClick(CharacterItem item);
        public Image characterSelectImage;
        public GameObject clean;
        public GameObject shadow;
        public GameObject cancelBtn;
        public GameObject Icon;
        public Button selectBtn;
        public Button characterBtn;
        public MCharacter character;
        public MEventCharacter eventCharacter;

        public Text upToReleaseText;
        [HideInInspector]
        public string characterSelectImageName;

        public CharacterClick CharacterSelectedClick;
        public CharacterClick CharacterCancleClick;

        /// <summary>
        /// Loads the sprite named by characterSelectImageName from the Character bundle, so that
        /// field must be set before this call. Each call adds another AssetBundleSpriteSetter
        /// component to the object.
        /// </summary>
        public void SetData(MCharacter character, bool init)
            {
            this.character = character;
            //アセットバンドルから読み込み
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Character.ToString(), characterSelectImageName, characterSelectImage);
            // init true marks an already chosen character: the shadow is shown and selectBtn is
            // disabled.
            if (init)
                {
                shadow.SetActive(true);
                selectBtn.enabled = false;
                }
            }

        /// <summary>
        /// Event variant: it enables characterBtn and shows the clean marker only when isClean is
        /// true. It loads image_resource_name plus "_select" from the EventCharacter bundle into
        /// this object's own Image.
        /// </summary>
        public void SetData(MEventCharacter eventCharacter, bool isClean = false)
            {
			characterBtn.enabled = true;
            clean.SetActive(isClean);
            this.eventCharacter = eventCharacter;
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.EventCharacter.ToString(), eventCharacter.image_resource_name + "_select",
                gameObject.GetComponent<Image>());
            }

        public void CharacterSelectedClickedHandler()
            {
            if (CharacterSelectedClick != null)
                {
                CharacterSelectedClick(this);
                }
            }

        public void CharacterCancleClickedHandler()
            {
            if (CharacterCancleClick != null)
                {
                CharacterCancleClick(this);
                }
            }
        }
    }
