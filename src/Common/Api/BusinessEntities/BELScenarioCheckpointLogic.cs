/*
 * Posts a tutorial scenario checkpoint to SCENARIO_CHECKPOINT, taking the checkpoint id from the
 * locally stored group progress and the key material id from the public field. The response
 * replaces group, character, progress and album data and copies favor_up_point into
 * PlayerSenceData. It then passes the response to ScenarioDataMediator.GetData and reports true to
 * functionDel.
 */
using Game.Common.Api.Model;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Scenario;
using LitJson;


namespace Game.Common.Api.BusinessEntities
{

	/// <summary>
	/// CheckPoint API通信
	/// シナリオチュートリアル中の通信用
	/// </summary>
	public class BELScenarioCheckpointLogic : BELGeneralAPILogic
	{
		public int checkPointKeyMaterialId = 0;
		
		public override void SendAPIRequest ()
		{
			JsonData jsn = new JsonData ();
			
			// A progress object must already be stored when this runs. The response later
			// overwrites it through SetCurrentPlayerCharacterGroupProgress.
			jsn ["m_check_point_id"] = PlayerDataGetter.GetCurrentPlayerCharacterGroupProgress ().m_check_point_id;
			jsn ["m_check_point_key_material_id"] = checkPointKeyMaterialId;
			
			string param = jsn.ToJson ();

			SendAPIRequest<BELResponse> (APIs.SCENARIO_CHECKPOINT, param);
			

		}
		
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELResponse belResponse = obj as BELResponse;

			if (belResponse.UPDATE_INFO != null) {
				PlayerDataSetter.SetPlayerCharacterGroupDictionary (belResponse.UPDATE_INFO.player_character_group_list);
				PlayerDataSetter.SetPlayerCharacterDictionary (belResponse.UPDATE_INFO.player_character_list);
				PlayerDataSetter.SetCurrentPlayerCharacterGroupProgress (belResponse.UPDATE_INFO.current_player_character_group_progress);


				PlayerDataSetter.SetPlayerAlbumCGInfoDictionary (belResponse.UPDATE_INFO.player_album_cg_info_list);
				PlayerDataSetter.SetPlayerAlbumScenarioInfoDictionary (belResponse.UPDATE_INFO.player_album_scenario_info_list);
				// Assigned only when UPDATE_INFO exists, even though the value comes from
				// API_INFO.
				PlayerSenceData.favorUpPoint = belResponse.API_INFO.favor_up_point;

			}

			ScenarioDataMediator.GetData (belResponse);
			
			functionDel (true, obj);
	
		}

	}
	
}
