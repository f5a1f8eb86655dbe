/*
 * Unlocks a character secret. It posts character_secret_id as m_character_secret_id to the
 * scenario-secret endpoint. On a reply without the API error flag, it replaces the album CG,
 * character-secret and album-scenario caches before reporting to the optional delegate.
 */
using LitJson;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.Data;

namespace Game.Common.Api.BusinessEntities
{
    public class BELOpenSecretLogic : BELGeneralAPILogic
    {
        public BELOpenSecretLogic() : base()
        {

        }

        /// <summary>
        /// Must be set before launch, since SendAPIRequest reads it when building the request.
        /// </summary>
        public int character_secret_id;

        public override void SendAPIRequest()
        {
            JsonData parametersData = new JsonData();
            parametersData["m_character_secret_id"] = character_secret_id;

            string parameter = parametersData.ToJson();

            this.SendAPIRequest<BELResponse>(APIs.SCENARIO_SECRET, parameter);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse res = obj as BELResponse;

            // On an error flag the caches keep their previous contents, and the delegate is still
            // told false.
            if (!res.API_INFO.is_error)
            {
                PlayerDataSetter.SetPlayerAlbumCGInfoDictionary(res.UPDATE_INFO.player_album_cg_info_list);
                PlayerDataSetter.SetMCharacterSecretInfoDictionary(res.UPDATE_INFO.m_character_secret_info_list);
                PlayerDataSetter.SetPlayerAlbumScenarioInfoDictionary(res.UPDATE_INFO.player_album_scenario_info_list);
            }

            if (functionDel != null)
            {
                this.functionDel(!res.API_INFO.is_error, obj);
            }

        }


    }
}
