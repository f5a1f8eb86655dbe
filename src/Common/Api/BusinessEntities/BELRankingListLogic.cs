/*
 * Fetches one page of rankings for the given mode, using the long loading indicator. On a reply
 * without the API error flag, it stores the page counts, the monthly, total and vote ranking
 * lists, and the group and vote ranking info, then reports to the optional delegate.
 */
using LitJson;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.Data;

namespace Game.Common.Api.BusinessEntities
{
    public class BELRankingListLogic : BELGeneralAPILogic
    {
        public BELRankingListLogic() : base()
        {
        }

        /// <summary>
        /// Sent unchanged as mode and page_no. Set both before launch.
        /// </summary>
        public int mode;
        public int pageNo;

        public override void SendAPIRequest()
        {
            JsonData parametersData = new JsonData();
            parametersData["mode"]      = mode;
            parametersData["page_no"]   = pageNo;
            // Set before the base send so that the long loader, not the short one, is created and
            // later disposed.
            this.longLoading = true;
            string parameter = parametersData.ToJson();

            this.SendAPIRequest<BELResponse>(APIs.RANKING_RANKINGLIST, parameter);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse res = obj as BELResponse;
            if (res.API_INFO.is_error == false)
            {
                // A page count of 0 is treated as absent and leaves the stored count unchanged.
                // For example, a reply with current_month_ranking_page 3 and total_ranking_page 0
                // updates only the monthly count.
                if (res.UPDATE_INFO.current_month_ranking_page != 0)
                {
                    PlayerDataSetter.SetCurrentMonthRankingPage(res.UPDATE_INFO.current_month_ranking_page);
                }

                if (res.UPDATE_INFO.total_ranking_page != 0)
                {
                    PlayerDataSetter.SetTotalRankingPage(res.UPDATE_INFO.total_ranking_page);
                }

                // The lists and info are replaced on every successful reply, even when a page
                // count was skipped above.
                PlayerDataSetter.SetCurrentMonthRankingDictionary(res.UPDATE_INFO.current_month_ranking_list);
                PlayerDataSetter.SetTotalRankingDictionary(res.UPDATE_INFO.total_ranking_list);
                PlayerDataSetter.SetCurrentGroupRankingInfo(res.UPDATE_INFO.current_group_ranking_info);

                PlayerDataSetter.SetVoteRankingDictionary(res.UPDATE_INFO.vote_ranking_list);
                PlayerDataSetter.SetVoteRankingInfo(res.UPDATE_INFO.vote_ranking_info);


            }

            if (functionDel != null)
            {
                this.functionDel(!res.API_INFO.is_error, obj);
            }
        }

    }

}
