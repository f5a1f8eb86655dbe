/*
 * Loads the player's state for one event and records that event as the current one, which the
 * other event requests here read through EventInstance.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Common.Api.Model;
    using Game.Common.Data;
    using Game.Events.Avatar;
    using LitJson;

    public class BELEventInfoLogic : BELGeneralAPILogic
    {
        public int m_event_id;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            data["m_event_id"] = this.m_event_id;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.EVENT_INFO, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            // The current event id is set before the status check, so it changes even when
            // event_status is not 0.
            EventInstance.GetInstance().currentEventId = this.m_event_id;
            bool isContinue = (response.API_INFO.event_status == 0) ? true : false;
            // Local event data is replaced only when event_status is 0.
            if (isContinue)
            {
                PlayerDataSetter.SetEventCharacterDictionary(response.UPDATE_INFO.event_character_list);
                PlayerDataSetter.SetCurrentEventCharacterProgress(response.UPDATE_INFO.current_event_character_progress);
                PlayerDataSetter.SetOneselfEventRankingInfo(response.UPDATE_INFO.oneself_event_ranking_info);
            }
            if (base.functionDel != null)
            {
                // The delegate always receives true; the event status is not folded into this
                // flag.
                base.functionDel(true, obj);
            }
        }
    }
}
