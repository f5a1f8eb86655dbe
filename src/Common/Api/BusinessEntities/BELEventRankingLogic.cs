/*
 * Requests one page of an event's ranking, then stores the ranking entries, the total page count,
 * the player's own ranking entry and the event character list. The delegate gets
 * !API_INFO.is_error.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Common.Api.Model;
    using Game.Common.Data;
    using LitJson;

    public class BELEventRankingLogic : BELGeneralAPILogic
    {
        public int eventId;
        public int pageNum;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            // The event id is sent as a JSON string, while the other event requests here send
            // m_event_id as a number.
            data["m_event_id"] = this.eventId.ToString();
            // A pageNum of 0 leaves the pageNo key out of the body entirely; any other value, even
            // a negative one, is sent.
            if (this.pageNum != 0)
            {
                data["pageNo"] = this.pageNum;
            }
            string postString = data.ToJson();
            // Marks this request as long-loading in the base class.
            base.longLoading = true;
            base.SendAPIRequest<BELResponse>(APIs.EVENT_RANKING, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            PlayerDataSetter.SetEventCharacterDictionary(response.UPDATE_INFO.event_character_list);
            PlayerDataSetter.SetEventRankingTotalPage(response.UPDATE_INFO.event_ranking_total_page);
            PlayerDataSetter.SetOneselfEventRankingInfo(response.UPDATE_INFO.oneself_event_ranking_info);
            PlayerDataSetter.SetEventRankingDictionary(response.UPDATE_INFO.event_ranking_list);
            if (base.functionDel != null)
            {
                base.functionDel(!response.API_INFO.is_error, obj);
            }
        }
    }
}
