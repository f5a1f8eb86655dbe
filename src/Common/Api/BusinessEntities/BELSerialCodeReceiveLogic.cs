/*
 * Submits serialCode to SERIAL_CODE_RECEIVE. Present box data is refreshed only when
 * API_INFO.receive_status is 1, and functionDel, if set, receives the negated is_error flag.
 */
using UnityEngine;
using LitJson;
using Game.Common.Api.Model;
using Game.Common.Data;

namespace Game.Common.Api.BusinessEntities{
	public class BELSerialCodeReceiveLogic : BELGeneralAPILogic {

		
		public string serialCode = null;

		public override void SendAPIRequest ()
		{
			JsonData jsn = new JsonData ();
			
			jsn ["serial_code"] = serialCode;

			string param = jsn.ToJson ();
			
			SendAPIRequest<BELResponse> (APIs.SERIAL_CODE_RECEIVE, param);
		}
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELResponse belResponse = obj as BELResponse;
			
			// Any other status, including 0, leaves the present box stores untouched. UPDATE_INFO
			// must be present whenever the status is 1.
			if (belResponse.API_INFO.receive_status == 1) {
				PlayerDataSetter.SetPresentBoxDictionary (belResponse.UPDATE_INFO.present_box_list);
				PlayerDataSetter.SetPresentBoxCount (belResponse.UPDATE_INFO.present_box_count);
			}
			
			if (functionDel != null) {
				functionDel (!belResponse.API_INFO.is_error, obj);
			}
		}
	}
}
