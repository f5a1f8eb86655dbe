/*
 * Feeds the owned-item list to the InfiniteScroll on the same object. SetData stores the list and
 * its count. OnPostSetupItems subscribes OnUpdateItem to the scroll's update event and sets the
 * content width from that count. OnUpdateItem then fills or hides each recycled cell by its index.
 * Item calls SetData before CreatDefaultItem, so the count is in place when the scroll is built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game.Common.Scene;
using Game.Common.Data;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Factory;
using Game.Common.ConstDef;

namespace Game.Main.Item
{
	/// <summary>
	/// supplies owned item data to the infinite scroll.
	/// </summary>
	[RequireComponent(typeof(InfiniteScroll))]
	public class ItemControllerOwnItem : UIBehaviour, IInfiniteScrollSetup
    {

		/// <summary>
		/// Stays 30 until SetData replaces it with the list count; it bounds valid cell indices and
		/// sets the content width.
		/// </summary>
		private int max = 30;
        private List<BELPlayerItem> ownPlayerItem = new List<BELPlayerItem>();

        /// <summary>
        /// item count
        /// </summary>
        public void SetData(List<BELPlayerItem> ownPlayerItem)
        {
            // Keeps a reference to Item's list rather than a copy, so Item clearing and refilling
            // that list in RefreshGrid changes what cells read here.
            this.ownPlayerItem = ownPlayerItem;
            max = ownPlayerItem.Count;
        }

        /// <summary>
        /// setup.
        /// </summary>
        public void OnPostSetupItems()
        {
			var sample = GetComponent<InfiniteScroll> ();
			sample.onUpdateItem.AddListener ( OnUpdateItem );
			GetComponentInParent<ScrollRect> ().movementType = ScrollRect.MovementType.Elastic;
			var p = GetComponent<RectTransform> ();
			var size = p.sizeDelta;
			// Content width is one ItemScale per item; for example, with an ItemScale of 285 and 4
			// items the width becomes 1140.
			size.x = sample.ItemScale * max;
			p.sizeDelta = size;
		}

        /// <summary>
        /// update.
        /// </summary>
        /// <param name="itemCount">item count.</param>
        /// <param name="obj">object.</param>
		public void OnUpdateItem ( int itemCount, GameObject obj )
		{
			// Cells scrolled past either end get indices outside 0 to max-1 and are hidden. With
			// an empty list max is 0, so every cell hides.
			if ( itemCount < 0 || itemCount >= max )
			{
				obj.SetActive ( false );
			}
			else
			{
				obj.SetActive ( true );

                ItemThumb itemThumb = obj.GetComponentInChildren<ItemThumb>();
                // The check above keeps itemCount below max, which equals the list count after
                // SetData, so the index stays in range.
                itemThumb.UpdateItem(ownPlayerItem[itemCount]);
                
            }
		}


	}
}
