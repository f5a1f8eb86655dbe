/*
 * Posts an event checkpoint to SCENARIO_EVENTS_CHECKPOINT with three ids: the event from the
 * EventInstance singleton, the checkpoint from ScenarioData.ScenarioEventsCheckPoint and the
 * material from the public field. The handler stores event progress and album data and hands the
 * response to ScenarioDataMediator.GetEventData even without UPDATE_INFO. It always reports true.
 */
using Game.Common.Api.Model;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Events.Avatar;
using Game.Scenario;
using LitJson;
using UnityEngine;

namespace Game.Common.Api.BusinessEntities
{
	/// <summary>
	/// BELScenarioEventsCheckpontLogic.
	/// Check point BEL ロジック.
	/// </summary>
	public class BELScenarioEventsCheckpointLogic : BELGeneralAPILogic
	{
		public int m_event_check_point_material_id = 0;
		
		public override void SendAPIRequest ()
		{
			JsonData jsn = new JsonData ();
			
			jsn ["m_event_id"] = EventInstance.GetInstance ().currentEventId;
			// ScenarioEventsCheckPoint must be non-null when this runs.
			jsn ["m_event_check_point_id"] = ScenarioData.ScenarioEventsCheckPoint.m_event_check_point_id;
			jsn ["m_event_check_point_material_id"] = m_event_check_point_material_id;
			
			string param = jsn.ToJson ();

			SendAPIRequest<BELResponse> (APIs.SCENARIO_EVENTS_CHECKPOINT, param);
			
		}
		
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELResponse belResponse = obj as BELResponse;

			if (belResponse.UPDATE_INFO != null) {
			
				PlayerDataSetter.SetCurrentEventCharacterProgress (belResponse.UPDATE_INFO.current_event_character_progress);
				
				PlayerDataSetter.SetPlayerAlbumCGInfoDictionary (belResponse.UPDATE_INFO.player_album_cg_info_list);
				PlayerDataSetter.SetPlayerAlbumScenarioInfoDictionary (belResponse.UPDATE_INFO.player_album_scenario_info_list);
			}
			
			ScenarioDataMediator.GetEventData (belResponse);
			

			// There is no null check, so functionDel must be assigned.
			functionDel (true, obj);
			
		}
		
	}
	
}
