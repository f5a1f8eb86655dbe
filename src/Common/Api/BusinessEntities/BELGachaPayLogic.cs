/*
 * Buys a gacha draw: SendAPIRequest posts the chosen gacha id to the gacha-pay endpoint through
 * the base class, which calls UpdateLocalDataAndCallDelegateFunction once the reply passes its
 * system-code checks. On a reply without the API error flag, the player, gacha, album, item and
 * present-box caches are replaced from UPDATE_INFO and the header's money display is refreshed.
 * The optional delegate is then told whether the call succeeded.
 */
using LitJson;
using DG.Tweening;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Common.Delegate;

namespace Game.Common.Api.BusinessEntities
{
    public class BELGachaPayLogic : BELGeneralAPILogic
    {
        public BELGachaPayLogic() : base()
        {

        }

        /// <summary>
        /// Set before the request is sent, since SendAPIRequest reads it when it builds the JSON
        /// body.
        /// </summary>
        public int gachaId;

        public override void SendAPIRequest()
        {
            JsonData parametersData = new JsonData();
            parametersData["m_gacha_id"] = this.gachaId;

            string parameter = parametersData.ToJson();

            this.SendAPIRequest<BELResponse>(APIs.GACHA_PAY, parameter);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse res = obj as BELResponse;

            if (!res.API_INFO.is_error)
            {
                PlayerDataSetter.SetPlayer(res.UPDATE_INFO.player);
                PlayerDataSetter.SetPlayerGachaInfoDictionary(res.UPDATE_INFO.gacha_list);
                PlayerDataSetter.SetPlayerAlbumCGInfoDictionary(res.UPDATE_INFO.player_album_cg_info_list);
                PlayerDataSetter.SetPlayerAlbumScenarioInfoDictionary(res.UPDATE_INFO.player_album_scenario_info_list);
                PlayerDataSetter.SetPlayerItemDictionary(res.UPDATE_INFO.player_item_list);
                PlayerDataSetter.SetPresentBoxDictionary(res.UPDATE_INFO.present_box_list);
                PlayerDataSetter.SetPresentBoxCount(res.UPDATE_INFO.present_box_count);
                PlayerDataSetter.SetPlayerGachaInfoList(res.UPDATE_INFO.player_gacha_info_list);
                PlayerDataSetter.SetPlayerGachaHistoryDictionary(res.UPDATE_INFO.player_gacha_history_list);
                // Money is read back through PlayerDataGetter after SetPlayer above, so the header
                // shows the balance from this reply.
                Game.Common.Scene.SceneConstant.sceneContainer.header.SetMoneyNum(PlayerDataGetter.GetPlayer().money);
            }

            // The success flag passed on mirrors the API error flag, so on an error the caller
            // hears false while the caches keep their previous contents.
            if (functionDel != null)
            {
                this.functionDel(!res.API_INFO.is_error, obj);
            }

        }
    }
}
