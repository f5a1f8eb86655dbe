/*
 * Requests master data with an empty JSON object as the body and passes any returned MASTER_DATA
 * to MasterDataManager.
 */
using LitJson;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Manager;
using Game.Common.Scene;

namespace Game.Common.Api.BusinessEntities
{
    public class BELMasterDataLogic : BELGeneralAPILogic
    {
        public BELMasterDataLogic() : base()
        {
        }

        public override void SendAPIRequest()
        {
            JsonData parametersData = new JsonData();
            string parameter = parametersData.ToJson();

            this.SendAPIRequest<BELResponse>(APIs.UPDATE_MASTER_DATA, parameter);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse res = obj as BELResponse;

            // A reply without MASTER_DATA reports failure and leaves MasterDataManager untouched.
            // The delegate is called directly in both branches, so it must be assigned.
            if (res.MASTER_DATA == null)
            {
                functionDel(false, obj);
                return;
            }

            MasterDataManager.SetData(res.MASTER_DATA);

            functionDel(true, obj);
        }
    }
}
