/*
 * Fills the monthly ranking tab. Ranking calls LoadData, which stores the page and starts
 * GenerateGrid. GenerateGrid copies the cached monthly dictionary into a list, sets up the arrows
 * through the GridDisplay base, passes the list and the current ranking type to
 * ItemControllerRanking, and tells InfiniteScroll how many items to create up front. Start
 * re-enables the page's clicks 0.5 seconds later.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Scroll;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Main.Ranking
{
    /// <summary>
    /// 今月ランキング
    /// </summary>
    public class RankingCurrentMonth : GridDisplay
    {
        /// <summary>
        /// Object that carries both the ItemControllerRanking and InfiniteScroll components, each
        /// used only if present.
        /// </summary>
        public GameObject grid;
        private Ranking ranking;

        private float width = 320f;
        private float height = 380f;

        #region DataフィールドInit
        void Start()
        {
            // ランキングページ着後、タブを切り替えるに0.5秒ラービング禁止になる、ここページのボタンは操作できる
            Invoke("SetCanClick", 0.5F);
        }

        /// <summary>
        /// 禁止解除
        /// </summary>
        private void SetCanClick()
        {
            // Needs LoadData to have set ranking before this delayed call runs.
            ranking.canClick = true;
        }

        /// <summary>
        /// ランキング画面からのデーターを取得
        /// </summary>
        /// <param name="ranking"></param>
        public void LoadData(Ranking ranking)
        {
            this.ranking = ranking;
            StartCoroutine(GenerateGrid());
        }

        /// <summary>
        /// リストサインを生成
        /// </summary>
        /// <returns></returns>
        private IEnumerator GenerateGrid()
        {
            List<RankingInfo> rankingList = new List<RankingInfo>();

            Dictionary<int, RankingInfo> currentMonthRanking = PlayerDataGetter.GetCurrentMonthRankingDictionary();

            // Entry order follows the dictionary's enumeration; keys are dropped and only values
            // reach the grid.
            foreach (KeyValuePair<int, RankingInfo> entry in currentMonthRanking)
            {
                rankingList.Add(entry.Value);
            }

            // Arrow setup from the inherited GridDisplay, based on the entry count and cell width.
            SetArrowBtn(grid, rankingList.Count, width, 3);

            ItemControllerRanking itemController = grid.GetComponent<ItemControllerRanking>();
            if (itemController != null)
            {
                itemController.SetData(ranking.currentRankingDataType, rankingList);
            }
            InfiniteScroll itemScroll = grid.GetComponent<InfiniteScroll>();
            if (itemScroll != null)
            {
                // 最初から作成する、指定するラービングオブジェクトの数はInspector上の「Defaut Item Count」項目で指定できる
                itemScroll.defaultItemCount = (rankingList.Count > Constants.CREATE_DETAULT_ITEM_COUNT) ? Constants.CREATE_DETAULT_ITEM_COUNT : rankingList.Count;
                // The initial item count is the smaller of the entry count and
                // Constants.CREATE_DETAULT_ITEM_COUNT, so 4 entries create 4 items and a list
                // longer than the constant creates only the constant's number.
                itemScroll.CreatDefaultItem();
            }

            // All work runs synchronously when StartCoroutine starts; the yield only ends the
            // routine.
            yield return 1;
        }
        #endregion
    }
}
