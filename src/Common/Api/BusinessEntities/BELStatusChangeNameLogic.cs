/*
 * Changes the player's name by sending firstName and lastName to STATUS_CHANGENAME. When
 * UPDATE_INFO exists, the returned player replaces the stored one. functionDel receives the
 * negated is_error flag.
 */
using Game.Common.Api.Model;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Scenario;
using LitJson;
using UnityEngine;

namespace Game.Common.Api.BusinessEntities
{
	/// <summary>
	/// ステータス画面：名前変更するAPI
	/// </summary>
	public class BELStatusChangeNameLogic : BELGeneralAPILogic
	{

		//first name
		public string firstName = null;
		//last name
		public string lastName = null;
		
		
		public BELStatusChangeNameLogic ()
		{
		}

		public override void SendAPIRequest ()
		{

			JsonData jsn = new JsonData ();
			
			jsn ["first_name"] = firstName;
			
			jsn ["last_name"] = lastName;

			string param = jsn.ToJson ();

			SendAPIRequest<BELResponse> (APIs.STATUS_CHANGENAME, param);
		
		}



		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELResponse belResponse = (obj as BELResponse);
			if (belResponse.UPDATE_INFO != null) {
				PlayerDataSetter.SetPlayer (belResponse.UPDATE_INFO.player);
			}

			// Invoked without a null check, so functionDel must be assigned before the response is
			// handled.
			functionDel (!belResponse.API_INFO.is_error, obj);
		}
	}
}
