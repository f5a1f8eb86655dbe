/*
 * Fights a PK battle against one event guest in the current event. While event_status is 0, the
 * player, event characters, server time, header money, own event ranking and SP recovery start are
 * all refreshed from the response; otherwise no local data changes. The delegate receives
 * !API_INFO.is_error whatever the event status.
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
    using System; using Game.Common.MasterEntities;
    public class BELEventBattlePKLogic : BELGeneralAPILogic
    {
        /// <summary>
        /// Must be set before sending; only its player_id is posted.
        /// </summary>
        public EventGuestPlayer eventGuest;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            data["m_event_id"] = EventInstance.GetInstance().currentEventId;
            data["guest_player_id"] = this.eventGuest.player_id;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.EVENT_BATTLE_PK, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            if (response.API_INFO.event_status == 0)
            {
                PlayerDataSetter.SetPlayer(response.UPDATE_INFO.player);
                PlayerDataSetter.SetEventCharacterDictionary(response.UPDATE_INFO.event_character_list);
                PlayerDataGetter.GetSystemInfo().current_time = response.SYSTEM_INFO.current_time;
                // Money is read from the response's player, the same object SetPlayer stored just
                // above.
                SceneConstant.sceneContainer.header.SetMoneyNum(response.UPDATE_INFO.player.money);
                PlayerDataSetter.SetOneselfEventRankingInfo(response.UPDATE_INFO.oneself_event_ranking_info);
                // Restarts local SP recovery at the current local time, as BELBattlePKLogic does
                // after a normal battle.
                PlayerLoginInfo.local_recover_sp_start_at = DateTimeUtil.GetCurrentLocalTimeStamp();
            }
            if (base.functionDel != null)
            {
                base.functionDel(!response.API_INFO.is_error, obj);
            }
        }
    }
}
