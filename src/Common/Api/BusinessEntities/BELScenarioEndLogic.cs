/*
 * Closes the current scenario through SCENARIO_END using ScenarioData.CurrentScenarioID. The
 * handler refreshes the player, group, character, album, ending, progress, present, completion
 * sheet and save stores and copies favor_up_point into PlayerSenceData. It always hands the
 * response to ScenarioDataMediator.GetData and reports true to functionDel.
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
	/// BEL scenario end logic.
	/// </summary>
	public class BELScenarioEndLogic : BELGeneralAPILogic
	{
		public BELScenarioEndLogic ()
		{
		}

		public override void SendAPIRequest ()
		{
			JsonData jsn = new JsonData ();
			
			jsn ["m_scenario_id"] = ScenarioData.CurrentScenarioID;
			
			string param = jsn.ToJson ();

			SendAPIRequest<BELResponse> (APIs.SCENARIO_END, param);

		}
		
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELResponse belResponse = obj as BELResponse;

			if (belResponse.UPDATE_INFO != null) {
				PlayerDataSetter.SetPlayer (belResponse.UPDATE_INFO.player);
				PlayerDataSetter.SetPlayerCharacterGroupDictionary (belResponse.UPDATE_INFO.player_character_group_list);
				PlayerDataSetter.SetPlayerCharacterDictionary (belResponse.UPDATE_INFO.player_character_list);
				PlayerDataSetter.SetPlayerAlbumCGInfoDictionary (belResponse.UPDATE_INFO.player_album_cg_info_list);
				PlayerDataSetter.SetPlayerEndingDictionary (belResponse.UPDATE_INFO.player_ending_list);
				PlayerDataSetter.SetCurrentPlayerCharacterGroupProgress (belResponse.UPDATE_INFO.current_player_character_group_progress);
				PlayerDataSetter.SetPlayerAlbumScenarioInfoDictionary (belResponse.UPDATE_INFO.player_album_scenario_info_list);
				PlayerDataSetter.SetPresentBoxDictionary (belResponse.UPDATE_INFO.present_box_list);
				PlayerDataSetter.SetPlayerEndingCompleteSheetInfoDictionary (belResponse.UPDATE_INFO.player_ending_complete_sheet_info_list);
				// Assigned only when UPDATE_INFO exists.
				PlayerSenceData.favorUpPoint = belResponse.API_INFO.favor_up_point;

				// A response count of 5 is stored, but a count of 0 is ignored and the previous
				// count is kept.
				if (belResponse.UPDATE_INFO.present_box_count != 0) {
					PlayerDataSetter.SetPresentBoxCount (belResponse.UPDATE_INFO.present_box_count);
				}

				PlayerDataSetter.SetPlayerSaveDictionary (belResponse.UPDATE_INFO.player_save_list);

			}

			ScenarioDataMediator.GetData (belResponse);
			
			// Called without a null check, so functionDel must be set. The flag is true even for
			// error responses.
			functionDel (true, obj);
			
		}
	}
}
