/*
 * Sends tutorialValue and endingClear to UPDATE_TUTORIAL as integers. It then refreshes the
 * present box list from the response and reports the negated is_error flag to functionDel if one
 * is set.
 */
using UnityEngine;
using Game.Common.Api.Model;
using LitJson;
using Game.Common.Data;

namespace Game.Common.Api.BusinessEntities
{
	/// <summary>
	/// BELUpdateTutorialLogic. 
	/// チュートリアルのAPIを送るスクリプト
	/// </summary>
	public class BELUpdateTutorialLogic : BELGeneralAPILogic {

		public	int	tutorialValue;
		public	int	endingClear;
	
		
		public override void SendAPIRequest ()
		{
			JsonData jsn = new JsonData ();

			jsn ["tutorial_status"]	=	tutorialValue;
			jsn ["ending_clear"]	=	endingClear;
			
			string param = jsn.ToJson ();
			SendAPIRequest<BELResponse> (APIs.UPDATE_TUTORIAL, param);
		}
		
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELResponse belResponse = obj as BELResponse;
			// Runs without a UPDATE_INFO check, so every response handled here must carry it.
			PlayerDataSetter.SetPresentBoxDictionary (belResponse.UPDATE_INFO.present_box_list);
			// A count of 0 keeps the stored count.
			if (belResponse.UPDATE_INFO.present_box_count != 0) {
				PlayerDataSetter.SetPresentBoxCount (belResponse.UPDATE_INFO.present_box_count);
			}

			if (functionDel != null) {
				
				functionDel (!belResponse.API_INFO.is_error, obj);
			}
		}
	}
}
