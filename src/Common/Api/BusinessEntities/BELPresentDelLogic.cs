/*
 * Deletes one present-box entry by id. It then replaces the present-box list and count from the
 * reply, and tells the required delegate whether the API flagged an error.
 */
using LitJson;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.Data;

namespace Game.Common.Api.BusinessEntities
{
    public class BELPresentDelLogic : BELGeneralAPILogic
    {
        public BELPresentDelLogic() : base()
        {
        }

        /// <summary>
        /// Sent as a JSON string under the key id.
        /// </summary>
        public string delID = "";

        public override void SendAPIRequest()
        {
            JsonData parametersData = new JsonData();
            parametersData["id"] = this.delID;

            string parameter = parametersData.ToJson();
            
            this.SendAPIRequest<BELResponse>(APIs.PRESENTBOX_DEL, parameter);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse res = obj as BELResponse;

            // Both caches are replaced regardless of the error flag.
            PlayerDataSetter.SetPresentBoxDictionary(res.UPDATE_INFO.present_box_list);
            PlayerDataSetter.SetPresentBoxCount(res.UPDATE_INFO.present_box_count);
            functionDel(!res.API_INFO.is_error, obj);
        }

    }
}
