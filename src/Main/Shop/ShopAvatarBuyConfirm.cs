/*
 * Shows the purchase confirmation for one avatar item. SetData fills the image, name, point value
 * and rarity icon, then sets up a coin button and a money button from the item's two prices. A
 * button only gets a click listener when the player snapshot taken in Awake holds enough of that
 * currency. A click checks the avatar package capacity. If there is room, it hands the purchase on
 * to the currency confirmation dialog together with the buyBtnClickHandler delegate and removes
 * this dialog. The close and try-on buttons come from the shared base class.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.Language;
using Game.Common.ConstDef;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Util;
using Game.Common.Sound;
using Game.Common.Assetbundle;

namespace Game.Main.Shop
{
    public class ShopAvatarBuyConfirm : ShopBuyConfirmCommon
    {
        public Image itemImage;
        public Text itemName;

        public Button coinBuyConfirmBtn;
        public Button moneyBuyConfirmBtn;
        public Button tryOnBtn;

        public GameObject coinBtnNotActive;
        public GameObject moneyBtnNotActive;

        public GameObject coinNotActive;
        public GameObject moneyNotActive;

        public Text ptValue;
        public Image iconDetail;
        public Image onlySuit;

        public GameObject coinCostImageContainer;
        public GameObject moneyCostImageContainer;

        public Text coinCostText;
        public Image coinCurrencyUnit;
        public Image coinCurrencyUnitImage;

        public Text moneyCostText;
        public Image moneyCurrencyUnit;
        public Image moneyCurrencyUnitImage;

        public Text confirmDescription;

        private int oneItemPrice;
        /// <summary>
        /// Avatar counts are read once in Awake. The capacity check on a buy uses these cached
        /// values, not live ones.
        /// </summary>
        private int packageSpace;
        private int packageLimitSpace;
 
        void Awake()
        {
            // Loads the player snapshot that BuyButtonSetActive compares prices against. Awake
            // runs when an active prefab is instantiated, so the snapshot is ready when the
            // creator calls SetData right after creating it.
            SetPlayerData();

            packageSpace = BELLocalPlayerData.GetPlayerAvatarPossessionNum();
            packageLimitSpace = PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num;
        }

        void Start()
        {
            tryOnBtn.onClick.AddListener(TryOnButtonOnClickHandler);
            SetCloseButton();
        }

        public void SetData(BELAvatarCheckMaterial avatarCheckMaterial)
        {
            // Only the material and the shop entry are copied from the check material. The rest of
            // the buy info keeps whatever a new instance holds.
            BELAvatarBuyInfo avatarInfo = new BELAvatarBuyInfo();
            avatarInfo.avatarMaterial = avatarCheckMaterial.avatarMaterial;
            avatarInfo.itemShop = avatarCheckMaterial.mItemShop;
            SetData(avatarInfo);
        }

        public void SetData(BELAvatarBuyInfo avatarInfo)
        {
            avatarBuyInfo = avatarInfo;
            SetItemImage(AssetBundleName.Avatar, avatarInfo.avatarMaterial.image_resource_name);
            itemName.text = avatarBuyInfo.itemShop.name;
            ptValue.text = NumberFormat.NumberThreeSprite(avatarBuyInfo.avatarMaterial.avatar_point);
            // Casts the rarity id to RarityType and appends "-s", giving the sprite name
            // "reality_<name>-s". An id with no matching enum member prints as its number.
            string rarityStr = ((Game.Common.GlobalData.RarityType)avatarBuyInfo.avatarMaterial.m_avatar_material_rarity_id) + "-s";
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(),
                                                                           "reality_" + rarityStr, iconDetail);
            ShowBuyBtnAndPayment();
        }

        private void SetItemImage(AssetBundleName type, string sourcName)
        {
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(type.ToString(), sourcName, itemImage);
        }

        private void BuyButtonOnClickHandler(bool isPayCoin)
        {
            SoundControll.getInstance().CreateSound("tap", null, null);

            // Stops the buy when the package is already at its limit or the purchase would pass
            // it. With 98 held, limit 100, add_num 1 and buyCount 1, 98 + 1 = 99 stays within the
            // limit and the buy goes on. With 100 held, the first test already stops it.
            if (packageSpace == packageLimitSpace || packageSpace + avatarBuyInfo.itemShop.add_num * buyCount > packageLimitSpace)
            {
                ShowFullPackage();
                Destroy(gameObject);
                return;
            }

            GameObject shopSellCurrencyConfirmDlg = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopSellCurrencyConfirm", SceneConstant.UIContainer.transform);
            var shopSellCurrencyConfirm = shopSellCurrencyConfirmDlg.GetComponent<ShopSellCurrencyConfirm>();
            // Passes the delegate on, so the final confirmation reaches the same purchase callback
            // that the thumbnail set.
            shopSellCurrencyConfirm.buyBtnClickHandler = buyBtnClickHandler;
            int costCurrencyNum = 0;
            if (isPayCoin)
            {
                costCurrencyNum = avatarBuyInfo.itemShop.coin_price;
            }
            else
            {
                costCurrencyNum = avatarBuyInfo.itemShop.money_price;
            }
            shopSellCurrencyConfirm.SetData(avatarBuyInfo, isBuyBtnCanClick, isPayCoin, costCurrencyNum);
            Destroy(gameObject);
        }

        private void ShowBuyBtnAndPayment()
        {
            // Coin is evaluated before money. When both prices are positive, the shared
            // isBuyBtnCanClick flag ends up holding the money result.
            BuyButtonCreate(coinBuyConfirmBtn, coinNotActive, coinCostImageContainer, coinCostText, avatarBuyInfo.itemShop.coin_price, coinBtnNotActive, true);
            BuyButtonCreate(moneyBuyConfirmBtn, moneyNotActive, moneyCostImageContainer, moneyCostText, avatarBuyInfo.itemShop.money_price, moneyBtnNotActive, false);
        }

        private void BuyButtonCreate(Button buyConfirmBtn, GameObject NotActive, GameObject CostImageContainer, Text costText, int price, GameObject btnNotActive, bool isCoin)
        {
            // A zero or negative price hides the button, its cost images and btnNotActive. A
            // positive price shows the button with its price and lets BuyButtonSetActive decide
            // whether it can be pressed.
            if (price > 0)
            {
                buyConfirmBtn.gameObject.SetActive(true);
                costText.text = price.ToString();
                BuyButtonSetActive(buyConfirmBtn, NotActive, price, isCoin);
                btnNotActive.SetActive(true);
            }
            else
            {
                buyConfirmBtn.gameObject.SetActive(false);
                CostImageContainer.SetActive(false);
                btnNotActive.SetActive(false);
            }
        }

        private void BuyButtonSetActive(Button buyConfirmBtn, GameObject NotActive, int price, bool isCoin)
        {
            int currentCoinNum = 0;
            if (isCoin)
            {
                currentCoinNum = player.coin;
            }
            else
            {
                currentCoinNum = player.money;
            }
            // The item is affordable when the price does not exceed the holding; a price of 300
            // against 300 coins passes. Only then is a click listener added, so an unaffordable
            // button has no handler and shows its NotActive overlay instead.
            if (price <= currentCoinNum)
            {
                buyConfirmBtn.GetComponent<Button>().enabled = true;
                isBuyBtnCanClick = true;
                NotActive.SetActive(false);
                buyConfirmBtn.onClick.AddListener(() => {
                    isBuyBtnCanClick = true;
                    BuyButtonOnClickHandler(isCoin);
                });
            }
            else
            {
                buyConfirmBtn.GetComponent<Button>().enabled = false;
                isBuyBtnCanClick = false;
                NotActive.SetActive(true);
            }
        }

        void OnDestroy()
        {
            // Removes all listeners from both buy buttons, because the lambdas added in
            // BuyButtonSetActive have no reference kept for removing them one by one.
            coinBuyConfirmBtn.onClick.RemoveAllListeners();
            moneyBuyConfirmBtn.onClick.RemoveAllListeners();
            tryOnBtn.onClick.RemoveListener(TryOnButtonOnClickHandler);
        }
    }
}
