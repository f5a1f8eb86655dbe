/*
 * Registers the device by posting playerUuid as uuid to PLAYER_AUTH. When the reply has no error,
 * the device_id it carries becomes the app's device identity, and the caller's delegate then
 * learns the outcome.
 */
using Game.Common.Api.Model;
using Game.Util;
using LitJson;

namespace Game.Common.Api.BusinessEntities
{
    /// <summary>
    /// UUIDで端末を登録し、デバイスIDを受け取る
    /// </summary>
    public class BELAuthLogic : BELGeneralAPILogic
    {
        public string playerUuid;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            data["uuid"] = this.playerUuid;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.PLAYER_AUTH, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            // On error the previously stored device id stays untouched.
            if (!response.API_INFO.is_error)
            {
                AppSystemInfo.PlayerDeviceOveride(response.API_INFO.device_id);
            }
            if (base.functionDel != null)
            {
                base.functionDel(!response.API_INFO.is_error, obj);
            }
        }
    }
}
