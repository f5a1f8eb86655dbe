/*
 * Dialog shown when the player's storage is full. SetData writes the used and total space into the
 * text. ShowButton shows the expand button when the player holds at least one item of type 103,
 * and otherwise shows the buy button. Expand spends one such item through BELAddSpaceLogic, buy
 * opens the shop on its GachaMedal_Btn tab, and set opens the Avatar page; each of these, like
 * closing, destroys the dialog.
 */
using System.Collections.Generic;
using Game.Common;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.View;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Factory;
using Game.Main.Shop;

namespace Game.Main.Gacha
{
    public class GachaShowPackageFull : MonoBehaviour
    {

        [SerializeField]
        public Text spaceText;

        [SerializeField]
        public Button expandBtn;

        [SerializeField]
        public Button buyBtn;

        [SerializeField]
        public Button setBtn;

        [SerializeField]
        public Button closeBtn;

        // Use this for initialization
        void Start()
        {
            expandBtn.onClick.AddListener(ExpandPackage);
            buyBtn.onClick.AddListener(BuyPackage);
            setBtn.onClick.AddListener(SetPackage);
            closeBtn.onClick.AddListener(CloseDlg);
        }

        public void SetData(int nowPackagespace, int allPackagespace)
        {
            // The two counts are passed as strings into the PRESENT_PACKAGEFULL_FULL_VALUE format,
            // current space first and total second.
            spaceText.text = string.Format(LanguageJP.PRESENT_PACKAGEFULL_FULL_VALUE, nowPackagespace.ToString(), allPackagespace.ToString());
        }

        public void ShowButton()
        {
            // After this call exactly one of expand and buy is active, never both.
            if (CanExpandBackage())
            {
                expandBtn.gameObject.SetActive(true);
                buyBtn.gameObject.SetActive(false);
            }
            else
            {
                expandBtn.gameObject.SetActive(false);
                buyBtn.gameObject.SetActive(true);
            }
        }

        void CloseDlg()
        {
            SoundControll.getInstance().CreateSound("cancel");
            Object.Destroy(gameObject);
        }

        public void ExpandPackage()
        {
            SoundControll.getInstance().CreateSound("tap");
            // Only the first item of type 103 with a positive count is used, and num 1 asks for
            // one unit, so at most one request goes out per tap.
            List<BELPlayerItem> playerItems = BELLocalPlayerData.GetBELPlayerItemFromMItem();
            foreach (var item in playerItems)
            {
                if (item.item_type == 103 && item.num > 0)
                {
                    // The request component goes on SceneConstant.coroutine rather than on this
                    // dialog, which is destroyed a few lines later together with its components.
                    BELAddSpaceLogic addSpaceLogicScript = SceneConstant.coroutine.AddComponent<BELAddSpaceLogic>();
                    addSpaceLogicScript.itemType = item.item_type;
                    addSpaceLogicScript.num = 1;
                    addSpaceLogicScript.functionDel = AddMaterialSpaceSuccessHandler;
                    addSpaceLogicScript.launch = true;
                    break;
                }
            }
            // The dialog closes whether or not a request was sent.
            Object.Destroy(gameObject);
        }

        /// <summary>
        /// Only logs whether the expansion succeeded; nothing on screen changes here.
        /// </summary>
        private void AddMaterialSpaceSuccessHandler(bool succeed, object obj)
        {
            if (succeed)
            {
                Debuger.Log("expand succeed...");
            }
            else
            {
                Debuger.Log("expand fail...");
            }
        }

        public void BuyPackage()
        {
            SoundControll.getInstance().CreateSound("tap");
            GameObject shopTop = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopItemDlg", SceneConstant.UIContainer.transform);
            ShopItemDlg shopItemDlgScript = shopTop.GetComponent<ShopItemDlg>();
            shopItemDlgScript.SwitchTabHandler("GachaMedal_Btn");
            // Also removes the ShopAvatarDlg found at that path under UIContainer, so both dialogs
            // close together.
            GameObject shopAvatarDlg = GameObject.Find("UIContainer/ShopAvatarDlg");
            Object.Destroy(shopAvatarDlg);
            Object.Destroy(gameObject);
        }

        public void SetPackage()
        {
            SoundControll.getInstance().CreateSound("tap");
            StackViewFactory.Create("Game/Main/Avatar/Prefab/Avatar", SceneConstant.sceneContainer.pageContainer);
            GameObject shopAvatarDlg = GameObject.Find("UIContainer/ShopAvatarDlg");
            Object.Destroy(shopAvatarDlg);
            Object.Destroy(gameObject);
        }

        /// <summary>
        /// Runs the same search that ExpandPackage uses, so the expand button appears only when
        /// that search will find an item.
        /// </summary>
        private bool CanExpandBackage()
        {
            List<BELPlayerItem> playerItems = BELLocalPlayerData.GetBELPlayerItemFromMItem();
            foreach (var item in playerItems)
            {
                if (item.item_type == 103 && item.num > 0)
                {
                    return true;
                }
            }
            return false;
        }

        void OnDestroy()
        {
            expandBtn.onClick.RemoveListener(ExpandPackage);
            buyBtn.onClick.RemoveListener(BuyPackage);
            setBtn.onClick.RemoveListener(SetPackage);
            closeBtn.onClick.RemoveListener(CloseDlg);
        }
    }
}
