/*
 * Requests SCENARIO_ENDING_START with a placeholder body and stores the returned player, character
 * secret info and ending list. It replaces group progress only when the response includes one, so
 * a missing progress keeps the previous local value. ScenarioDataMediator.GetData then receives
 * the response whether or not UPDATE_INFO was present, and functionDel gets the negated is_error
 * flag.
 */
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Scenario;
using LitJson;

/// <summary>
/// SCENARIO_ENDING_START_APIで必要なデータ
/// </summary>
public class BELScenarioEndingStartLogic : Game.Common.Api.BusinessEntities.BELGeneralAPILogic
{

	public BELScenarioEndingStartLogic ()
	{
	}

	public override void SendAPIRequest ()
	{
		JsonData jsn = new JsonData ();
				
		jsn [string.Empty] = string.Empty;
		
		string param = jsn.ToJson ();

		SendAPIRequest<BELResponse> (Game.Common.Api.APIs.SCENARIO_ENDING_START, param);




	}
	
	
	public override void UpdateLocalDataAndCallDelegateFunction (object obj)
	{
		BELResponse belResponse = obj as BELResponse;

		if (belResponse.UPDATE_INFO != null) {
			PlayerDataSetter.SetPlayer (belResponse.UPDATE_INFO.player);
			PlayerDataSetter.SetMCharacterSecretInfoDictionary (belResponse.UPDATE_INFO.m_character_secret_info_list);

			PlayerDataSetter.SetPlayerEndingDictionary (belResponse.UPDATE_INFO.player_ending_list);
			if (belResponse.UPDATE_INFO.current_player_character_group_progress != null) {
				PlayerDataSetter.SetCurrentPlayerCharacterGroupProgress (
		                             belResponse.UPDATE_INFO.current_player_character_group_progress);
			}

		}

		ScenarioDataMediator.GetData (belResponse);
	
		// functionDel must be set, because there is no null check here.
		functionDel (!belResponse.API_INFO.is_error, obj);
	
	}
 
	

}
