/*
 * A shop list cell that shows one item for sale and runs its purchase flow. UpdateItem starts
 * SetData as a coroutine, which fills the image, name, description, currency icon and price. A
 * click on the inherited button opens a quantity confirm dialog, whose buy callback attaches a
 * purchase logic component, and BuyItemFinish shows the result and updates the header. The shared
 * ItemBuy flag isItemCanBuy blocks new clicks from the moment a purchase is launched until its
 * result arrives. SetData must run before any click, because the handlers read the fields it
 * stores.
 */
using Game.Common.Scene;
using System.Collections.Generic;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.ConstDef;
using Game.Main.Gacha;
using Game.Common.Language;
using Game.Common.Popup;
using Game.Common.Factory;
using Game.Common.Sound;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Shop
{
    public class ItemBuyThumb : ItemBuyThumbCommon
    {
        public Image unitImage;
        public Image costImage;

        /// <summary>
        /// These four references are stored by SetData and read by every click and purchase
        /// handler; they stay null until SetData runs.
        /// </summary>
        private BELShopItemBuyInfo shopItemBuyInfo;
        private ItemBuy itemBuy;
        private ShopItemDlg shopItemDlg;
        private ScrollRect scrollRect;

        private void Start()
        {
            itemBuyButton.onClick.AddListener(ItemBuyClickHandler);
        }

        public System.Collections.IEnumerator SetData(ItemBuy itemBuy, ShopItemDlg shopItemDlg, BELShopItemBuyInfo shopItemBuyInfo, ScrollRect scrollRect)
        {
            this.shopItemBuyInfo = shopItemBuyInfo;
            this.shopItemDlg = shopItemDlg;
            this.itemBuy = itemBuy;
            this.scrollRect = scrollRect;
            // Each SetData call adds another AssetBundleSpriteSetter component to this object to
            // load the item image into itemImage.
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), shopItemBuyInfo.item.image_resource_name, itemImage);
            itemNameText.text = shopItemBuyInfo.itemShop.name;
            itemDescriptionText.text = shopItemBuyInfo.itemShop.description;

            // A positive coin price selects the coin currency; otherwise the item is priced in
            // money.
            if (shopItemBuyInfo.itemShop.coin_price > 0)
            {
                SetCurrencyImage(costImage, unitImage, true);
            }
            else
            {
                SetCurrencyImage(costImage, unitImage, false);
            }

            // The shown price follows the same choice, e.g. coin_price 0 and money_price 500 gives
            // the money icon and a formatted 500.
            itemPriceText.text = NumberFormat.NumberThreeSprite(shopItemBuyInfo.itemShop.coin_price > 0 ? shopItemBuyInfo.itemShop.coin_price : shopItemBuyInfo.itemShop.money_price);
            // All work happens before this single yield, so the coroutine ends after one frame.
            yield return 1;
        }

        private void ItemBuyClickHandler()
        {
            // Ignores clicks while a purchase is in flight.
            if (itemBuy.isItemCanBuy == false) return;
            var obj = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopOthersBuyConfirm", SceneConstant.UIContainer.transform);
            ShopOthersBuyConfirm dlg = obj.GetComponent<ShopOthersBuyConfirm>();
            dlg.SetData(shopItemBuyInfo);
            dlg.buyBtnClickHandler = BuyClickHandler;

            // Copies the list's current horizontal scroll position onto the shop dialog.
            shopItemDlg.horizontalNormalizedPosition = scrollRect.horizontalNormalizedPosition;
        }

        private void BuyClickHandler(int count)
        {
            // A new logic component is added for each purchase; its fields are filled before
            // launch is set.
            BELShopBuyItemLogic logic = gameObject.AddComponent<BELShopBuyItemLogic>();
            logic.itemShopId = shopItemBuyInfo.id;
            logic.buyNum = count;
            logic.isPayCoin = shopItemBuyInfo.itemShop.coin_price > 0;
            logic.functionDel = BuyItemFinish;
            logic.launch = true;
            // Blocks further purchases until BuyItemFinish sets the flag back.
            itemBuy.isItemCanBuy = false;

        }
        private void BuyItemFinish(bool succeed, object obj)
        {
            // The response is read only on the success path.
            var response = obj as BELResponse;
            if (succeed)
            {
                // An item whose type converts to 102 gets the gacha success dialog and refreshes
                // an open GachaDetail page instead of the generic success dialog.
                if (System.Convert.ToInt32(shopItemBuyInfo.item.item_type) == 102)
                {
                    var buySuccessDlg = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopAvatarGachaBuySuccessDlg", SceneConstant.UIContainer.transform);
                    ShopAvatarGachaBuySuccessDlg dlg = buySuccessDlg.GetComponent<ShopAvatarGachaBuySuccessDlg>();
                    dlg.goToGachaBtn.gameObject.SetActive(true);

                    var gameObj = SceneConstant.sceneContainer.pageContainer.FindChild("GachaDetail");
                    if (null != gameObj)
                    {
                        GachaDetail gachaDetail = gameObj.GetComponent<GachaDetail>();
                        gachaDetail.RefreshGachaItemNum(true);
                    }

                }
                else
                {
                    var successDlgObj = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopBuySuccessDlg", SceneConstant.UIContainer.transform);
                    ShopBuySuccessDlg dlg = successDlgObj.GetComponent<ShopBuySuccessDlg>();
                    dlg.SetData(shopItemBuyInfo);
                    SceneConstant.sceneContainer.header.SetMoneyNum(response.UPDATE_INFO.player.money);
                    // The coin total adds paid and free coins, e.g. 30 coin and 20 free_coin shows
                    // 50.
                    SceneConstant.sceneContainer.header.SetCoinNum(response.UPDATE_INFO.player.coin + response.UPDATE_INFO.player.free_coin);
                }
                // The header refresh runs on every success, whichever dialog was shown.
                SceneConstant.sceneContainer.header.SetMoneyNum(response.UPDATE_INFO.player.money);
                SceneConstant.sceneContainer.header.SetCoinNum(response.UPDATE_INFO.player.coin + response.UPDATE_INFO.player.free_coin);
            }
            else
            {
                // On failure a generic error popup with a single OK button is shown.
                string btnTitle = LanguageJP.COMMON_ERROR_TITLE;
                string btnContent = LanguageJP.SHOP_ITEMBUY_ERROR_MAINTEXT;
                List<ConfirmButton> buttonList = new List<ConfirmButton>();
                buttonList.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null, true, true));
                PopupDlgController.Popup(btnTitle, btnContent, buttonList);
            }

            // Purchases are re-enabled after both success and failure.
            itemBuy.isItemCanBuy = true;

            // Single-purchase items make the shop dialog reset its item list after the attempt.
            if (shopItemBuyInfo.itemShop.is_once_buy == true)
            {
                shopItemDlg.ShopItemReset();
            }
        }

        private void OnDestroy()
        {
            // Removes the listener that Start added.
            itemBuyButton.onClick.RemoveListener(ItemBuyClickHandler);
        }

        public void UpdateItem(ItemBuy itemBuy, ShopItemDlg shopItemDlg, BELShopItemBuyInfo shopItemBuyInfo, ScrollRect scrollRect)
        {
            StartCoroutine(SetData(itemBuy, shopItemDlg, shopItemBuyInfo, scrollRect));
        }
    }
}
