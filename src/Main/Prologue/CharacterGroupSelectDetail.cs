/*
 * Builds the character list for the group stored in PlayerSenceData.registerSelectedCharacterGroup
 * and confirms that group choice. Init starts the BGM and creates one CharacterItem prefab for
 * each matching master character. It wires each item's click to a detail popup and switches the
 * item buttons on a second later. The OK button opens a yes/no dialog whose Yes callback hands the
 * registered group to OkBtnHandler. Back pops the view stack and hooks the restored
 * CharacterGroupSelect, so its OK choice is forwarded through this object's OkBtnHandler.
 */
using DG.Tweening;
using Game.Common;
using Game.Common.Api.BusinessEntities;
using Game.Common.Assetbundle;
using Game.Common.Delegate;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.View;
using Game.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Prologue
{
    public class CharacterGroupSelectDetail : MonoBehaviour
    {
        public delegate void OkBtnHandlerDelegate(CharacterGroupItem selectedCharactGroup);

        public Button okBtn;
        public GameObject container;

        /// <summary>
        /// Set by the owner of this view. Every forwarding method below checks it for null, so if
        /// it is unset, OK does nothing.
        /// </summary>
        public OkBtnHandlerDelegate OkBtnHandler;
        private CharacterItem selectedItem;
        private CharacterItem tempItem;
        private CharacterItem selectedCharacter;
        private CharacterItem lastedItem;
        private List<CharacterItem> characterList = new List<CharacterItem>();

        void Start()
        {
            Init();
        }

        public void Init()
        {
            SoundControll.getInstance().CreateSound("mypage", AssetBundleName.Bgm.ToString());

            var selectedList = new List<MCharacter>();

            var dic = MasterData.characterHb;

            foreach (DictionaryEntry item in dic)
            {
                var mCharacter = item.Value as MCharacter;

                // Only characters whose m_character_group_id matches the registered group get an
                // item; all others are skipped.
                if (mCharacter.m_character_group_id
                    != PlayerSenceData.registerSelectedCharacterGroup.mCharacterGroup.id)
                {
                    continue;
                }

                var itemObj = GameObjectFactory.Create("Game/Prologue/prefab/CharacterItem", container.transform);
                // The character id is appended to the object name so the clones can be told apart
                // in the hierarchy.
                itemObj.name += mCharacter.id;

                var characterItem = itemObj.GetComponent<CharacterItem>();

                // The release date comes from arataCloseFlagTime, formatted as month and day for
                // the notice text.
                var upToReleaseDate = DateTimeUtil.TimestampToDateTime(PlayerSenceData.arataCloseFlagTime);
                var dateStr = upToReleaseDate.ToString("M月d日");
                // While arataCloseFlagTime is later than serverCurrentTime, the character with id
                // 6 shows the release notice and a coming-soon thumbnail. Once that time has
                // passed, it gets its normal thumbnail like the rest.
                if (PlayerSenceData.arataCloseFlagTime > PlayerSenceData.serverCurrentTime && mCharacter.id == 6)
                {
                    characterItem.upToReleaseText.text = "アラタ編は" + dateStr + "\nキャラ選択解禁予定!";
                    characterItem.upToReleaseText.gameObject.SetActive(true);
                    characterItem.characterSelectImageName = "teamselect_tmb_characterF_comingsoon";
                }
                else
                {
                    // characterSelectImageName must be set before SetData, because SetData loads
                    // the sprite by this name.
                    characterItem.characterSelectImageName = "characterselect_tmb_" + mCharacter.image_resource_name;
                }
                if (selectedList.Contains(mCharacter))
                {
                    characterItem.SetData(mCharacter, true);
                }
                else
                {
                    characterItem.SetData(mCharacter, false);
                }
                characterItem.CharacterSelectedClick = CharacterSelectedClickHandler;
                characterList.Add(characterItem);
            }
            EnableCharacterItem();
        }

        private void EnableCharacterItem()
        {
            // Invoke finds EnableItemBtn by its name, so renaming the method would stop the
            // buttons from being switched on. The item buttons are only enabled there, one second
            // after Init.
            Invoke("EnableItemBtn", 1f);
        }

        private void EnableItemBtn()
        {
            foreach (var item in characterList)
            {
                item.GetComponent<Button>().enabled = true;
            }
        }

        /// <summary>
        /// The confirmation body is built from the group's description. Only the Yes button carries
        /// a callback (OkBtnClickedCallBack); No has none.
        /// </summary>
        public void OkBtnClickedHandler()
        {
            SoundControll.getInstance().CreateSound("enter", null);
            string eventName = PlayerSenceData.registerSelectedCharacterGroup.mCharacterGroup.description;
            string strBody = string.Format(LanguageJP.CHARACTER_SELECTED_DESC, eventName);
            DelegateConstant.VoidDelegate okBtnCallback = OkBtnClickedCallBack;

            string strTitle = LanguageJP.CONFIRM;
            var buttonList = new List<ConfirmButton>();
            buttonList.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, okBtnCallback));
            buttonList.Add(new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.NO_BTN, null));
            PopupDlgController.Popup(strTitle, strBody, buttonList, false);
        }

        /// <summary>
        /// Remembers the tapped item and shows its detail in a popup with no action buttons, only
        /// the close button.
        /// </summary>
        public void CharacterSelectedClickHandler(CharacterItem characterItem)
        {
            tempItem = characterItem;
            var obj = PopupDlgController.Popup(string.Empty, "Game/StartSplash/Prefab/ChooseCharacterDetailConfirmDlg", new List<ConfirmButton>(), true);
            obj.GetComponent<ConfirmDlg>().ShowCloseButton();
            // If the popup prefab has no child at this path, the popup still opens but SetData is
            // never called on it.
            var characterTransform = obj.transform.FindChild("Container/Content/ChooseCharacterDetailConfirmDlg");
            if (characterTransform != null)
            {
                var ChooseCharacterDetailConfirmDlg = characterTransform.GetComponent<Game.StartSplash.ChooseCharacterDetailConfirmDlg>();

                ChooseCharacterDetailConfirmDlg.SetData(characterItem, false);
            }
        }

        /// <summary>
        /// Overload that Back installs as CharacterGroupSelect's OK callback. It relays whatever
        /// group that view passes to this object's OkBtnHandler.
        /// </summary>
        private void OkBtnClickedHandler(CharacterGroupItem characterGroupSelect)
        {
            if (OkBtnHandler != null)
            {
                OkBtnHandler(characterGroupSelect);
            }
        }

        /// <summary>
        /// Yes callback of the confirm dialog. It passes the group stored in PlayerSenceData, not
        /// anything picked in this view.
        /// </summary>
        private void OkBtnClickedCallBack()
        {
            if (OkBtnHandler != null)
            {
                OkBtnHandler(PlayerSenceData.registerSelectedCharacterGroup);
            }
        }
        /// <summary>
        /// Returns to the previous view and expects it to carry a CharacterGroupSelect component.
        /// That view's OK choice is then routed through the private overload above.
        /// </summary>
        public void Back()
        {
            var obj = ViewController.GetInstance().Back().gameObject;
            var script = obj.GetComponent<CharacterGroupSelect>();
            script.OkBtnHandler = OkBtnClickedHandler;
        }
    }
}
