/*
 * Claims items from the present box. sendIDs is serialised into a hand-built JSON body. The reply
 * replaces the player, present-box, item, present-count and album-scenario caches, and the
 * required delegate is told whether the API flagged an error.
 */
using System.Collections.Generic;
using LitJson;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.Data;

namespace Game.Common.Api.BusinessEntities
{
    public class BELPresentBoxReceiveLogic : BELGeneralAPILogic
    {
        public BELPresentBoxReceiveLogic() : base()
        {
        }

        /// <summary>
        /// Fill this with the present-box ids to claim before launch.
        /// </summary>
        public List<int> sendIDs = new List<int>();

        public override void SendAPIRequest()
        {
            // The id list is serialised with JsonMapper and wrapped by hand. For ids 3 and 7 the
            // body becomes {"player_present_box_ids":[3,7]}, and an empty list sends [].
            string testStr = JsonMapper.ToJson(sendIDs);
            string keyName = "\"player_present_box_ids\":";

            string parameter = "{" + keyName + testStr +"}" ;

            Debuger.Log(parameter);

            this.SendAPIRequest<BELResponse>(APIs.PRESENTBOX_RECEIVE, parameter);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse res = obj as BELResponse;

            // Caches are replaced whatever the API error flag says.
            PlayerDataSetter.SetPlayer(res.UPDATE_INFO.player);
            PlayerDataSetter.SetPresentBoxDictionary(res.UPDATE_INFO.present_box_list);
            PlayerDataSetter.SetPlayerItemDictionary(res.UPDATE_INFO.player_item_list);
            PlayerDataSetter.SetPresentBoxCount(res.UPDATE_INFO.present_box_count);
            PlayerDataSetter.SetPlayerAlbumScenarioInfoDictionary(res.UPDATE_INFO.player_album_scenario_info_list);

            functionDel(!res.API_INFO.is_error, obj);
        }

    }
}
