/*
 * Base for shop purchase confirmation dialogs. It holds the player snapshot, the close button and
 * the buyBtnClickHandler delegate, which carries the final coin-or-money choice back to whoever
 * started the buy. Subclasses call SetPlayerData and SetCloseButton themselves and fill
 * avatarBuyInfo, which the try-on path forwards. It also loads currency icon sprites and opens the
 * package-full notice.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.Language;
using Game.Common.ConstDef;
using Game.Common.Factory;
using Game.Main.Item;
using Game.Common.Scene;
using Game.Util;
using Game.Common.Sound;
using Game.Common.Assetbundle;

namespace Game.Main.Shop
{
    public class ShopBuyConfirmCommon : MonoBehaviour
    {
        public delegate void BuyBtnClickDeleage(bool isPayCoin);

        public Player player;

        public Button closeBtn;
        /// <summary>
        /// Assigned by the creator after the dialog is instantiated, and passed along unchanged to
        /// any follow-up dialog.
        /// </summary>
        public BuyBtnClickDeleage buyBtnClickHandler;

        protected BELAvatarBuyInfo avatarBuyInfo;
        /// <summary>
        /// Number of units per purchase. The avatar dialog's package capacity check multiplies the
        /// item's add_num by it.
        /// </summary>
        protected int buyCount = 1;
        protected bool isBuyBtnCanClick = true;

        public void SetPlayerData()
        {
            player = PlayerDataGetter.GetPlayer();
        }

        public void SetCloseButton()
        {
            closeBtn.onClick.AddListener(CloseButtonOnClickHandler);
        }

        public void OnDestroy()
        {
            closeBtn.onClick.RemoveListener(CloseButtonOnClickHandler);
        }

        public virtual void CloseButtonOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("cancel", null, null);

            Destroy(gameObject);
        }

        public void SetCoinUnit(Image unitImage, Image costUnitImage)
        {
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "coin_img", unitImage);
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_coin", costUnitImage);
        }

        public void SetMoneyUnit(Image unitImage, Image costUnitImage)
        {
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "horo_img", unitImage);
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_horo", costUnitImage);
        }

        public void ShowFullPackage()
        {
            GameObject packageFull = GameObjectFactory.Create("Game/Main/Present/Prefab/PackageFull", SceneConstant.UIContainer.transform);
            var packageFullDlg = packageFull.GetComponent<Game.Main.Present.PackageFull>();
            packageFullDlg.ShowButton();
            // Counts are read fresh here, not from the values a subclass cached in Awake.
            packageFullDlg.SetData(BELLocalPlayerData.GetPlayerAvatarPossessionNum(),
                                       PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num, true);
        }

        public void TryOnButtonOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap", null, null);

            GameObject tryOnDlg = GameObjectFactory.Create("Game/Main/Shop/Prefab/TryOnDlg", SceneConstant.UIContainer.transform);
            var tryOnShopDlg = tryOnDlg.GetComponent<TryOnDlg>();
            // Hands over both the item and the delegate, so buying from the try-on dialog reaches
            // the same purchase callback. This dialog then closes.
            tryOnShopDlg.SetData(avatarBuyInfo);
            tryOnShopDlg.buyBtnClickHandler = buyBtnClickHandler;
            Destroy(gameObject);
        }
    }
}
