/*
 * Feeds ticket shop rows into a horizontal InfiniteScroll. SetData stores the rows,
 * OnPostSetupItems widens the content to fit them, and OnUpdateItem gives each visible cell its
 * row and the TicketBuy dialog found under UIContainer, without a ScrollRect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Game.Common.Api.Model;
using Game.Common.Scene;

namespace Game.Main.Shop
{
	[RequireComponent(typeof(InfiniteScroll))]
	public class ItemControllerTicket : UIBehaviour, IInfiniteScrollSetup

	{
		/// <summary>
		/// Stays 30 until SetData sets it to the ticket count.
		/// </summary>
		int max = 30;
		private List<BELShopItemBuyInfo> ticketShopList = new List<BELShopItemBuyInfo>();

		public void SetData(List<BELShopItemBuyInfo> ticketShopList)
		{

			this.ticketShopList = ticketShopList;
			this.max = ticketShopList.Count;
		}

		public void OnPostSetupItems()
		{
			InfiniteScroll scroll = GetComponent<InfiniteScroll>();
			scroll.onUpdateItem.AddListener(OnUpdateItem);
			GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;

			RectTransform rectTransform = GetComponent<RectTransform>();
			Vector2 size = rectTransform.sizeDelta;
			// For example, an ItemScale of 280 with 3 tickets gives a content width of 840.
			size.x = scroll.ItemScale * max;
			rectTransform.sizeDelta = size;
		}

		public void OnUpdateItem(int itemCount, GameObject obj)
		{
			if ((0 > itemCount) || (itemCount >= max))
			{
				obj.SetActive(false);
				return;
			}
			obj.SetActive(true);
			var ticketBuyThumb = obj.GetComponentInChildren<TicketBuyThumb>();

			// This looks for a direct child of UIContainer named "TicketBuy"; if it is missing,
			// the thumb receives null.
			var buyDlg = SceneConstant.UIContainer.transform.FindChild("TicketBuy");
			if (buyDlg != null)
			{
				ticketBuyThumb.UpdateItem(buyDlg.GetComponent<TicketBuy>(), ticketShopList[itemCount]);
			}
			else
			{
				ticketBuyThumb.UpdateItem(null, ticketShopList[itemCount]);
			}
		}
	}
}
