/*
 * Uses an item on a player character. The three public fields become the JSON body, and the reply
 * replaces the character group, character, item and present-box caches before the delegate is told
 * whether the API reported an error.
 */
using LitJson;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.Data;

namespace Game.Common.Api.BusinessEntities
{
    public class BELPlayerAddFavor : BELGeneralAPILogic
    {
        public BELPlayerAddFavor() : base()
        {
        }

        /// <summary>
        /// All three fields are sent as given under player_character_id, item_type and num. Set
        /// them before launch.
        /// </summary>
        public int playerCharacterId;
        public int itemType;
        public int num;

        public override void SendAPIRequest()
        {
            JsonData parametersData = new JsonData();
            parametersData["player_character_id"] = playerCharacterId;
            parametersData["item_type"] = itemType;
            parametersData["num"] = num;

            string parameter = parametersData.ToJson();

            this.SendAPIRequest<BELResponse>(APIs.PLAYER_ADD_FAVOR, parameter);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse res = obj as BELResponse;

            // Caches are replaced whatever the API error flag says; only the delegate's success
            // flag reflects that flag.
            PlayerDataSetter.SetPlayerCharacterGroupDictionary(res.UPDATE_INFO.player_character_group_list);
            PlayerDataSetter.SetPlayerCharacterDictionary(res.UPDATE_INFO.player_character_list);

            PlayerDataSetter.SetPlayerItemDictionary(res.UPDATE_INFO.player_item_list);
            PlayerDataSetter.SetPresentBoxDictionary(res.UPDATE_INFO.present_box_list);
            PlayerDataSetter.SetPresentBoxCount(res.UPDATE_INFO.present_box_count);

            // Called without a null check, so functionDel must be assigned.
            functionDel(!res.API_INFO.is_error, obj);
        }

    }
}
