/*
 * Calls the same UPDATE_SYSTEM_INFO endpoint as BELUpdateSystemInfoLogic but stores the results in
 * PlayerSenceData: the ARATA_CLOSE_FLAG_TIME_DAY parameter and the server's current_time.
 * functionDel, if set, always receives true.
 */
using UnityEngine;
using LitJson;
using Game.Common.Data;
using Game.Common.ConstDef;
using Game.Common.Api.Model;
using Game.Common.GlobalData;

namespace Game.Common.Api.BusinessEntities
{
	/// <summary>
	/// BELUpdateSystemInfoLogic.APIでシステムの時間を取得
	/// </summary>

	public class BELUpdateSystemInfoLogicBefore : BELGeneralAPILogic
	{
		public BELUpdateSystemInfoLogicBefore ()
		{
		}
		
		public override void SendAPIRequest ()
		{
			JsonData jsn = new JsonData ();

			jsn [string.Empty] = string.Empty;

			string param = jsn.ToJson ();

			SendAPIRequest<BELResponse> (APIs.UPDATE_SYSTEM_INFO, param);
		}

		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELResponse belResponse = obj as BELResponse;
			// SYSTEM_INFO and its m_parameter must both be present, since neither is null-checked.
			PlayerSenceData.arataCloseFlagTime = belResponse.SYSTEM_INFO.m_parameter.ARATA_CLOSE_FLAG_TIME_DAY;
			PlayerSenceData.serverCurrentTime = belResponse.SYSTEM_INFO.current_time;


			if (functionDel != null) {
				functionDel (true, obj);
			}
		}
		
	}

}
