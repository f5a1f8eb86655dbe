/*
 * One coin-product cell in the shop grid. SetData, also reached through UpdateItem, shows the coin
 * image, name, description and yen amount. The buy button runs the same age-range routing as
 * CoinBuy.PurchaseProductCheck, with the charge-limit check attached to this cell's own object.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Delegate;
using Game.Common.ConstDef;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Payment;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Sound;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Main.Shop
{
    public class CoinBuyThumb : ItemBuyThumbCommon
    {
        /// <summary>
        /// Product shown by this cell, replaced on each SetData or UpdateItem call and paid for by
        /// the buy flow.
        /// </summary>
        private MProduct product;

        private void Start()
        {
            itemBuyButton.onClick.AddListener(PurchaseProductCheck);
        }

        public void SetData(MProduct product)
        {

            // The image uses the same sprite name for every product; only the texts differ between
            // cells.
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), "coin_smb", itemImage);
            this.product = product;
            itemDescriptionText.text = product.description;
            // jpy_amount is shown with plain ToString, without digit grouping.
            itemPriceText.text = product.jpy_amount.ToString();
            itemNameText.text = product.name;
        }


        public void PurchaseProductCheck()
        {
            PaymentManager.currentRequestTime = 0;
            var playerBase = PlayerDataGetter.GetPlayer();
            // Range 0 opens AgeConfirmMenu with this product. Other values below 3 disable this
            // cell's button and run a charge-limit check on this object. 3 or above pays straight
            // away.
            if (playerBase.age_range == 0)
            {
                GameObject obj = GameObjectFactory.Create("Game/Main/Shop/Prefab/AgeConfirmMenu", SceneConstant.UIContainer.transform);
                AgeConfirmMenu itemDetail = obj.GetComponent<AgeConfirmMenu>();
                itemDetail.SetData(product);
            }
            else if (playerBase.age_range < 3)
            {
                itemBuyButton.enabled = false;
                BELCheckChargeLimitLogic logic = gameObject.AddComponent<BELCheckChargeLimitLogic>();
                logic.product = product;
                logic.functionDel = PurchuseCallBack;
                logic.ReleaseEnable = ReleaseEnableStatus;
                logic.launch = true;
            }
            else
            {
                PaymentManager.GetInstance().StartPay(product.product_id);
            }
        }

        private void PurchuseCallBack(bool success, object obj)
        {
            var response = obj as BELResponse;

            // success is not read; can_charge alone chooses between the over-limit popup and
            // closing any AgeConfirmMenu under UIContainer before paying for this cell's product.
            if (!response.API_INFO.can_charge)
            {

                string btnTitle = LanguageJP.SHOP_COIN_OVER_TITLE;
                string btnContent = LanguageJP.SHOP_COIN_OVER_CONTENT;
                List<ConfirmButton> buttonList = new List<ConfirmButton>();
                buttonList.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null, true, true));
                PopupDlgController.Popup(btnTitle, btnContent, buttonList);
            }
            else
            {
                var go = SceneConstant.UIContainer.transform.Find("AgeConfirmMenu");
                if (null != go)
                {
                    Destroy(go.gameObject);
                }
                PaymentManager.GetInstance().StartPay(product.product_id);
            }

        }

        private void ReleaseEnableStatus(GameObject game)
        {
            // Turns on the buy button of the CoinBuyThumb on the object passed in, undoing the
            // disable from PurchaseProductCheck.
            game.GetComponent<CoinBuyThumb>().itemBuyButton.enabled = true;
        }

        /// <summary>
        /// Points this cell at another product by running SetData again.
        /// </summary>
        public void UpdateItem(MProduct product)
        {
            this.SetData(product);
        }
    }
}
