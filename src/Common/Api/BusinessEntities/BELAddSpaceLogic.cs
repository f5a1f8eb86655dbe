/*
 * Spends items to enlarge the player's material or saved-avatar space. SendAPIRequest posts
 * itemType and num to ITEM_SPACE_ADD. The response handler copies the returned item list and
 * avatar limit into local player data, then tells the caller whether the server reported an error.
 */
using Game.Common.Api.Model;
using Game.Common.Data;
using LitJson;

namespace Game.Common.Api.BusinessEntities
{
    /// <summary>
    /// アイテムを使って素材枠・アバター保存枠を増やす
    /// </summary>
    public class BELAddSpaceLogic : BELGeneralAPILogic
    {
        public int itemType;
        public int num;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            data["item_type"] = this.itemType;
            data["num"] = this.num;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.ITEM_SPACE_ADD, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            // Runs even on an error response, and before the callback.
            PlayerDataSetter.SetPlayerItemDictionary(response.UPDATE_INFO.player_item_list);
            PlayerDataSetter.SetPlayerAvatarLimit(response.UPDATE_INFO.player_avatar_limit);
            if (base.functionDel != null)
            {
                base.functionDel(!response.API_INFO.is_error, obj);
            }
        }
    }
}
