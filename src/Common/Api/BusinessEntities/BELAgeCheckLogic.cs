/*
 * Sends the player's chosen age_range to PLAYER_AGE_CHECK. On reply, it replaces the stored player
 * record with the one the server returns, then reports success as the inverse of is_error.
 */
using Game.Common.Api.Model;
using Game.Common.Data;
using LitJson;

namespace Game.Common.Api.BusinessEntities
{
    /// <summary>
    /// 年齢確認（課金前）
    /// </summary>
    public class BELAgeCheckLogic : BELGeneralAPILogic
    {
        public int age_range;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            data["age_range"] = this.age_range;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.PLAYER_AGE_CHECK, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            // Done before the callback so the callback reads the updated record.
            PlayerDataSetter.SetPlayer(response.UPDATE_INFO.player);
            if (base.functionDel != null)
            {
                base.functionDel(!response.API_INFO.is_error, obj);
            }
        }
    }
}
