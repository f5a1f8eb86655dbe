/*
 * Dialog for spending an owned favor item on the currently selected character. Awake captures that
 * character and SetData fills the item texts and count. ShowArrowBtn and SetChangeValue decide how
 * many items may be chosen and which arrows show, keeping favor_point plus value × 100 per item at
 * or under 100. The use button sends BELPlayerAddFavor with the chosen count. On success a popup
 * appears, and closing it refreshes the item grid, the Status page and the FinalCheckPoint page
 * before the dialog destroys itself. Cancel just destroys the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Popup;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Common.Assetbundle;
using Game.Common.GlobalData;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Language;

using Game.Common.Delegate;
using Game.Common.Api.BusinessEntities;
using Game.Common.MasterEntities;
using Game.Common.Api.Model;
using Game.Common.Api;
using Game.Common.Sound;
using Game.Common.Data;
using Game.Main.Status;
using Game.Main.Item;

namespace Game.Main.StoryPage
{
    public class FavorUpItemDlg : MonoBehaviour
    {
        public Button useBtn;
        public GameObject notActive;                    // ＯＫボタン制御用

        public Button CancelBtn;
        public Button LeftArrow;
        public Button RightArrow;
        public Image itemImage;                 // アイテム画像
        public Text itemName;                   // アイテム名
        public Text itemDesp;                   // アイテム説明
        public Text ownValue;                   // お持ち数
        public Text useCount;                   // 使用数 
        public Text changeValueText;            // 変化する値の文章
        public Text confirmText;
        public Text OwnerLabel;
        public Text NowNumber;
        public Text OKBtnText;

        private Game.Api.Model.PlayerSignIn.PlayerCharacterGroup currentPlayerCharacterGroup;
        private Api.Model.PlayerSignIn.PlayerCharacter currentSelectedCharacter;           // カード
        private BELPlayerItem playerItem;
        /// <summary>
        /// Copied from playerItem.num in SetData; the right arrow never raises ChoiceNum past it.
        /// </summary>
        private int ownNum;                                             // 诚意アイテムの所有数
        /// <summary>
        /// ShowArrowBtn overwrites it: 0 when favor is already full, otherwise back to 1.
        /// </summary>
        private int ChoiceNum = 1;                                              // 選択數、デフォートは「１」

        void Awake()
        {
            // Taken in Awake, so it is set before SetData reads its favor_point.
            currentSelectedCharacter = PlayerDataGetter.GetCurrentSelectedPlayerCharacter();
        }

        // Use this for initialization
        void Start()
        {
            LeftArrow.onClick.AddListener(LeftArrowOnClick);
            RightArrow.onClick.AddListener(RightArrowOnClick);
            useBtn.onClick.AddListener(UseBtnClickHandler);
            CancelBtn.onClick.AddListener(CancelBtnOnClick);
        }

        /// <summary>
        /// 送った情報で動態的にアイテム情報を表示する。
        /// </summary>
        public void SetData(BELPlayerItem playerItem)
        {
            this.playerItem = playerItem;
            ownNum = playerItem.num;
            gameObject.AddComponent<AssetBundleSpriteSetter>().
                CreateSprite(AssetBundleName.Item.ToString(), playerItem.item.image_resource_name, itemImage);
            itemName.text = playerItem.item.name;
            itemDesp.text = playerItem.item.description;
            ownValue.text = playerItem.num.ToString();

            // Shows the default count first; the ShowArrowBtn call right after may change it to 0.
            useCount.text = ChoiceNum.ToString();

            ShowArrowBtn();
            SetChangeValue();

            confirmText.text = LanguageJP.ITEM_USE_CONFIRMTEXT;
        }

        // 使用のボタンクリック処理
        private void UseBtnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap", null, null);
            // Disabling the button blocks a second request; only ShowArrowBtn turns it back on,
            // and AddFavorFinish does not.
            useBtn.enabled = false;
            BELPlayerAddFavor bELPlayerAddFavorLogic = gameObject.AddComponent<BELPlayerAddFavor>();
            bELPlayerAddFavorLogic.playerCharacterId = currentSelectedCharacter.id;
            bELPlayerAddFavorLogic.itemType = playerItem.item_type;
            // ChoiceNum items are spent in one request; it is 0 only when ShowArrowBtn has already
            // disabled this button.
            bELPlayerAddFavorLogic.num = ChoiceNum;
            bELPlayerAddFavorLogic.functionDel = AddFavorFinish;
            bELPlayerAddFavorLogic.launch = true;
        }

        /// <summary>
        /// APIのリターン処理。
        /// </summary>
        private void AddFavorFinish(bool succeed, object obj)
        {
            BELResponse bELResponse = obj as BELResponse;
            if (succeed)
            {
                // bELResponse is read only on success; the failure branch logs without it.
                Debuger.Log("use succeed...    value = " + bELResponse.API_INFO.value);
                string titleText = LanguageJP.ITEM_USE_USERSUCCEED_COMMON_TITLE;
                string mainText = string.Format(LanguageJP.ITEM_USE_USERSUCCEED_COMMON_MAINTEXT, playerItem.item.name);

                System.Collections.Generic.List<ConfirmButton> confirmButtonList = new System.Collections.Generic.List<ConfirmButton>();
                confirmButtonList.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, ClosePopup, true, true));
                // OK in the popup runs ClosePopup, which does the page refreshes and destroys this
                // dialog.
                PopupDlgController.Popup(titleText, mainText, confirmButtonList, false);

                // 成功ポップアップ表示後、ダイアログの画像を無効にする。
                gameObject.GetComponent<Image>().enabled = false;

                Transform myPage = SceneConstant.sceneContainer.pageContainer.FindChild("MyPage");
                if (myPage != null)
                {// プレゼントボックスの数を更新する
                    // Refreshes the MyPage present box count when that page is in the page
                    // container.
                    myPage.GetComponent<Game.Main.MyPage.MyPage>().SetPresentBoxCount(); ;
                }
            }
            else
            {
                Debuger.Log("use fail...");
            }
        }

        private void ClosePopup()
        {
            Debuger.Log("close popup...");

            GameObject item = GameObject.Find("UIContainer/Item");
            if (item != null)
            {
                // The item list under UIContainer is refreshed if it is open.
                item.GetComponent<Item.Item>().RefreshGrid();
            }

            Transform statusTransform = SceneConstant.sceneContainer.pageContainer.FindChild("Status");
            if (statusTransform != null)
            {
                Status.Status status = statusTransform.GetComponent<Status.Status>();

                // Status reloads the current character group and redraws the selected character.
                status.currentPlayerCharacterGroup = BELLocalPlayerData.GetCurrentPlayerCharacterGroup(
                    PlayerDataGetter.GetPlayerCharacterGroupDictionary());
                status.SetData(PlayerDataGetter.GetCurrentSelectedPlayerCharacter().MCharacter, true);

                if (item != null)
                {// 消えるは物品のページ
                    // The item page is removed only when a Status page exists; otherwise it stays
                    // open with its refreshed grid.
                    Destroy(item);
                }
            }

            //最終目標ファン数値を再設定
            Transform finCheckTransform = SceneConstant.sceneContainer.pageContainer.FindChild("FinalCheckPoint");
            if (finCheckTransform != null)
            {
                FinalCheckPoint finalCheckObj = finCheckTransform.GetComponent<FinalCheckPoint>();
                // FinalCheckPoint's SetData is an iterator, so it is started here as a coroutine.
                StartCoroutine(finalCheckObj.SetData());
            }

            Destroy(gameObject);
        }

        public void SwitchButtonHandler()
        {
            // Public entry that re-derives the arrows and text, which also resets ChoiceNum to 0
            // or 1.
            ShowArrowBtn();
            SetChangeValue();
        }

        private void CancelBtnOnClick()
        {
            SoundControll.getInstance().CreateSound("cancel", null, null);
            Destroy(gameObject);
        }

        private void ShowArrowBtn()
        {
            // Favor of 100 or more means no item can be used: both arrows and the use button are
            // off, the notActive cover shows, and the count becomes 0.
            if (currentSelectedCharacter.favor_point >= 100)
            {
                RightArrow.gameObject.SetActive(false);
                LeftArrow.gameObject.SetActive(false);
                useBtn.enabled = false;
                notActive.SetActive(true);
                ChoiceNum = 0;
            }
            else
            {
                RightArrow.gameObject.SetActive(true);
                LeftArrow.gameObject.SetActive(true);
                useBtn.enabled = true;
                notActive.SetActive(false);
                ChoiceNum = 1;
            }
            useCount.text = ChoiceNum.ToString();
        }

        /// <summary>
        /// 変化する値をプレイヤーに向けて現しの文書を設定する。
        /// </summary>
        private void SetChangeValue()
        {
            // The right arrow hides when the current choice already brings favor to 100 or more,
            // or when every owned item is chosen. Here value × 100 is rounded to an int, while the
            // text below uses the unrounded float. Example: favor 70, value 0.1, ChoiceNum 3 gives
            // 70 + 10 × 3 = 100, so the right arrow hides.
            if ((currentSelectedCharacter.favor_point + Convert.ToInt32(playerItem.item.value * 100f) * ChoiceNum) >= 100
                || ChoiceNum == ownNum)
            {
                RightArrow.gameObject.SetActive(false);
            }
            else
            {
                RightArrow.gameObject.SetActive(true);
            }

            // No left arrow at 0 or 1, so clicking never lowers the count below 1.
            if (ChoiceNum == 0 || ChoiceNum == 1)
            {
                LeftArrow.gameObject.SetActive(false);
            }
            else
            {
                LeftArrow.gameObject.SetActive(true);
            }
            // Shows the current favor and the projected favor after ChoiceNum items.
            changeValueText.text = string.Format(LanguageJP.ITEM_USE_VALUECHANGETEXT_FAVORPOINTUP,
                                     currentSelectedCharacter.favor_point.ToString(),
                                    (currentSelectedCharacter.favor_point + playerItem.item.value * 100f * ChoiceNum));

        }

        /// <summary>
        /// Leftボタンを押した時のＯＮ
        /// </summary>
        private void LeftArrowOnClick()
        {
            // Keeps a floor of 1 even if the arrow is visible.
            if (ChoiceNum > 1)
            {
                ChoiceNum--;
                useCount.text = ChoiceNum.ToString();
                SetChangeValue();
            }
        }

        /// <summary>
        /// Rightボタンを押した時のＯＮ
        /// </summary>
        private void RightArrowOnClick()
        {
            // Capped at the owned count.
            if (ChoiceNum < ownNum)
            {
                ChoiceNum++;

                // The step is undone only when the total would exceed 100; reaching exactly 100 is
                // allowed. Example: favor 70 with value 0.2 per item: going from 1 to 2 items
                // gives 110, so ChoiceNum stays 1.
                if ((currentSelectedCharacter.favor_point + (playerItem.item.value * 100f * ChoiceNum)) > 100f)
                {
                    ChoiceNum--;
                }

                useCount.text = ChoiceNum.ToString();
                SetChangeValue();
            }
        }
    }
}
