/*
 * Resets one of the player's character groups, optionally spending an item, by posting the group
 * id and the is_use_item flag. The response's group list, character list, player and current group
 * progress replace local data before the delegate learns whether API_INFO reported an error.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Common.Api.Model;
    using Game.Common.Data;
    using LitJson;

    public class BELCharacterGroupResetLogic : BELGeneralAPILogic
    {
        public int player_character_group_id;
        public bool is_use_item;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            data["player_character_group_id"] = this.player_character_group_id;
            // is_use_item is serialized as a JSON boolean, not as 0 or 1.
            data["is_use_item"] = this.is_use_item;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.CHARACTER_GROUP_RESET, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            PlayerDataSetter.SetPlayerCharacterGroupDictionary(response.UPDATE_INFO.player_character_group_list);
            PlayerDataSetter.SetPlayerCharacterDictionary(response.UPDATE_INFO.player_character_list);
            PlayerDataSetter.SetPlayer(response.UPDATE_INFO.player);
            PlayerDataSetter.SetCurrentPlayerCharacterGroupProgress(response.UPDATE_INFO.current_player_character_group_progress);
            if (base.functionDel != null)
            {
                base.functionDel(!response.API_INFO.is_error, obj);
            }
        }
    }
}
