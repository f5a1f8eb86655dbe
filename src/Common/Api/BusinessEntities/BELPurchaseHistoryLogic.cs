/*
 * Requests purchase history and updates no local cache. The caller receives the raw response
 * through the optional delegate and must read the history from it.
 */
using LitJson;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.Data;

namespace Game.Common.Api.BusinessEntities
{
    public class BELPurchaseHistoryLogic : BELGeneralAPILogic
    {
        public BELPurchaseHistoryLogic() : base()
        {

        }

        public override void SendAPIRequest()
        {
            JsonData parametersData = new JsonData();
            parametersData[""] = "";

            string parameter = parametersData.ToJson();
            
            this.SendAPIRequest<BELResponse>(APIs.PURCHASE_HISTORY_GET, parameter);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse res = obj as BELResponse;
            

            // Success is taken from API_INFO.is_error.
            if (functionDel != null)
            {
                this.functionDel(!res.API_INFO.is_error, obj);
            }

        }


    }
}
