/*
 * Builds the shop's item list for one item type and restores its scroll position. LoadData must
 * run before Start, because Init reads itemType and shopItemDlg. Init takes the category's shop
 * entries, drops those outside their start/end window by server time, and filters them by item
 * type. It collects the rest as BELShopItemBuyInfo and hands them to the grid's item controller
 * and infinite scroll. isItemCanBuy is shared with the ItemBuyThumb cells so only one purchase
 * runs at a time.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Common.Scene;
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Scroll;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Shop
{
    public class ItemBuy : GridDisplay
    {
        private List<GameObject> itemList = new List<GameObject>();
        private List<BELShopItemBuyInfo> itemShopList = new List<BELShopItemBuyInfo>();
        public GameObject grid;
        public GameObject mask;
        private ShopItemDlg shopItemDlg;
        private int itemType;
        private float width = 285f;
        private float height = 415f;
        //true の時だけ購入できる
        [HideInInspector]
        public bool isItemCanBuy = true;

        private void Start()
        {
            AddItems();
        }

        public void LoadData(ShopItemDlg shopItemDlg, int type)
        {
            this.shopItemDlg = shopItemDlg;
            this.itemType = type;
        }

        private void AddItems()
        {
            StartCoroutine(Init());
        }

        public IEnumerator Init()
        {
            List<MItemShop> itemShop_item = MasterData.GetMItemShopByCategory(1, 0);
            //時間取得
            DateTime currentTime = DateTimeUtil.TimestampToDateTime(PlayerDataGetter.GetSystemInfo().current_time);
            foreach (MItemShop item in itemShop_item)
            {
                // Each entry's sale window comes from its condition record; an empty start_at or
                // end_at leaves that side of the window open.
                MItemShopCondition mItemShopCondition = MasterData.GetMItemShopCondition(item.m_item_shop_condition_id);
                
                //販売開始
                if (!string.IsNullOrEmpty(mItemShopCondition.start_at))
                {
                    // Convert.ToDateTime parses with the current culture and throws on text it
                    // cannot read. An entry whose start equals the current server time is already
                    // shown.
                    DateTime startTime = Convert.ToDateTime(mItemShopCondition.start_at);
                    if (currentTime < startTime)
                    {
                        continue;
                    }
                }

                //販売終了
                if (!string.IsNullOrEmpty(mItemShopCondition.end_at))
                {
                    DateTime endTime = Convert.ToDateTime(mItemShopCondition.end_at);
                    // An end_at equal to the current time still shows the entry; only a current
                    // time past it hides the entry.
                    if (currentTime > endTime)
                    {
                        continue;
                    }
                }

                int itemId = MasterData.GetItemIdByItemShopId(item.id);
                MItem mitem = MasterData.GetMItem(itemId);
                // itemType 0 lists every type except 101 and 102. Any other itemType lists only
                // items of exactly that type, so 102 shows only type-102 items.
                if (itemType == 0 && mitem.item_type != 101 && mitem.item_type != 102)
                {
                    SetShopItemBuyInfo(item, mitem);
                }
                else if (mitem.item_type == itemType)
                {
                    SetShopItemBuyInfo(item, mitem);
                }
            }

            SetArrowBtn(grid, itemShopList.Count, width, 3);
            var itemController = grid.GetComponent<ItemControllerItem>();
            
            if (itemController != null)
                itemController.SetData(shopItemDlg, itemShopList);
            
            var itemScroll = grid.GetComponent<InfiniteScroll>();
            if (itemScroll != null)
            {
                // At most CREATE_DETAULT_ITEM_COUNT cells are created up front, fewer when the
                // list is shorter.
                itemScroll.defaultItemCount = itemShopList.Count > Constants.CREATE_DETAULT_ITEM_COUNT ? Constants.CREATE_DETAULT_ITEM_COUNT : itemShopList.Count;
                itemScroll.CreatDefaultItem();
            }
            // Restores the position ItemBuyThumb saved into shopItemDlg when a cell was tapped, so
            // a rebuilt list reopens where the player was. Requires a ScrollRect on a parent of
            // grid.
            grid.gameObject.GetComponentInParent<ScrollRect>().horizontalNormalizedPosition = shopItemDlg.horizontalNormalizedPosition;
            yield return 1;
        }

        private void RefreshGrid()
        {
            foreach (GameObject itemObj in itemList)
            {
                Destroy(itemObj);
            }
            itemList.Clear();
            StartCoroutine(Init());
        }

        /// <summary>
        /// Adds the entry to itemShopList and returns it; the shop entry id stored here is the id
        /// later sent when buying.
        /// </summary>
        private BELShopItemBuyInfo SetShopItemBuyInfo(MItemShop item, MItem mitem)
        {
            //Item information setting
            var shopItemInfo = new BELShopItemBuyInfo();
            shopItemInfo.id = item.id;
            shopItemInfo.item = mitem;
            shopItemInfo.itemShop = item;
            itemShopList.Add(shopItemInfo);

            return shopItemInfo;
        }
    }
}
