/*
 * Copies one server response into ScenarioData's static fields and classifies it, with GetData for
 * the main story and GetEventData for events. Both clear old state first, so fields absent from
 * the response revert to ClearData's defaults. Both end with the matching Prepare call, so
 * CurrentScenarioType is valid once they return.
 */
using Game.Common.Api.Model;

namespace Game.Scenario
{
	public class ScenarioDataMediator
	{
		public static void GetData(BELResponse belResponse)
		{
			ScenarioData.ClearData();

			// Scenario info may be absent; UtageFileName then stays empty, which rules out the
			// Continue result.
			if (belResponse.API_INFO.current_scenario_info != null)
			{
				ScenarioData.UtageFilePath = belResponse.API_INFO.current_scenario_info.utage_file_path;
				ScenarioData.UtageFileName = belResponse.API_INFO.current_scenario_info.utage_file_name;
				ScenarioData.UtageFileType = belResponse.API_INFO.current_scenario_info.scenario_type;
				ScenarioData.CurrentScenarioID = belResponse.API_INFO.current_scenario_info.m_scenario_id;
				ScenarioData.CurrentChapterGroupID = belResponse.API_INFO.current_scenario_info.m_chapter_group_id;
				ScenarioData.hasRead = belResponse.API_INFO.current_scenario_info.has_read;
			}

			// Copied as is, so a null list or checkpoint from the server rules out the Choice or
			// Checkpoint result.
			ScenarioData.ScenarioChoiceList = belResponse.API_INFO.scenario_choice_list;
			ScenarioData.ScenarioCheckPoint = belResponse.API_INFO.scenario_check_point;
			ScenarioData.isFavorUp = belResponse.API_INFO.is_favor_up;
			ScenarioData.isCharacterSelect = belResponse.API_INFO.is_character_select;

			ScenarioData.PrepareData();
		}

		public static void GetEventData(BELResponse belResponse)
		{
			ScenarioData.ClearData();

			// Unlike GetData, has_read is not copied here, so hasRead stays false after ClearData.
			if (belResponse.API_INFO.current_scenario_info != null)
			{
				ScenarioData.UtageFilePath = belResponse.API_INFO.current_scenario_info.utage_file_path;
				ScenarioData.UtageFileName = belResponse.API_INFO.current_scenario_info.utage_file_name;
				ScenarioData.UtageFileType = belResponse.API_INFO.current_scenario_info.scenario_type;
				ScenarioData.CurrentScenarioID = belResponse.API_INFO.current_scenario_info.m_scenario_id;
				ScenarioData.CurrentChapterGroupID = belResponse.API_INFO.current_scenario_info.m_chapter_group_id;
			}

			// Event status comes from UPDATE_INFO rather than API_INFO, and stays 0 when the
			// progress block is missing.
			if (belResponse.UPDATE_INFO.current_event_character_progress != null)
			{
				ScenarioData.CurrentEventStatus = belResponse.UPDATE_INFO.current_event_character_progress.event_status;
			}

			ScenarioData.ScenarioEventsCheckPoint = belResponse.API_INFO.event_scenario_check_point;
			ScenarioData.chapterBonusItemList = belResponse.API_INFO.chapter_bonus_item_list;

			ScenarioData.PrepareEventData();
		}
	}
}
