/*
 * Moves an account onto this device by posting a migration code and password. On success, the
 * local device id is overwritten with the one the server returns, tutorial progress is restored
 * from the server's status, and the player is marked as no longer a tutorial user. On error, none
 * of this local state changes. Either way, the delegate gets !API_INFO.is_error.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Common.Api.Model;
    using Game.Tutorial;
    using Game.Util;
    using LitJson;

    public class BELDeviceMigrationLogic : BELGeneralAPILogic
    {
        public int migration_code;
        public string password;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            data["migration_code"] = this.migration_code;
            data["password"] = this.password;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.DEVICE_MIGRATION, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            if (!response.API_INFO.is_error)
            {
                string str = AppSystemInfo.PlayerUuidGenerate();
                AppSystemInfo.PlayerDeviceOveride(response.API_INFO.device_id);
                // A tutorial_status of 0 sets the local value to GetAllTutorialValue(); any other
                // status is copied across unchanged.
                if (response.API_INFO.tutorial_status == 0)
                {
                    TutorialController.getInstance().currentTutorialValue = TutorialController.getInstance().GetAllTutorialValue();
                }
                else
                {
                    TutorialController.getInstance().currentTutorialValue = response.API_INFO.tutorial_status;
                }
                TutorialController.getInstance().isTutorialUser = false;
            }
            if (base.functionDel != null)
            {
                base.functionDel(!response.API_INFO.is_error, obj);
            }
        }
    }
}
