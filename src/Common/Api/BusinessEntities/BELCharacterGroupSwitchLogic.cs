/*
 * Makes another character group current by sending its id. Only the player record and the current
 * group progress are refreshed from the response; the local group and character dictionaries are
 * not touched. The delegate gets !API_INFO.is_error.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Common.Data;
    using Game.Common.Api.Model;
    using LitJson;

    public class BELCharacterGroupSwitchLogic : BELGeneralAPILogic
    {
        public int player_character_group_id;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            data["player_character_group_id"] = this.player_character_group_id;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.CHARACTER_GROUP_SWITCH, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            PlayerDataSetter.SetPlayer(response.UPDATE_INFO.player);
            PlayerDataSetter.SetCurrentPlayerCharacterGroupProgress(response.UPDATE_INFO.current_player_character_group_progress);
            if (base.functionDel != null)
            {
                base.functionDel(!response.API_INFO.is_error, obj);
            }
        }
    }
}
