/*
 * Shows a dialog listing the song tickets for sale. A coroutine reads the ticket category from
 * master data and drops entries whose shop-condition window does not contain the server's current
 * time. It then sizes the arrow buttons and hands the remaining list to the grid's item controller
 * and infinite scroll. isItemCanBuy is read and written by each TicketBuyThumb, so one pending
 * purchase blocks taps on every cell.
 */
using System.Collections;

namespace Game.Main.Shop
{
	using Common;
	using Common.Api;
	using Common.Api.Model;
	using Common.ConstDef;
	using Common.Data;
	using Common.Factory;
	using Common.GlobalData;
	using Common.MasterEntities;
	using Common.Scroll;
	using DG.Tweening;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using Util;

	public class TicketBuy : GridDisplay
	{
		public Button closeBtn;
		public GameObject grid;

		public GameObject middel;

		List<GameObject> itemList = new List<GameObject>();
		private List<BELShopItemBuyInfo> ticketShopList = new List<BELShopItemBuyInfo>();
		/// <summary>
		/// width is the cell width passed to SetArrowBtn.
		/// </summary>
		float width = 285;
		float height = 415;

		[HideInInspector]
		public bool isItemCanBuy = true;

		void Awake()
		{
			middel.transform.localScale = new Vector3(1, 0.3f, 1);
		}

		// Use this for initialization
		void Start()
		{
			closeBtn.onClick.AddListener(CloseBtnClicked);
			AddItems();

			middel.transform.DOScaleY(1, 0.3f);
			
		}

		/// <summary>
		/// アイテムセットアップ
		/// </summary>
		void AddItems()
		{
			// Init does all of its work before its only yield, so the list is built during this
			// call.
			StartCoroutine(Init());
		}


		public IEnumerator Init()
		{
			List<MItemShop> itemShop_ticket = GlobalData.MasterData.GetMItemShopByCategory((int) ItemCategory.SongTicket, 0);
			// The cutoff uses the server time from system info, not the device clock.
			DateTime currentTime = DateTimeUtil.TimestampToDateTime(PlayerDataGetter.GetSystemInfo().current_time);
			foreach (var item in itemShop_ticket)
			{
				MItemShopCondition mItemShopCondition = GlobalData.MasterData.GetMItemShopCondition(item.m_item_shop_condition_id);
				// An empty start_at means no lower bound. An item is shown exactly at its start
				// time, since only times strictly earlier are skipped.
				if (!string.IsNullOrEmpty(mItemShopCondition.start_at))
				{
					DateTime startTime = Convert.ToDateTime(mItemShopCondition.start_at);
					
					if (currentTime < startTime)
					{
						continue;
					}
				}

				// An empty end_at means no upper bound. An item stays shown exactly at its end
				// time.
				if (!string.IsNullOrEmpty(mItemShopCondition.end_at))
				{
					DateTime endTime = Convert.ToDateTime(mItemShopCondition.end_at);
				
					if (currentTime > endTime)
					{
						continue;
					}
				}

				int itemId = GlobalData.MasterData.GetItemIdByItemShopId(item.id);
				BELShopItemBuyInfo shopItemBuyInfo = new BELShopItemBuyInfo();
				MItem mitem = GlobalData.MasterData.GetMItem(itemId);
				//チケットアイテム情報のセット
				shopItemBuyInfo.id = item.id;
				shopItemBuyInfo.item = mitem;
				shopItemBuyInfo.itemShop = item;
				// Each entry pairs the shop row with its item master, and the shop id doubles as
				// the entry id.
				ticketShopList.Add(shopItemBuyInfo);
			}


			// The arrows are sized from the filtered count, not from the full ticket category.
			SetArrowBtn(grid, ticketShopList.Count, width, 3);

			ItemControllerTicket itemController = grid.GetComponent<ItemControllerTicket>();
			if (itemController != null)
			{
				itemController.SetData(ticketShopList);
			}
			
			InfiniteScroll itemScroll = grid.GetComponent<InfiniteScroll>();
			if (itemScroll != null)
			{
				// Creates min(count, CREATE_DETAULT_ITEM_COUNT) initial cells. Example: 2 tickets
				// against a larger constant gives 2.
				itemScroll.defaultItemCount = ticketShopList.Count > Constants.CREATE_DETAULT_ITEM_COUNT ? Constants.CREATE_DETAULT_ITEM_COUNT : ticketShopList.Count;
				itemScroll.CreatDefaultItem();
			}

			yield return 1;
		}
		
		public void CloseBtnClicked()
		{
			Destroy(gameObject);
		}

		void OnDestroy()
		{
			closeBtn.onClick.RemoveListener(CloseBtnClicked);
		}
	}
}
