/*
 * Fills a horizontal InfiniteScroll with RankingThumb items from a ranking list. SetData must run
 * before the scroll calls OnPostSetupItems and OnUpdateItem, since both read max.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.GlobalData;

namespace Game.Main.Ranking
{
    [RequireComponent(typeof(InfiniteScroll))]
    public class ItemControllerRanking : UIBehaviour, IInfiniteScrollSetup
    {
        /// <summary>
        /// Stays 30 until SetData replaces it with the list length.
        /// </summary>
        private int max = 30;

        private RankingDataType rankingType;

        private List<RankingInfo> rankingList = new List<RankingInfo>();

        public void SetData(RankingDataType rankingType, List<RankingInfo> rankingList)
        {
            this.rankingType = rankingType;
            this.rankingList = rankingList;
            max = rankingList.Count;
        }

        public void OnPostSetupItems()
        {
            InfiniteScroll scroll = GetComponent<InfiniteScroll>();
            scroll.onUpdateItem.AddListener(OnUpdateItem);
            // Clamped movement stops the view from scrolling past either end.
            GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;

            RectTransform rectTransform = GetComponent<RectTransform>();
            Vector2 size = rectTransform.sizeDelta;
            // Content width is one item slot per entry: ItemScale 120 and 30 entries give 3600.
            size.x = scroll.ItemScale * max;
            rectTransform.sizeDelta = size;
        }

        public void OnUpdateItem(int itemCount, GameObject obj)
        {
            // Indexes outside 0 to max - 1 hide the item instead of filling it.
            if (itemCount < 0 || itemCount >= max)
            {
                obj.SetActive(false);
                return;
            }
            obj.SetActive(true);
            RankingThumb thumb = obj.GetComponentInChildren<RankingThumb>();
            thumb.UpdateItem(rankingType, rankingList[itemCount]);
        }
    }
}
