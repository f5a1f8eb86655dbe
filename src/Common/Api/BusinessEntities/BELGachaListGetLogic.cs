/*
 * Fetches the gacha list and the player's gacha history and stores both locally; the delegate gets
 * !API_INFO.is_error.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Common.Data;
    using Game.Common.Api.Model;
    using LitJson;

    public class BELGachaListGetLogic : BELGeneralAPILogic
    {
        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            // The request has no parameters; this single assignment through the string indexer
            // makes the JsonData a JSON object before ToJson runs.
            data[string.Empty] = string.Empty;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.GACHA_LIST_GET, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            PlayerDataSetter.SetPlayerGachaInfoDictionary(response.UPDATE_INFO.gacha_list);
            PlayerDataSetter.SetPlayerGachaHistoryDictionary(response.UPDATE_INFO.player_gacha_history_list);
            if (base.functionDel != null)
            {
                base.functionDel(!response.API_INFO.is_error, obj);
            }
        }
    }
}
