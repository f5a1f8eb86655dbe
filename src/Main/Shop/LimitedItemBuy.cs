/*
 * Popup that lists limited-time shop items. Awake squashes the middle panel, Start wires the close
 * button, builds the list and tweens the panel open. AddItems starts Init, which filters the
 * master rows by their time window against the system time and passes the result to
 * ItemControllerLimitedItem and the InfiniteScroll. Thumbs share isItemCanBuy and
 * horizontalNormalizedPosition with this class to lock purchases and to keep the scroll position
 * across rebuilds.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using Game.Common.Api.Model;
using Game.Common.Api.BusinessEntities;
using Game.Common.MasterEntities;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Language;
using Game.Util;
using Game.Common.Factory;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.GlobalData;
using Game.Common.Scroll;

namespace Game.Main.Shop
{
	public class LimitedItemBuy : GridDisplay
	{
		private List<BELShopItemBuyInfo> limitedItemShopList = new List<BELShopItemBuyInfo>();

		public Button closeBtn;
		public GameObject grid;
		public GameObject middel;

		public Text descriptionText;

		/// <summary>
		/// A thumb writes this when its buy button is tapped, and Init applies it to the scroll, so
		/// a rebuild after a purchase reopens at the same offset.
		/// </summary>
		public float horizontalNormalizedPosition;

		/// <summary>
		/// A thumb clears this when it sends a purchase and sets it again when the response
		/// arrives; thumbs ignore buy taps while it is false.
		/// </summary>
		[HideInInspector]
		public bool isItemCanBuy = true;

		/// <summary>
		/// Cell width that Init passes to SetArrowBtn.
		/// </summary>
		private float width = 285;
		private float height = 415;

		void Awake()
		{
			// Starts the middle panel at 30% of its height so Start can tween it open.
			middel.transform.localScale = new Vector3(1, 0.3f, 1);
		}

		void Start()
		{
			closeBtn.onClick.AddListener(CloseBtnClicked);
			AddItems();

		    // Grows the panel back to full height over 0.3 seconds.
		    middel.transform.DOScaleY(1, 0.3f);
        }

		public void AddItems()
		{
			// A new list replaces the old one, so rows from an earlier build are not added twice.
			limitedItemShopList = new List<BELShopItemBuyInfo>();
			StartCoroutine(Init());
		}

		public IEnumerator Init()
		{
			// Master shop rows in the Item category and LimitedItem subcategory.
			var itemShop_LimitedItem = MasterData.GetMItemShopByCategory((int)ItemShopCategory.Item, (int)ItemShopSubCategory.LimitedItem);
			// The time used for filtering comes from PlayerDataGetter's system info, not from the
			// device clock.
			var currentTime = PlayerDataGetter.GetSystemInfo().current_time.TimestampToDateTime();

			foreach (var item in itemShop_LimitedItem)
			{
				var mItemShopCondition = MasterData.GetMItemShopCondition(item.m_item_shop_condition_id);
				// FROMが入っている場合、現在日時（先）とのチェック

				if (!string.IsNullOrEmpty(mItemShopCondition.start_at))
				{
					// A start later than now skips the row: a start of 10:00 against 09:59 skips
					// it, while exactly 10:00 keeps it.
					DateTime startTime = Convert.ToDateTime(mItemShopCondition.start_at);
					if (currentTime < startTime)
					{
						continue;
					}
				}
				// TOが入っている場合、現在日時（≦先）とのチェック

				if (!string.IsNullOrEmpty(mItemShopCondition.end_at))
				{
					// The end time is inclusive; the row is skipped only once the current time is
					// strictly later.
					DateTime endTime = Convert.ToDateTime(mItemShopCondition.end_at);
					if (currentTime > endTime)
					{
						continue;
					}
				}

				// The shop row id maps to an item id, and that item's MItem is stored with the
				// row.
				int itemId = MasterData.GetItemIdByItemShopId(item.id);

				BELShopItemBuyInfo shopItemBuyInfo = new BELShopItemBuyInfo ();
				MItem mitem = MasterData.GetMItem(itemId);
				shopItemBuyInfo.id = item.id;
				shopItemBuyInfo.item = mitem;
				shopItemBuyInfo.itemShop = item;

				limitedItemShopList.Add(shopItemBuyInfo);
			}
			// This checks the unfiltered master rows, so the message appears only when the
			// category has no rows at all.
			if (itemShop_LimitedItem.Count < 1)
			{
				descriptionText.gameObject.SetActive(true);
			}

			SetArrowBtn(grid, limitedItemShopList.Count, width, 3);

			var itemController = grid.GetComponent<ItemControllerLimitedItem>();
			if (itemController != null)
			{
				itemController.SetData(limitedItemShopList);
			}

			var itemScroll = grid.GetComponent<InfiniteScroll>();
			if (itemScroll != null)
			{
				// Creates at most CREATE_DETAULT_ITEM_COUNT cells; for example, 12 rows with a
				// limit of 8 gives 8 recycled cells.
				itemScroll.defaultItemCount = limitedItemShopList.Count > Constants.CREATE_DETAULT_ITEM_COUNT ? Constants.CREATE_DETAULT_ITEM_COUNT : limitedItemShopList.Count;
				itemScroll.CreatDefaultItem();
			}
			grid.gameObject.GetComponentInParent<ScrollRect>().horizontalNormalizedPosition = horizontalNormalizedPosition;
			// All the work above runs in the frame the coroutine starts; the yield only ends it on
			// a later frame.
			yield return 1;
		}

		public void CloseBtnClicked()
		{
			// Destroying the popup runs OnDestroy, which removes the close listener.
			GameObject.Destroy(gameObject);
		}

		void OnDestroy()
		{
			closeBtn.onClick.RemoveListener(CloseBtnClicked);
		}
	}
}
