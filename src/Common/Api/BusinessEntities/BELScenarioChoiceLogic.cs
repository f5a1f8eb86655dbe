/*
 * Sends the chosen scenario choice detail id to SCENARIO_CHOICE. The handler then updates the
 * player, group, character and progress stores and passes the response to
 * ScenarioDataMediator.GetData. It calls functionDel with true regardless of is_error.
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

	public class BELScenarioChoiceLogic : BELGeneralAPILogic
	{
		/// <summary>
		/// Must be set by the caller before SendAPIRequest, otherwise the default 0 is sent
		/// unchanged.
		/// </summary>
		public int mScenarioChoiceDetailID = 0;
		
		public override void SendAPIRequest ()
		{
			JsonData jsn = new JsonData ();
			
			jsn ["m_scenario_choice_detail_id"] = mScenarioChoiceDetailID;
			
			string param = jsn.ToJson ();
			
			SendAPIRequest<BELResponse> (APIs.SCENARIO_CHOICE, param);
			
		}
		
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELResponse belResponse = obj as BELResponse;

			if (belResponse.UPDATE_INFO != null) {
				PlayerDataSetter.SetPlayer (belResponse.UPDATE_INFO.player);
				PlayerDataSetter.SetPlayerCharacterGroupDictionary (belResponse.UPDATE_INFO.player_character_group_list);
				PlayerDataSetter.SetPlayerCharacterDictionary (belResponse.UPDATE_INFO.player_character_list);
				PlayerDataSetter.SetCurrentPlayerCharacterGroupProgress (belResponse.UPDATE_INFO.current_player_character_group_progress);

			}

			ScenarioDataMediator.GetData (belResponse);
			
			// functionDel must be non-null here.
			functionDel (true, obj);

		}
	}
}
