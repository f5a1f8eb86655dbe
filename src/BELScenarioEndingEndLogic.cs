/*
 * Reports the end of an ending scenario to SCENARIO_ENDING_END, identified by
 * ScenarioData.CurrentScenarioID. The response handler copies album, secret, progress, save,
 * completion-sheet and group data into the PlayerDataSetter stores. It refreshes presents and
 * information only when the new progress carries the finished ending id. It then reports success
 * to functionDel unconditionally.
 */
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Scenario;
using LitJson;
using Game.Common.ConstDef;

/// <summary>
/// SCENARIO_ENDING_END
/// </summary>
public class BELScenarioEndingEndLogic : Game.Common.Api.BusinessEntities.BELGeneralAPILogic
{
	public BELScenarioEndingEndLogic ()
	{
	}

	public override void SendAPIRequest ()
	{
		JsonData jsn = new JsonData ();
		
		jsn ["m_scenario_id"] = ScenarioData.CurrentScenarioID;
		
		string param = jsn.ToJson ();

		SendAPIRequest<BELResponse> (Game.Common.Api.APIs.SCENARIO_ENDING_END, param);



	}
	
	
	public override void UpdateLocalDataAndCallDelegateFunction (object obj)
	{
		BELResponse belResponse = obj as BELResponse;

		if (belResponse.UPDATE_INFO != null) {

			PlayerDataSetter.SetPlayerAlbumCGInfoDictionary (belResponse.UPDATE_INFO.player_album_cg_info_list);
			PlayerDataSetter.SetMCharacterSecretInfoDictionary (belResponse.UPDATE_INFO.m_character_secret_info_list);
			PlayerDataSetter.SetCurrentPlayerCharacterGroupProgress (belResponse.UPDATE_INFO.current_player_character_group_progress);
			PlayerDataSetter.SetPlayerAlbumScenarioInfoDictionary (belResponse.UPDATE_INFO.player_album_scenario_info_list);
			PlayerDataSetter.SetPlayerSaveDictionary (belResponse.UPDATE_INFO.player_save_list);
			PlayerDataSetter.SetPlayerEndingCompleteSheetInfoDictionary (belResponse.UPDATE_INFO.player_ending_complete_sheet_info_list);
			PlayerDataSetter.SetPlayerCharacterGroupDictionary (belResponse.UPDATE_INFO.player_character_group_list);

			// Requires current_player_character_group_progress to be present whenever UPDATE_INFO
			// is, because m_ending_id is read without a null check.
			if (belResponse.UPDATE_INFO.current_player_character_group_progress.m_ending_id == Constants.FINISHED_M_ENDING_ID) {
				
				PlayerDataSetter.SetPresentBoxDictionary (belResponse.UPDATE_INFO.present_box_list);
				
				PlayerDataSetter.SetPresentBoxCount (belResponse.UPDATE_INFO.present_box_count);
				PlayerDataSetter.SetPlayerInformationDictionary (belResponse.UPDATE_INFO.information_list);
			}

		}

		// Passes true even if API_INFO.is_error is set. functionDel must be assigned, since it is
		// invoked without a null check.
		functionDel (true, obj);

	}

}
