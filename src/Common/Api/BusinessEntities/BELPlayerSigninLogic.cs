/*
 * Signs the player in with the stored uuid and device id. It uses PlayerSignInResponse instead of
 * BELResponse, so the base class's resend and token handling pick the sign-in type. On completion
 * it restores the screen sleep setting, refreshes local notifications, initialises PlayerData from
 * the reply, records recover_sp_start_at and the debug flag, reports the login to KPIManager and
 * stores ARATA_CLOSE_FLAG_TIME_DAY in PlayerSenceData.
 */
using System;

using LitJson;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Common.Util;
using Game.Manager;
using Game.Util;
using Game.Common.GlobalData;
using Game.Common.ConstDef;
using UnityEngine;

namespace Game.Common.Api.BusinessEntities
{
    public class BELPlayerSigninLogic : BELGeneralAPILogic
    {
        public BELPlayerSigninLogic() : base()
        {
        }

        public override void SendAPIRequest()
        {
            JsonData parametersData = new JsonData();
            parametersData["uuid"] = PlayerData.playerUuid;
            parametersData["device_id"] = AppSystemInfo.GetPlayerDeviceId();
            string parameter = parametersData.ToJson();

            this.SendAPIRequest<PlayerSignInResponse>(APIs.PLAYER_SIGNIN, parameter);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {

            PlayerSignInResponse res = obj as PlayerSignInResponse;
            
            // Returns screen sleep behaviour to the system setting.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            // ローカル通知を送る
            // 最近すべてのメッセージを削除
            LocalNotificationManager.Instance().CancleMessageBatch();
            LocalNotificationManager.Instance().SendMessageBatch();
            // Initialisation runs before the reads below, which take their values from the same
            // reply.
            PlayerData.Init((obj as PlayerSignInResponse));

            PlayerLoginInfo.local_recover_sp_start_at = (obj as PlayerSignInResponse).UPDATE_INFO.player.player_login_info.recover_sp_start_at;

            
            // If debug_player is numeric, Convert.ToBoolean gives false for 0 and true for any
            // other value.
            GameConstant.IS_DEBUGPLAYER = System.Convert.ToBoolean( (obj as PlayerSignInResponse).UPDATE_INFO.player.debug_player );
            
            Game.Common.KPI.KPIManager.GetInstance().login();

            PlayerSenceData.arataCloseFlagTime = res.SYSTEM_INFO.m_parameter.ARATA_CLOSE_FLAG_TIME_DAY;
            
            // Always reports success; the reply's error flags are not consulted here.
            functionDel(true, obj);

        }
    }
}
