/*
 * Fetches the guest players that can be fought in the current event, and stores the list and its
 * size in the scene data used by the event battle flow.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Api.Model.PlayerSignIn;
    using Game.Common.Api.Model;
    using Game.Common.Data;
    using Game.Common.GlobalData;
    using Game.Common.Scene;
    using Game.Events.Avatar;
    using Game.Util;
    using LitJson;

    public class BELEventBattlePKGuestLogic : BELGeneralAPILogic
    {
        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            data["m_event_id"] = EventInstance.GetInstance().currentEventId;
            string postString = data.ToJson();
            // Marks this request as long-loading in the base class before sending.
            base.longLoading = true;
            base.SendAPIRequest<BELResponse>(APIs.EVENT_BATTLE_GUEST, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            if (response.API_INFO.event_status == 0)
            {
                // A null guest list counts as 0, so eventTotalNum is still set when the server
                // sends no list while the event is running.
                PlayerSenceData.eventTotalNum = (response.UPDATE_INFO.event_guest_player_list == null) ? 0 : response.UPDATE_INFO.event_guest_player_list.Count;
                PlayerDataSetter.SetEventGuestPlayer(response.UPDATE_INFO.event_guest_player_list);
            }
            // The record of guests already fought is cleared whatever the event status, so no
            // guest counts as fought once the list is refetched.
            PlayerSenceData.eventHadPKGuestList.Clear();
            if (base.functionDel != null)
            {
                // The delegate always receives true; neither the event status nor the error flag
                // changes it.
                base.functionDel(true, obj);
            }
        }
    }
}
