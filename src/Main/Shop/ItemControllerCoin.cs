/*
 * Feeds coin products into a horizontal InfiniteScroll. SetData stores the list, OnPostSetupItems
 * hooks the update event and sizes the content, and OnUpdateItem fills each recycled cell with the
 * product at its index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Game.Common.MasterEntities;

namespace Game.Main.Shop
{
	[RequireComponent(typeof(InfiniteScroll))]
	public class ItemControllerCoin : UIBehaviour, IInfiniteScrollSetup
	{
		/// <summary>
		/// Stays 30 until SetData sets it to the product count, so SetData must run before
		/// OnPostSetupItems for the width to match.
		/// </summary>
		int max = 30;

		List<MProduct> products = new List<MProduct>();

		public void SetData(List<MProduct> products)
		{
			this.products = products;
			this.max = products.Count;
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

		public void OnUpdateItem(int itemCount, GameObject obj) {
			if ((0 > itemCount) || (itemCount >= max)) {
				obj.SetActive(false);
				return;
			}
			obj.SetActive(true);
			var cbt = obj.GetComponentInChildren<CoinBuyThumb>();
			cbt.UpdateItem(this.products[itemCount]);
		}

	}
}
