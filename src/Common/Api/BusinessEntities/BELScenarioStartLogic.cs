/*
 * Starts a scenario through SCENARIO_START, sending whether a ticket should be consumed. It stores
 * the returned player and group progress, forwards the response to ScenarioDataMediator.GetData
 * and reports true to functionDel.
 */
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Scenario;
using LitJson;
using UnityEngine;

namespace Game.Common.Api.BusinessEntities
{
	public class BELScenarioStartLogic : BELGeneralAPILogic
	{
		/// <summary>
		/// Serialized as a JSON boolean, and stays true unless the caller clears it before sending.
		/// </summary>
		public bool isConsumeTicket = true;

		public BELScenarioStartLogic ()
		{
		}

		public override void SendAPIRequest ()
		{
			JsonData jsn = new JsonData ();

			jsn ["is_consume_ticket"] = isConsumeTicket;

			string param = jsn.ToJson ();

			SendAPIRequest<BELResponse> (APIs.SCENARIO_START, param);

		}

		
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELResponse belResponse = obj as BELResponse;

			if (belResponse.UPDATE_INFO != null) {
				PlayerDataSetter.SetPlayer (belResponse.UPDATE_INFO.player);
				PlayerDataSetter.SetCurrentPlayerCharacterGroupProgress (belResponse.UPDATE_INFO.current_player_character_group_progress);
			}

			ScenarioDataMediator.GetData (belResponse);

			functionDel (true, obj);
		
		}

	}
	
}
