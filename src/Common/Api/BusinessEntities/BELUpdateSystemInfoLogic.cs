/*
 * Fetches system info from UPDATE_SYSTEM_INFO and copies only current_time into the object
 * returned by PlayerDataGetter.GetSystemInfo, leaving its other fields as they were. functionDel,
 * if set, always receives true.
 */
using UnityEngine;
using LitJson;
using Game.Common.Data;
using Game.Common.ConstDef;
using Game.Common.GlobalData;
using Game.Common.Api.Model;

namespace Game.Common.Api.BusinessEntities
{
	/// <summary>
	/// BELUpdateSystemInfoLogic.APIでシステムの時間を取得
	/// </summary>

	public class BELUpdateSystemInfoLogic : BELGeneralAPILogic
	{
		public BELUpdateSystemInfoLogic ()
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

			// A response without SYSTEM_INFO skips the update but still reports true below.
			if (obj != null && belResponse.SYSTEM_INFO != null) {
				PlayerDataGetter.GetSystemInfo ().current_time = belResponse.SYSTEM_INFO.current_time;

			}


			if (functionDel != null) {
				functionDel (true, obj);
			}
		}
		
	}
}
