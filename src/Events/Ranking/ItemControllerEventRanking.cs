/*
 * Feeds an InfiniteScroll with ranking entries. SetData stores the list and sets max to its count,
 * OnPostSetupItems hooks OnUpdateItem and sizes the content width to ItemScale times max, and
 * OnUpdateItem binds each recycled item to the entry at its index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.Events;
using Game.Common.Scene;
using Game.Common.Factory;
using Game.Common.Data;
using Game.Common.ConstDef;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Scroll;
using Game.Common.Api.Model;
using Game.Main.Ranking;
using Game.Common.MasterEntities;
using Game.Common.GlobalData;

namespace Game.Events.Ranking
{
	[RequireComponent (typeof (InfiniteScroll))]
	public class ItemControllerEventRanking : UIBehaviour, IInfiniteScrollSetup
	{
		private MEvents events;

		/// <summary>
		/// Until SetData runs, sizing and index checks use 30.
		/// </summary>
		private int max = 30;

		private List<EventRankingInfo> eventRankingList = new List<EventRankingInfo>();

		public void SetData(MEvents events, List<EventRankingInfo> eventRankingList)
		{
			this.eventRankingList = eventRankingList;
			this.events = events;
			max = eventRankingList.Count;
		}

		public void OnPostSetupItems()
		{
			InfiniteScroll loop = GetComponent<InfiniteScroll> ();

			loop.onUpdateItem.AddListener (OnUpdateItem);

			GetComponentInParent<ScrollRect> ().movementType = ScrollRect.MovementType.Elastic;

			RectTransform rt = GetComponent<RectTransform> ();

			Vector2 sizeDelta = rt.sizeDelta;

			sizeDelta.x = loop.ItemScale * max;

			rt.sizeDelta = sizeDelta;
		}

		public void OnUpdateItem (int itemCount,GameObject obj)
		{
			// Indices outside 0 to max-1 hide the item; with 5 entries, index 5 is hidden and
			// index 4 shows the fifth entry.
			if (itemCount < 0 || itemCount >= max)
			{
				obj.SetActive (false);
			} 
			else 
			{
				obj.SetActive (true);

				EventRankingThumb thumb =  obj.GetComponentInChildren<EventRankingThumb>();

				thumb.UpdateItem(eventRankingList[itemCount], events);
			}
		}
	}
}
