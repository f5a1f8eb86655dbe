/*
 * Enters the current event with a chosen master event character, then stores the server's event
 * character list, current character progress and own ranking info.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Common.Api.Model;
    using Game.Common.Data;
    using Game.Events.Avatar;
    using LitJson;

    public class BELEventEntryLogic : BELGeneralAPILogic
    {
        public Game.Common.MasterEntities.MEventCharacter eventCharacter;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            data["m_event_id"] = EventInstance.GetInstance().currentEventId;
            // The id sent is the master event character's id, taken from the MEventCharacter
            // field.
            data["m_event_character_id"] = this.eventCharacter.id;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.EVENT_ENTRY, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            // Unlike BELEventInfoLogic, these three setters run whether or not event_status is 0.
            PlayerDataSetter.SetEventCharacterDictionary(response.UPDATE_INFO.event_character_list);
            PlayerDataSetter.SetCurrentEventCharacterProgress(response.UPDATE_INFO.current_event_character_progress);
            PlayerDataSetter.SetOneselfEventRankingInfo(response.UPDATE_INFO.oneself_event_ranking_info);
            // The delegate's flag is true only when event_status is 0, so a non-zero status is
            // passed on as false even if API_INFO reports no error.
            bool isContinue = (response.API_INFO.event_status == 0) ? true : false;
            if (base.functionDel != null)
            {
                base.functionDel(isContinue, obj);
            }
        }
    }
}
