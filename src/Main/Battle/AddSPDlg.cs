/*
 * A dialog where the player picks an SP-recovery item (master type 101) and how many to use, sees
 * the SP before and after, and confirms. Init merges the master item list with the player's stock
 * into one thumbnail per master item, with zero counts for unowned items, and preselects the first
 * owned one. selectItem, ChoiceNum and ownNum are shared by the click, arrow and preview methods,
 * which keep the arrows within 1..ownNum and the preview within spMax. Confirming hands the choice
 * to a BELRecoverLogic component, whose result closes the dialog and, on success, notifies
 * setAPValueHandler.
 */
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Common.Assetbundle;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.View;
using Game.Main.Shop;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Battle
{
    public class AddSPDlg : MonoBehaviour
    {
        public Button useLPBtn;
        public GameObject notActive;
        public Button closeBtn;
        public Button goToShopBtn;
        public GameObject grid;
        public Button leftArrow;
        public Button rightArrow;
        public Text useValue;
        public Text numChangeValue;
        public Text comfirm;

        [HideInInspector]
        public GameObject selectItem;

        /// <summary>
        /// The player's whole item stock, loaded by Init and used only to look up owned counts for
        /// the type-101 master items.
        /// </summary>
        private List<BELPlayerItem> playerItemList;
        /// <summary>
        /// How many of the selected item the player owns; the right arrow cannot raise ChoiceNum
        /// above this.
        /// </summary>
        private int ownNum;

        /// <summary>
        /// Every thumbnail created by Init; its count sets the grid width.
        /// </summary>
        private List<GameObject> tempList = new List<GameObject>();
        /// <summary>
        /// Quantity to use, starting at 1 and reset to 1 whenever another owned item is selected.
        /// </summary>
        private int ChoiceNum = 1;
        private int spMax;
        /// <summary>
        /// Width of one thumbnail; with space it gives the width of one grid step.
        /// </summary>
        private float width = 200f;
        private float space = 25f;

        private void Start()
        {
            // The SP cap is read once here; the arrow and preview logic compare projected SP
            // against it.
            spMax = PlayerDataGetter.GetSystemInfo().m_parameter.MAX_SP_VALUE;
            useLPBtn.onClick.AddListener(UseLPIBtnOnClickHandler);
            goToShopBtn.onClick.AddListener(GoToShopClickHandler);
            closeBtn.onClick.AddListener(CloseBtnOnClickHandler);
            leftArrow.onClick.AddListener(LeftArrowOnClick);
            rightArrow.onClick.AddListener(RightArrowOnClick);
            StartCoroutine(Init());
			comfirm.text = LanguageJP.ITEM_USE_CONFIRMTEXT;
        }

        /// <summary>
        /// Runs once from Start. Every master item of type 101 gets a display entry: the owned
        /// entry's item and count when the player has it, otherwise a BELItem built from master
        /// data with num 0, so unowned items still appear.
        /// </summary>
        public System.Collections.IEnumerator Init()
        {
            playerItemList = BELLocalPlayerData.GetBELPlayerItemFromMItem();
            List<MItem> mItemRecoverySPTypeList = MasterData.GetMItemListByType(101);
            List<BELPlayerItem> playerItemShowList = new List<BELPlayerItem>();

            if (mItemRecoverySPTypeList.Count > 0)
            {
                foreach (MItem mItem in mItemRecoverySPTypeList)
                {
                    BELPlayerItem temp = new BELPlayerItem();
                    temp.num = 0;
                    temp.item_type = System.Convert.ToInt32(mItem.item_type);

                    // Matching is by item id; the first match wins and stops the inner loop.
                    foreach (BELPlayerItem playerItem in playerItemList)
                    {
                        if (mItem.id == playerItem.item.id)
                        {
                            temp.item = playerItem.item;
                            temp.num = playerItem.num;
                            temp.item_type = playerItem.item_type;
                            break;
                        }
                    }

                    // No owned entry matched, so the item data is copied from the master record.
                    if (temp.item == null)
                    {
                        BELItem belItem = new BELItem();
                        belItem.id = mItem.id;
                        belItem.type = mItem.item_type;
                        belItem.description = mItem.description;
                        belItem.value = mItem.value;
                        belItem.name = mItem.name;
                        belItem.image_resource_name = mItem.image_resource_name;
                        temp.item = belItem;
                    }

                    playerItemShowList.Add(temp);
                }

                int count = 0;
                foreach (BELPlayerItem playerItem in playerItemShowList)
                {
                    count++;
                    GameObject LPItemTumb = GameObjectFactory.Create("Game/Main/Battle/Prefab/LPItemThumb", grid.transform);
                    LPItemTumb.name += LPItemTumb.name;

                    LPItemThumb LPItemThumbScript = LPItemTumb.GetComponent<LPItemThumb>();
                    LPItemThumbScript.SetData(playerItem);
                    LPItemThumbScript.itemClick = ItemClickHandler;

                    tempList.Add(LPItemTumb);
                    // Only the first thumbnail with a positive count is preselected; later owned
                    // items are left unselected.
                    if (playerItem.num > 0 && selectItem == null)
                    {
                        selectItem = LPItemTumb;
                        ownNum = selectItem.GetComponent<LPItemThumb>().playerItem.num;

                        // When one item alone reaches the SP cap, both arrows are hidden because a
                        // count above 1 adds nothing.
                        if (playerItem.item.value == spMax)
                            SetAddNumBtnActive(false);
                        else
                            SetAddNumBtnActive(true);
                        SetChangeValue();

                        LPItemThumbScript.selectImage.gameObject.SetActive(true);
                        // ChoiceNum starts at 1, so the decrease arrow is hidden right after
                        // SetAddNumBtnActive may have shown it.
                        leftArrow.gameObject.SetActive(false);
                    }
                    if (selectItem == null && count == 3)
                        ItemClickHandler(LPItemTumb);
                }
            }
            // Runs even when no type-101 items exist, which leaves the grid width at 0.
            SetGridWidth();
            yield return 1;
        }

        public void SetAddNumBtnActive(bool isShow)
        {
            leftArrow.gameObject.SetActive(isShow);
            rightArrow.gameObject.SetActive(isShow);
        }

        public void SetGridWidth()
        {
            RectTransform rectGrid = grid.transform.GetComponent<RectTransform>();
            float height = rectGrid.rect.height;

            // Each thumbnail takes width plus space; for example 3 thumbnails give (200 + 25) * 3
            // = 675, and the current height is kept.
            rectGrid.sizeDelta = new Vector2((width + space) * tempList.Count, height);
        }

        /// <summary>
        /// Adds a BELRecoverLogic to this object carrying the selected item's id and type, the
        /// chosen count and SuccessHandler as callback; setting launch starts it.
        /// </summary>
        private void UseLPIBtnOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap");
            BELRecoverLogic logic = this.gameObject.AddComponent<BELRecoverLogic>();
            logic.itemId = selectItem.GetComponent<LPItemThumb>().playerItem.item.id;
            logic.itemType = selectItem.GetComponent<LPItemThumb>().playerItem.item_type;
            logic.num = ChoiceNum;
            logic.functionDel = SuccessHandler;
            logic.launch = true;
            // The use button stays disabled until the result arrives, so a second click cannot
            // send the same request again.
            useLPBtn.enabled = false;
        }

        /// <summary>
        /// Called by BELRecoverLogic. On success it shows a popup naming the item and calls
        /// setAPValueHandler; on success or failure the dialog is then destroyed.
        /// </summary>
        private void SuccessHandler(bool succeed, object obj)
        {
            if (succeed)
            {
                string title = LanguageJP.ITEM_USE_USERSUCCEED_COMMON_TITLE;
                string mainText = string.Format(LanguageJP.ITEM_USE_USERSUCCEED_COMMON_MAINTEXT, selectItem.GetComponent<LPItemThumb>().playerItem.item.name);
                List<ConfirmButton> buttonList = new List<ConfirmButton>();
                buttonList.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null));
                PopupDlgController.Popup(title, mainText, buttonList,false);

                if (setAPValueHandler != null)
                    setAPValueHandler();
            }
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Opens the shop dialog on the SP-recovery tab and closes this dialog.
        /// </summary>
        private void GoToShopClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap");
                
            GameObject shopItemDlgObj = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopItemDlg", SceneConstant.UIContainer.transform);
            ShopItemDlg ShopItemDlgScript = shopItemDlgObj.GetComponent<ShopItemDlg>();
            ShopItemDlgScript.SwitchTabHandler("RecoverySp_Btn");
            Destroy(this.gameObject);
        }

        private void CloseBtnOnClickHandler()
        {
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Items with no stock are ignored, so only owned items can become the selection.
        /// selectItem must already hold a thumbnail, since its highlight is turned off first.
        /// </summary>
        public void ItemClickHandler(GameObject go)
        {
            if (go.GetComponent<LPItemThumb>().playerItem.num <= 0)
            {
                return;
            }
            selectItem.GetComponent<LPItemThumb>().selectImage.gameObject.SetActive(false);
            selectItem = go;
            selectItem.GetComponent<LPItemThumb>().selectImage.gameObject.SetActive(true);
            BELPlayerItem playerItem = selectItem.GetComponent<LPItemThumb>().playerItem;
            if (playerItem.num > 0)
            {
                if (playerItem.item.value == spMax)
                    SetAddNumBtnActive(false);
                else
                    SetAddNumBtnActive(true);

                // Changing item resets the count to 1, hides the decrease arrow and enables the
                // use button again.
                ChoiceNum = 1;

                leftArrow.gameObject.SetActive(false);
                useLPBtn.enabled = true;
                notActive.SetActive(false);
                useValue.text = string.Format(LanguageJP.ITEM_USE_APRECOVERY_CHOICENUM_WHITE, ChoiceNum);
            }
            else
            {
                ChoiceNum = 0;
                useLPBtn.enabled = false;

                notActive.SetActive(true);

                SetAddNumBtnActive(false);
                useValue.text = string.Format(LanguageJP.ITEM_USE_APRECOVERY_CHOICENUM_RED, ChoiceNum);
            }
            // ownNum follows the new selection so the right arrow respects its stock.
            ownNum = selectItem.GetComponent<LPItemThumb>().playerItem.num;
            SetChangeValue();
        }

        /// <summary>
        /// Lowers the count by one while above 1; at 1 the decrease arrow is hidden, and the
        /// increase arrow is shown again since there is now room to raise it.
        /// </summary>
        private void LeftArrowOnClick()
        {
            if (ChoiceNum > 1)
            {
                ChoiceNum--;
                useValue.text = ChoiceNum.ToString();
                SetChangeValue();
                if (ChoiceNum == 1)
                {
                    leftArrow.gameObject.SetActive(false);
                }
                rightArrow.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Raises the count while below the owned number. The increase arrow hides at the owned
        /// number or once the projected SP reaches the cap. Example: SP 3, cap 10, item value 2,
        /// owned 5: at count 4 the projection is 3 + 2 * 4 = 11 &gt;= 10, so the arrow hides before
        /// count 5.
        /// </summary>
        private void RightArrowOnClick()
        {
            if (ChoiceNum < ownNum)
            {
                ChoiceNum++;
                useValue.text = ChoiceNum.ToString();
                SetChangeValue();
                if (ChoiceNum == ownNum || IsOverMaxUsingItems())
                {
                    rightArrow.gameObject.SetActive(false);
                }

                leftArrow.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Shows current SP and the SP after use; the result is current + value * ChoiceNum, shown
        /// as spMax once that reaches the cap (with SP 3, value 2, count 4 it shows 10, not 11).
        /// </summary>
        private void SetChangeValue()
        {
            int spCurrent = PlayerDataGetter.GetPlayer().player_login_info.GetSP();
            numChangeValue.text = string.Format(LanguageJP.ITEM_USE_VALUECHANGETEXT_SPRECOVERY, spCurrent.ToString(),
                IsOverMaxUsingItems() ? spMax : (spCurrent + selectItem.GetComponent<LPItemThumb>().playerItem.item.value * ChoiceNum));
        }

        /// <summary>
        /// True when the projected SP is at or above the cap; equality counts, so an exact fill
        /// also stops further increases.
        /// </summary>
        private bool IsOverMaxUsingItems()
        {
            int spCurrent = PlayerDataGetter.GetPlayer().player_login_info.GetSP();
            return spCurrent + selectItem.GetComponent<LPItemThumb>().playerItem.item.value * ChoiceNum >= spMax;
        }

        /// <summary>
        /// Called after a successful use so the owner can refresh its shown value.
        /// </summary>
        public delegate void SetAPValueDelegate();
        public SetAPValueDelegate setAPValueHandler;
    }
}
