/*
 * Hosts the avatar shop. It opens with a vertical grow animation and builds one Shop_Avatar page,
 * which is rebuilt whenever the tab changes or a purchase needs a refresh. The player's current
 * character group, found in Awake, goes to each page along with the category, sub category and sub
 * tab number held here. Thumbnails read isItemCanBuy to hold off further buys while one is
 * pending, and they save the scroll position into horizontalNormalizedPosition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Game.Common.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.ConstDef;
using Game.Common.Factory;
using DG.Tweening;
using Game.Common.Popup;
using Game.Common.Sound;

namespace Game.Main.Shop
{
    public class ShopAvatarDlg : MonoBehaviour
    {
        public Button closeBtn;
        public Transform tabContainer;
        public GameObject middel;

        [HideInInspector]
        public bool isItemCanBuy = true;
        private string tabName;
        public string subTabName;
        public int currentSubTabNum;
        public AvatarSubCategory avatarSubCategory;
        private GameObject currentTab;
        private PlayerCharacterGroup currentPlayerCharacterGroup;
        public float horizontalNormalizedPosition;

        void Awake()
        {
            middel.transform.localScale = new Vector3(1f,0.3f,1f);
            
#region [PlayerCharacterGroup]

            // Scans every group for the player's current group id. If several matched, the last
            // one would win; with no match, the field stays null.
            foreach (KeyValuePair<int, PlayerCharacterGroup> playCharacterGroup in PlayerDataGetter.GetPlayerCharacterGroupDictionary())
            {
                if (playCharacterGroup.Value.id == PlayerDataGetter.GetPlayer().current_player_character_group_id)
                {
                    currentPlayerCharacterGroup = playCharacterGroup.Value;
                }
            }

#endregion
        }

        void Start()
        {
            // Grows the middle panel from the 0.3 scale set in Awake back to full height over 0.3
            // seconds.
            middel.transform.DOScaleY (1f, 0.3f);
            closeBtn.onClick.AddListener(CloseButtonOnClickHandler);
          
            tabName = "ShopAll_Btn";
            currentTab = GameObjectFactory.Create("Game/Main/Shop/Prefab/Shop_Avatar", tabContainer);

            var shopAvatar = currentTab.GetComponent<ShopAvatar>();
            shopAvatar.LoadData(this, currentPlayerCharacterGroup, AvatarCategory.ShopAll, AvatarSubCategory.None, -1);
        }

        public void AvatarShopItemReset()
        {
            // Enum.Parse throws if subTabName is not an AvatarSubCategory name, so the field must
            // hold a valid name. SwitchTabHandler sets it to "None".
            avatarSubCategory = (AvatarSubCategory)Enum.Parse(typeof(AvatarSubCategory), subTabName);
            // Only the select-tab marker value is swapped for the buy marker. Any other sub tab
            // number passes through unchanged.
            currentSubTabNum = currentSubTabNum == Constants.SHOP_ITEM_RESET_NUM_BY_SELECT_TAB ? Constants.SHOP_ITEM_RESET_NUM_BY_BUY : currentSubTabNum;
            SetTab(tabName);
        }

        public void SwitchTabHandler(string selectedTabName)
        {
            currentSubTabNum = Constants.SHOP_ITEM_RESET_NUM_BY_SELECT_TAB;
            subTabName = "None";
            avatarSubCategory = AvatarSubCategory.None;

            SetTab(selectedTabName);
        }

        private void SetTab(string selectedTabName)
        {
            // Destroy takes effect at the end of the frame, so the old page still exists briefly
            // alongside the new one.
            Destroy(currentTab);

            tabName = selectedTabName;
            currentTab = GameObjectFactory.Create("Game/Main/Shop/Prefab/Shop_Avatar", tabContainer);
            // The category comes from the tab name before the first underscore; "ShopAll_Btn"
            // gives "ShopAll". A prefix that is not an AvatarCategory name makes Enum.Parse throw.
            AvatarCategory avatarCategory = (AvatarCategory)Enum.Parse(typeof(AvatarCategory), tabName.Split('_')[0]);
            var shopAvatar = currentTab.GetComponent<ShopAvatar>();
            shopAvatar.LoadData(this, currentPlayerCharacterGroup, avatarCategory, avatarSubCategory, currentSubTabNum);
        }

        private void CloseButtonOnClickHandler()
        {
            Destroy(gameObject);
        }

        void OnDestroy()
        {
            closeBtn.onClick.RemoveListener(CloseButtonOnClickHandler);
        }
    }
}
