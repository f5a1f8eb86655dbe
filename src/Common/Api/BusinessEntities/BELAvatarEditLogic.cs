/*
 * Saves the outfit a character wears. The worn items are reduced to their ids and posted with the
 * character id to AVATAR_EDIT. The reply refreshes player, item, avatar, character group and
 * character data before the caller's delegate runs.
 */
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Data;
using LitJson;

namespace Game.Common.Api.BusinessEntities
{
    /// <summary>
    /// 着せ替えの保存
    /// </summary>
    public class BELAvatarEditLogic : BELGeneralAPILogic
    {
        public List<PlayerItem> avatarInUsingList;
        public int mCharacterId;

        public override void SendAPIRequest()
        {
            // avatarInUsingList must be set; an empty list posts an empty id array.
            List<int> playerItemIds = new List<int>();
            foreach (PlayerItem playerItem in this.avatarInUsingList)
            {
                playerItemIds.Add(playerItem.id);
            }

            // The JSON is built by hand; e.g. character 2 with items 5 and 9 gives
            // {"m_character_id":2,"player_item_ids":[5,9]}.
            string parameter = "{\"m_character_id\":" + this.mCharacterId + ",\"player_item_ids\":" + JsonMapper.ToJson(playerItemIds) + "}";

            this.SendAPIRequest<BELResponse>(APIs.AVATAR_EDIT, parameter);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse res = obj as BELResponse;

            PlayerDataSetter.SetPlayer(res.UPDATE_INFO.player);
            PlayerDataSetter.SetPlayerItemDictionary(res.UPDATE_INFO.player_item_list);
            PlayerDataSetter.SetPlayerAvatarDictionary(res.UPDATE_INFO.player_avatar_list);
            PlayerDataSetter.SetPlayerCharacterGroupDictionary(res.UPDATE_INFO.player_character_group_list);
            PlayerDataSetter.SetPlayerCharacterDictionary(res.UPDATE_INFO.player_character_list);

            if (base.functionDel != null)
            {
                base.functionDel(!res.API_INFO.is_error, obj);
            }
        }
    }
}
