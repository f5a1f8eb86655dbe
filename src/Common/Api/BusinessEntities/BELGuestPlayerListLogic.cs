/*
 * Fetches the guest player list. The send switches on the long loading indicator before posting.
 * The reply replaces the guest-player cache, sets the guest count, clears hadPKGuestList and
 * stores the battle boss id in PlayerSenceData, then reports to the optional delegate.
 */
using LitJson;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.Data;

namespace Game.Common.Api.BusinessEntities
{
    public class BELGuestPlayerListLogic : BELGeneralAPILogic
    {
        public BELGuestPlayerListLogic() : base()
        {
        }

        public override void SendAPIRequest()
        {
            JsonData parametersData = new JsonData();
            parametersData[""] = "";

            string parameter = parametersData.ToJson();
            // Set before the base send so that SendAPIRequest<T> creates the long loader and
            // HttpResponse later disposes that loader rather than the short one.
            this.longLoading = true;
            this.SendAPIRequest<BELResponse>(APIs.GUEST_PLAYER_FETCH, parameter);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse res = obj as BELResponse;
            
            PlayerDataSetter.SetGuestPlayerDictionary(res.UPDATE_INFO.guest_player_list);
            // A null list counts as 0 guests.
            Game.Common.GlobalData.PlayerSenceData.totalNum = res.UPDATE_INFO.guest_player_list == null ? 0 : 
                                                                  res.UPDATE_INFO.guest_player_list.Count;
            Game.Common.GlobalData.PlayerSenceData.hadPKGuestList.Clear();
            // The boss id is cast to int from API_INFO.
            Game.Common.GlobalData.PlayerSenceData.mBossId = (int)res.API_INFO.m_battle_boss_id;

            if (functionDel != null)
            {
                // Success here is read from the response's top-level is_error rather than from
                // API_INFO.is_error.
                this.functionDel(!res.is_error, obj);
            }
        }

    }
}
