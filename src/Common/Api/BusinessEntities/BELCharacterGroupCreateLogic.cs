/*
 * Creates a character group from the id in m_character_group_id, then stores the server's
 * character groups, characters, saves, player record and current group progress. Callers must set
 * m_character_group_id before SendAPIRequest, or its default of 0 is sent.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Api.Model;
    using Game.Common;
    using Game.Common.Api.Model;
    using Game.Common.Data;
    using LitJson;

    public class BELCharacterGroupCreateLogic : BELGeneralAPILogic
    {
        public int m_character_group_id;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            data["m_character_group_id"] = this.m_character_group_id;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.CHARACTER_GROUP_CREATE, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            // These setters run before the error flag is passed on, so when the delegate runs,
            // local data already holds whatever lists the response carried.
            PlayerDataSetter.SetPlayerCharacterGroupDictionary(response.UPDATE_INFO.player_character_group_list);
            PlayerDataSetter.SetPlayerCharacterDictionary(response.UPDATE_INFO.player_character_list);
            PlayerDataSetter.SetPlayerSaveDictionary(response.UPDATE_INFO.player_save_list);
            PlayerDataSetter.SetPlayer(response.UPDATE_INFO.player);
            PlayerDataSetter.SetCurrentPlayerCharacterGroupProgress(response.UPDATE_INFO.current_player_character_group_progress);
            if (base.functionDel != null)
            {
                base.functionDel(!response.API_INFO.is_error, obj);
            }
        }
    }
}
