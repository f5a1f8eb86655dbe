/*
 * Builds the coin-product list and routes a chosen product to payment according to the player's
 * age range. Awake squashes the middle panel to 30% height, and Start tweens it back to full
 * height over 0.3 seconds while Init loads the products for the current charge group and platform
 * into the grid's item controller and infinite scroll. PurchaseProductCheck stores the product in
 * _product. It then opens AgeConfirmMenu when age_range is 0, runs a charge-limit check for other
 * ranges below 3, and pays at once otherwise. PurchuseCallBack completes that check using
 * _product.
 */
using DG.Tweening;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Payment;
using Game.Common.MasterEntities;
using System.Collections;
using System.Collections.Generic;
using Game.Common.Language;
using Game.Common.Popup;
using Game.Common.Scroll;
using Game.Common.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Shop
{
    public class CoinBuy : GridDisplay
    {
        private List<MProduct> products;
        /// <summary>
        /// Product of the most recent PurchaseProductCheck, kept because PurchuseCallBack receives
        /// only the server response.
        /// </summary>
        private MProduct _product;
        public Button closeBtn;
        public GameObject grid;
        public GameObject middel;
        /// <summary>
        /// Cell width handed to SetArrowBtn together with the product count.
        /// </summary>
        private float width = 285f;
        private float height = 415f;
        private List<GameObject> gameObjectList = new List<GameObject>();
          
        private void Awake()
        {
            middel.transform.localScale = new Vector3(1f, 0.3f, 1f);
        }

        private void Start()
        {
            closeBtn.onClick.AddListener(CloseBtnClicked);
            AddItems();
            middel.transform.DOScaleY(1f, 0.3f);
        }


        private void AddItems()
        {
            StartCoroutine(Init());
        }
        
        public IEnumerator Init()
        {
            // The group id comes from the sign-in response's system parameters, so the listed
            // products follow the server's current charge group.
            int currentGroupID = PlayerData.playerSignInResponseData.systemInfo.m_parameter.CURRENT_GROUP_ID_FOR_CHARGE;
            products = MasterData.GetProductByGroupAndPlatform(currentGroupID, Constants.platform);
            SetArrowBtn(grid, products.Count, width, 3);
            var itemController = grid.GetComponent<ItemControllerCoin>();

            if (itemController != null)
                itemController.SetData(products);

            var itemScroll = grid.GetComponent<InfiniteScroll>();
            if (itemScroll != null)
            {
                // Creates at most CREATE_DETAULT_ITEM_COUNT cells up front: one per product when
                // there are fewer products than that cap, otherwise exactly the cap.
                itemScroll.defaultItemCount = products.Count > Constants.CREATE_DETAULT_ITEM_COUNT ? Constants.CREATE_DETAULT_ITEM_COUNT : products.Count;
                itemScroll.CreatDefaultItem();
            }
            // All setup runs before this first yield, in the frame the coroutine starts; the yield
            // only lets it finish a frame later.
            yield return 1;
        }

        //チェック処理
        public void PurchaseProductCheck(MProduct product, CoinBuyThumb coinBuyThumb)
        {
            PaymentManager.currentRequestTime = 0;
            this._product = product;
            Player player = PlayerDataGetter.GetPlayer();
            // With age_range 0 the age menu is created under UIContainer and given the product,
            // and it handles payment from there. Any other value below 3, negatives included,
            // disables the thumb's buy button and attaches a charge-limit check to the thumb's
            // object, with ReleaseEnable to turn the button back on. 3 or more pays immediately.
            if (player.age_range == 0)
            {
                GameObject agaConfirmMenu = GameObjectFactory.Create("Game/Main/Shop/Prefab/AgeConfirmMenu", SceneConstant.UIContainer.transform);
                AgeConfirmMenu ageConfirm = agaConfirmMenu.GetComponent<AgeConfirmMenu>();
                ageConfirm.SetData(product);
            }
            else if (player.age_range < 3)
            {
                coinBuyThumb.itemBuyButton.enabled = false;
                BELCheckChargeLimitLogic logic = coinBuyThumb.gameObject.AddComponent<BELCheckChargeLimitLogic>();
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

        /// <summary>
        /// The success flag is not read; response.API_INFO.can_charge alone decides. When charging
        /// is allowed, any AgeConfirmMenu child of UIContainer found by that name is destroyed and
        /// payment starts for _product. Otherwise an over-limit popup with one OK button and no
        /// handler is shown.
        /// </summary>
        private void PurchuseCallBack(bool success, object obj)
        {
            var response = obj as BELResponse;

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
                Transform ageConfirm = SceneConstant.UIContainer.transform.Find("AgeConfirmMenu");
                if (null != ageConfirm)
                {
                    Destroy(ageConfirm.gameObject);
                }
                PaymentManager.GetInstance().StartPay(_product.product_id);
            }

        }

        //年齢確認ポップアップメニューの時、ボタンいが塗りを設定
        private void ReleaseEnableStatus(GameObject game)
        {
            // Expects the object passed in to carry a CoinBuyThumb, and turns its buy button back
            // on after PurchaseProductCheck disabled it.
            game.GetComponent<CoinBuyThumb>().itemBuyButton.enabled = true;
        }

        public void CloseBtnClicked()
        {
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            // Destroys every object collected in gameObjectList, then removes the close listener
            // added in Start.
            foreach (GameObject gameObject in gameObjectList)
            {
                Destroy(gameObject);
            }
            gameObjectList.Clear();

            closeBtn.onClick.RemoveListener(CloseBtnClicked);
        }
    }
}
