/*
 * Feeds shop items into a horizontal InfiniteScroll. SetData stores the owning dialog and the
 * rows, OnPostSetupItems widens the content to fit them, and OnUpdateItem gives each visible cell
 * its row, the ScrollRect, and any ItemBuy dialog found above this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Game.Common.Api.Model;

namespace Game.Main.Shop
{
	[RequireComponent(typeof(InfiniteScroll))]
	public class ItemControllerItem : UIBehaviour, IInfiniteScrollSetup

	{
		ShopItemDlg shopItemDlg;
		int max = 30;
		private List<BELShopItemBuyInfo> itemShopList = new List<BELShopItemBuyInfo>();

		public void SetData(ShopItemDlg shopItemDlg, List<BELShopItemBuyInfo> itemShopList)
		{
			this.shopItemDlg = shopItemDlg;
			this.itemShopList = itemShopList;
			this.max = itemShopList.Count;
		}

		public void OnPostSetupItems()
		{
			InfiniteScroll scroll = GetComponent<InfiniteScroll>();
			scroll.onUpdateItem.AddListener(OnUpdateItem);
			GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;

			RectTransform rectTransform = GetComponent<RectTransform>();
			Vector2 size = rectTransform.sizeDelta;
			// Content width is one ItemScale per row; for example, an ItemScale of 280 with 5 rows
			// gives 1400.
			size.x = scroll.ItemScale * max;
			rectTransform.sizeDelta = size;
		}

		public void OnUpdateItem(int itemCount, GameObject obj)
		{
			// Indices outside 0..max-1 hide the cell; with 4 rows, index 4 and any negative index
			// are hidden.
			if ((0 > itemCount) || (itemCount >= max))
			{
				obj.SetActive(false);
				return;
			}
			obj.SetActive(true);
			var itemBuyThumb = obj.GetComponentInChildren<ItemBuyThumb>();

			// Searches ancestors for an ItemBuy. If none is found, the thumb receives null in its
			// place.
			var buyDlg = this.transform.GetComponentInParent<ItemBuy>();
			var scroll = gameObject.GetComponentInParent<ScrollRect>();
			if (buyDlg != null)
			{
				itemBuyThumb.UpdateItem(buyDlg, shopItemDlg, itemShopList[itemCount], scroll);
			}
			else
			{
				itemBuyThumb.UpdateItem(null, shopItemDlg, itemShopList[itemCount], scroll);
			}
		}
	}
}
