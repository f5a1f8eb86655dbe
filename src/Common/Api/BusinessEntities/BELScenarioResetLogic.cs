/*
 * Resets progress for one player character group through SCENARIO_RESET, sending
 * player_character_group_id. The handler replaces the player, group, character, ending, progress
 * and save stores plus the cleared group id list. It then calls functionDel, if one is set, with
 * the negated is_error flag.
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
	/// BEL scenario reset logic.
	/// </summary>
	public class BELScenarioResetLogic : BELGeneralAPILogic
	{
		/// <summary>
		/// Defaults to 0. The caller sets it before SendAPIRequest, and the value is sent
		/// unchanged.
		/// </summary>
		public int player_character_group_id = 0;
		
		public BELScenarioResetLogic ()
		{
		}
		
		public override void SendAPIRequest ()
		{

			JsonData jsn = new JsonData ();
			
			jsn ["player_character_group_id"] = player_character_group_id;
			
			string param = jsn.ToJson ();

			SendAPIRequest<BELResponse> (APIs.SCENARIO_RESET, param);

		}
		

		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELResponse belResponse = obj as BELResponse;

			if (belResponse.UPDATE_INFO != null) {
				PlayerDataSetter.SetPlayer (belResponse.UPDATE_INFO.player);
				PlayerDataSetter.SetPlayerCharacterGroupDictionary (belResponse.UPDATE_INFO.player_character_group_list);
				PlayerDataSetter.SetPlayerCharacterDictionary (belResponse.UPDATE_INFO.player_character_list);
				PlayerDataSetter.SetPlayerEndingDictionary (belResponse.UPDATE_INFO.player_ending_list);
				PlayerDataSetter.SetCurrentPlayerCharacterGroupProgress (belResponse.UPDATE_INFO.current_player_character_group_progress);
				PlayerDataSetter.SetPlayerSaveDictionary (belResponse.UPDATE_INFO.player_save_list);
				PlayerDataSetter.SetPlayerCleardMCahracterIdList (belResponse.UPDATE_INFO.player_cleared_m_character_group_id_list);
				
			}

			// If UPDATE_INFO is present, an error response still goes through the store updates
			// above; only the flag reports the error.
			if (functionDel != null) {
				functionDel (!belResponse.API_INFO.is_error, obj);
			}
		}
		

	}
	
}
