/*
 * Uses an item to recover a value on the player. itemId and num are posted, and the reply replaces
 * the player, character, character group, item and album-voice-scenario caches. The header's name
 * and SP display are then refreshed before the required delegate is called.
 */
using LitJson;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.Net;
using Game.Common.Data;
using Game.Common.Popup;
using Game.Common.Delegate;
using Game.Common.Language;
using Game.Common.Scene;

namespace Game.Common.Api.BusinessEntities
{
    public class BELRecoverLogic : BELGeneralAPILogic
    {
        public BELRecoverLogic() : base()
        {

        }

        public int itemType;
        public int num;
        public int itemId;


        public override void SendAPIRequest()
        {
            JsonData parametersData = new JsonData();
            // Only itemId and num go into the body, as m_item_id and num.
            parametersData["m_item_id"] = this.itemId;
            parametersData["num"] = this.num;

            string parameter = parametersData.ToJson();
            this.SendAPIRequest<BELResponse>(APIs.RECOVER, parameter);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {

            BELResponse res = obj as BELResponse;

            // Caches are replaced regardless of the API error flag.
            PlayerDataSetter.SetPlayer((obj as BELResponse).UPDATE_INFO.player);
            PlayerDataSetter.SetPlayerCharacterDictionary(res.UPDATE_INFO.player_character_list);
            PlayerDataSetter.SetPlayerCharacterGroupDictionary(res.UPDATE_INFO.player_character_group_list);
            PlayerDataSetter.SetPlayerItemDictionary((obj as BELResponse).UPDATE_INFO.player_item_list);


            PlayerDataSetter.SetPlayerAlbumVoiceScenarioInfoDictionary(res.UPDATE_INFO.player_album_voice_scenario_info_list);

            // The header refresh runs after SetPlayer, so the name and SP it shows come from the
            // new player data.
            SceneConstant.sceneContainer.header.SetAndRefreshPlayerName();
            SceneConstant.sceneContainer.header.SPUpdate();


            // Called without a null check, so functionDel must be assigned.
            functionDel(!res.API_INFO.is_error, obj);

        }
    }
}
