/*
 * One avatar entry in the shop list. SetData fills its image, name, points and both prices. A tap
 * opens ShopAvatarBuyConfirm with this thumbnail's BuyClickHandler as the delegate. That delegate
 * travels through the later confirmation dialogs; once called with the chosen currency, it starts
 * a BELShopBuyItemLogic request for one item. The owning ShopAvatarDlg's isItemCanBuy flag is
 * cleared while the request runs and set again in BuyItemFinish, which shows the success dialog or
 * an error popup and rebuilds the tab for once-only items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Language;
using Game.Common.Data;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Scene;
using Game.Common.Assetbundle;
using Game.Common.Popup;
using Game.Main.StoryPage;
using Game.Main.Album;
using Game.Util;
using Game.Common.Sound;

namespace Game.Main.Shop
{
    public class ShopAvatarThumb : ItemBuyThumbCommon
    {
        public Text moneyPriceText;
        public Text ptNum;
        public Image coinImage;
        public Image coinUnit;
        public Image moneyImage;
        public Image moneyUnit;

        private BELAvatarBuyInfo avatarInfo;
        private ShopAvatarDlg shopAvatarDlg;
        private ScrollRect scrollRect;

        void Start()
        {
            itemBuyButton.onClick.AddListener(BuyButtonOnClickHandler);
        }

        /// <summary>
        /// Runs as a coroutine started by UpdateItem. All fields are set before its single yield.
        /// </summary>
        public IEnumerator SetData(ShopAvatarDlg shopAvatarDlg, BELAvatarBuyInfo avatarBuyInfo, ScrollRect scrollRect)
        {
            avatarInfo = avatarBuyInfo;
            this.shopAvatarDlg = shopAvatarDlg;
            this.scrollRect = scrollRect;
            
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Avatar.ToString(), avatarInfo.avatarMaterial.image_resource_name, itemImage);
            itemNameText.text = avatarInfo.itemShop.name;
            ptNum.text = NumberFormat.NumberThreeSprite(avatarInfo.avatarMaterial.avatar_point);
            itemPriceText.text = NumberFormat.NumberThreeSprite(avatarInfo.itemShop.coin_price);
            SetCurrencyImage(coinImage, coinUnit, true);
            moneyPriceText.text = NumberFormat.NumberThreeSprite(avatarInfo.itemShop.money_price);
            SetCurrencyImage(moneyImage, moneyUnit, false);

            // A zero price hides the whole price block, which is the grandparent of the price
            // text, so only the currencies on offer are shown.
            if (avatarInfo.itemShop.coin_price == 0)
            {
                itemPriceText.transform.parent.transform.parent.gameObject.SetActive(false);
            }

            if (avatarInfo.itemShop.money_price == 0)
            {
                moneyPriceText.transform.parent.transform.parent.gameObject.SetActive(false);
            }
            yield return 1;
        }
        
        private void BuyButtonOnClickHandler()
        {
            // Ignores taps while another purchase from this dialog is still waiting for its
            // response.
            if (!shopAvatarDlg.isItemCanBuy)
            {
                return;
            }
            
            GameObject buyConfirmCommonDlg = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopAvatarBuyConfirm", SceneConstant.UIContainer.transform);
            var shopAvatarBuyConfirm = buyConfirmCommonDlg.GetComponent<ShopAvatarBuyConfirm>();
            shopAvatarBuyConfirm.SetData(avatarInfo);
            shopAvatarBuyConfirm.buyBtnClickHandler = BuyClickHandler;
            // Saves the list's current scroll position on the dialog at the moment the
            // confirmation opens.
            shopAvatarDlg.horizontalNormalizedPosition = scrollRect.horizontalNormalizedPosition;
        }

        private void BuyClickHandler(bool isPayCoin)
        {
            // Sets up a buy request for one unit of this shop entry in the chosen currency, with
            // BuyItemFinish as the callback, and then blocks further buys from the dialog.
            var buyItemLogic = gameObject.AddComponent<BELShopBuyItemLogic>();
            buyItemLogic.itemShopId = avatarInfo.id;
            buyItemLogic.buyNum = 1;
            buyItemLogic.isPayCoin = isPayCoin;
            buyItemLogic.functionDel = BuyItemFinish;
            buyItemLogic.launch = true;
            shopAvatarDlg.isItemCanBuy = false;
        }

        private void BuyItemFinish(bool succeed, object obj)
        {
            // The as cast yields null for anything that is not a BELResponse. It is only
            // dereferenced in the success branch.
            var response = obj as BELResponse;
            if (succeed)
            {
                GameObject buySuccess = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopAvatarGachaBuySuccessDlg", SceneConstant.UIContainer.transform);
                ShopAvatarGachaBuySuccessDlg shopItemBuySuccessDlg = buySuccess.GetComponent<ShopAvatarGachaBuySuccessDlg>();
                shopItemBuySuccessDlg.SetAvatarData(avatarInfo);
                shopItemBuySuccessDlg.goToAvatarBtn.gameObject.SetActive(true);
                SceneConstant.sceneContainer.header.SetMoneyNum(response.UPDATE_INFO.player.money);
                // The header shows paid and free coins together; coin 100 and free_coin 20 display
                // as 120.
                SceneConstant.sceneContainer.header.SetCoinNum(response.UPDATE_INFO.player.coin + response.UPDATE_INFO.player.free_coin);
            }
            else
            {
                //エラー処理
                string title = LanguageJP.COMMON_ERROR_TITLE;
                string messageText = LanguageJP.SHOP_ITEMBUY_ERROR_MAINTEXT;
                List<ConfirmButton> buttons = new List<ConfirmButton>();
                buttons.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN));
                PopupDlgController.Popup(title, messageText, buttons, false);
            }
            // Buying is re-enabled whatever the outcome, so a failed request does not leave the
            // shop blocked.
            shopAvatarDlg.isItemCanBuy = true;
            // Once-only items are refreshed by rebuilding the current tab through
            // AvatarShopItemReset.
            if (avatarInfo.itemShop.is_once_buy)
            {
                shopAvatarDlg.AvatarShopItemReset();
            }
        }

        void OnDestroy()
        {
            itemBuyButton.onClick.RemoveListener(BuyButtonOnClickHandler);
        }

        public void UpdateItem(ShopAvatarDlg shopAvatarDlg, BELAvatarBuyInfo avatarBuyInfo, ScrollRect scrollRect)
        {
            StartCoroutine(SetData(shopAvatarDlg, avatarBuyInfo, scrollRect));
        }
    }
}
