/*
 * Reports the end of an event scenario to SCENARIO_EVENTS_END, sending the current event id from
 * the EventInstance singleton and the current scenario id. The handler stores album, event
 * progress and present data. It passes the response to ScenarioDataMediator.GetEventData even
 * without UPDATE_INFO and always reports true to functionDel.
 */
using Game.Common.Api.Model;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Events.Avatar;
using Game.Scenario;
using LitJson;
using UnityEngine;

/// <summary>
/// BELScenarioEventsEndLogic. AVATAR APIのまとめ
/// </summary>
public class BELScenarioEventsEndLogic : Game.Common.Api.BusinessEntities.BELGeneralAPILogic
{
	public BELScenarioEventsEndLogic ()
	{
	}

	public override void SendAPIRequest ()
	{
		JsonData jsn = new JsonData ();
		
		jsn ["m_event_id"] = EventInstance.GetInstance ().currentEventId;
		jsn ["m_scenario_id"] = ScenarioData.CurrentScenarioID;
		
		string param = jsn.ToJson ();

		SendAPIRequest<BELResponse> (Game.Common.Api.APIs.SCENARIO_EVENTS_END, param);

	}
	
	public override void UpdateLocalDataAndCallDelegateFunction (object obj)
	{
		BELResponse belResponse = obj as BELResponse;

		if (belResponse.UPDATE_INFO != null) {
			
			PlayerDataSetter.SetPlayerAlbumCGInfoDictionary (belResponse.UPDATE_INFO.player_album_cg_info_list);
			
			PlayerDataSetter.SetCurrentEventCharacterProgress (belResponse.UPDATE_INFO.current_event_character_progress);
			
			PlayerDataSetter.SetPlayerAlbumScenarioInfoDictionary (belResponse.UPDATE_INFO.player_album_scenario_info_list);
			
			
			PlayerDataSetter.SetPresentBoxDictionary (belResponse.UPDATE_INFO.present_box_list);
			
			
			// A count of 0 leaves the stored count unchanged, so zero can never be written through
			// this call: with 3 stored and 0 in the response, the stored value stays 3.
			if (belResponse.UPDATE_INFO.present_box_count != 0) {
				PlayerDataSetter.SetPresentBoxCount (belResponse.UPDATE_INFO.present_box_count);
			}
			
			
			// A null list keeps the existing event characters.
			if (belResponse.UPDATE_INFO.event_character_list != null) {
				PlayerDataSetter.SetEventCharacterDictionary (belResponse.UPDATE_INFO.event_character_list);
			}
			
		}

		ScenarioDataMediator.GetEventData (belResponse);
		

		functionDel (true, obj);

	}
}
