/*
 * Feeds limited-time shop rows into a horizontal InfiniteScroll. SetData stores the rows and their
 * count, and OnPostSetupItems hooks the update event and widens the content. OnUpdateItem shows or
 * hides each recycled cell, then passes its LimitedItemBuyThumb the row, the ScrollRect and the
 * LimitedItemBuy dialog found by name under UIContainer.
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
	public class ItemControllerLimitedItem : UIBehaviour, IInfiniteScrollSetup

	{
		/// <summary>
		/// Stays 30 until SetData sets it to the row count; both sizing and the index range check
		/// read it.
		/// </summary>
		int max = 30;
		private List<BELShopItemBuyInfo> limitedItemShopList = new List<BELShopItemBuyInfo>();

		public void SetData(List<BELShopItemBuyInfo> limitedItemShopList)
		{
			this.limitedItemShopList = limitedItemShopList;
			this.max = limitedItemShopList.Count;
		}

		public void OnPostSetupItems()
		{
			InfiniteScroll scroll = GetComponent<InfiniteScroll>();
			scroll.onUpdateItem.AddListener(OnUpdateItem);
			GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;

			RectTransform rectTransform = GetComponent<RectTransform>();
			Vector2 size = rectTransform.sizeDelta;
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
			var limitedItemBuyThumb = obj.GetComponentInChildren<LimitedItemBuyThumb>();

			// FindChild looks only at direct children of UIContainer named "LimitedItemBuy"; if
			// there is none, the thumb gets null.
			var buyDlg = SceneConstant.UIContainer.transform.FindChild("LimitedItemBuy");
			var scroll = gameObject.GetComponentInParent<ScrollRect>();
			if (buyDlg != null)
			{
				limitedItemBuyThumb.UpdateItem(buyDlg.GetComponent<LimitedItemBuy>(), limitedItemShopList[itemCount], scroll);
			}
			else
			{
				limitedItemBuyThumb.UpdateItem(null, limitedItemShopList[itemCount], scroll);
			}
		}
	}
}
