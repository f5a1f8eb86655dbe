/*
 * Feeds avatar shop rows into a horizontal InfiniteScroll. SetData stores the rows and the owning
 * ShopAvatarDlg, OnPostSetupItems sizes the content to the row count, and OnUpdateItem fills each
 * visible cell with its row, the dialog and the ScrollRect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Game.Common.Api.Model;

namespace Game.Main.Shop
{
	[RequireComponent(typeof(InfiniteScroll))]
	public class ItemControllerShopAvatar : UIBehaviour, IInfiniteScrollSetup
	{
		private ShopAvatarDlg shopAvatarDlg;
		/// <summary>
		/// Stays 30 until SetData replaces it with the number of rows.
		/// </summary>
		int max = 30;
		private List<BELAvatarBuyInfo> personItems = new List<BELAvatarBuyInfo>();

		public void SetData(ShopAvatarDlg shopAvatarDlg, List<BELAvatarBuyInfo> personItems)
		{
			this.personItems = personItems;
			this.shopAvatarDlg = shopAvatarDlg;
			this.max = personItems.Count;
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
			// A cell whose index is out of range is hidden instead of filled; with 6 rows, index 6
			// is hidden.
			if ((0 > itemCount) || (itemCount >= max)) {
				obj.SetActive(false);
				return;
			}
			obj.SetActive(true);
			var shopAvatarThumb = obj.GetComponentInChildren<ShopAvatarThumb>();
			var scroll = gameObject.GetComponentInParent<ScrollRect>();
			// The dialog passed to SetData goes to every cell; no lookup is done here.
			shopAvatarThumb.UpdateItem(shopAvatarDlg, personItems[itemCount], scroll);
		}
	}
}
