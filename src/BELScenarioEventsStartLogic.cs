/*
 * Starts an event scenario by sending the current event id and the checkpoint material id to
 * SCENARIO_EVENTS_START. It stores the returned event character progress and hands the response to
 * ScenarioDataMediator.GetEventData. It reports the negated is_error flag if functionDel is set.
 */
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Events.Avatar;
using Game.Scenario;
using LitJson;

/// <summary>
/// イベントのスタートする際のAPIロジック
/// </summary>
public class BELScenarioEventsStartLogic : Game.Common.Api.BusinessEntities.BELGeneralAPILogic
{

	/// <summary>
	/// Sent as-is, and stays 0 unless the caller assigns it before SendAPIRequest.
	/// </summary>
	public int m_event_check_point_material_id = 0;
	public BELScenarioEventsStartLogic ()
	{
	}

	public override void SendAPIRequest ()
	{
		JsonData jsn = new JsonData ();
		
		jsn ["m_event_id"] = EventInstance.GetInstance ().currentEventId;
		
		jsn ["m_event_check_point_material_id"] = m_event_check_point_material_id;
		
		string param = jsn.ToJson ();

		SendAPIRequest<BELResponse> (Game.Common.Api.APIs.SCENARIO_EVENTS_START, param);
	}
	

	public override void UpdateLocalDataAndCallDelegateFunction (object obj)
	{
		BELResponse belResponse = obj as BELResponse;

		if (belResponse.UPDATE_INFO != null) {
			PlayerDataSetter.SetCurrentEventCharacterProgress (belResponse.UPDATE_INFO.current_event_character_progress);
		}
		
		ScenarioDataMediator.GetEventData (belResponse);

		if (functionDel != null) {
			functionDel (!belResponse.API_INFO.is_error, obj);
		}
	}

}
