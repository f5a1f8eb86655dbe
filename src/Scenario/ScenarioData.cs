/*
 * Holds the current scenario state as static fields filled from API responses, and reduces it to
 * one ScenarioResultType that ScenarioController uses to choose the next step.
 * ScenarioDataMediator calls ClearData before each fill, and PrepareData or PrepareEventData then
 * classify the state in priority order.
 */
using System.Collections.Generic;
using Game.Common.Api.Model;

namespace Game.Scenario
{
	public class ScenarioData
	{
		public static string UtageFilePath;
		public static string UtageFileName;
		public static int UtageFileType;
		public static int CurrentScenarioID;
		public static int CurrentChapterGroupID;
		public static int CurrentEventStatus;
		public static List<ScenarioChoice> ScenarioChoiceList;
		public static ScenarioCheckPoint ScenarioCheckPoint;
		public static ScenarioResultType CurrentScenarioType;
		public static bool isFavorUp;
		public static bool isCharacterSelect;

		/// <summary>
		/// The first match wins: a non-zero event checkpoint id, then a pending file name, then
		/// event status 2. For example, status 2 with an empty file name and no checkpoint gives
		/// Result.
		/// </summary>
		public static void PrepareEventData() //Events
		{
			if (ScenarioEventsCheckPoint != null && ScenarioEventsCheckPoint.m_event_check_point_id != 0)
			{
				CurrentScenarioType = ScenarioResultType.Checkpoint;
			}
			else if (!string.IsNullOrEmpty(UtageFileName))
			{
				CurrentScenarioType = ScenarioResultType.Continue;
			}
			else if (CurrentEventStatus == 2)
			{
				CurrentScenarioType = ScenarioResultType.Result;
			}
			else
			{
				CurrentScenarioType = ScenarioResultType.None;
			}
		}

		/// <summary>
		/// Priority order is character select, checkpoint, choice list, file name, then favor up. A
		/// response with both a checkpoint and a file name is classified as Checkpoint.
		/// </summary>
		public static void PrepareData()
		{
			if (isCharacterSelect)
			{
				CurrentScenarioType = ScenarioResultType.Character_Select;
			}
			else if (ScenarioCheckPoint != null)
			{
				CurrentScenarioType = ScenarioResultType.Checkpoint;
			}
			else if (ScenarioChoiceList != null)
			{
				CurrentScenarioType = ScenarioResultType.Choice;
			}
			else if (!string.IsNullOrEmpty(UtageFileName))
			{
				CurrentScenarioType = ScenarioResultType.Continue;
			}
			else if (isFavorUp)
			{
				CurrentScenarioType = ScenarioResultType.Result;
			}
			else
			{
				CurrentScenarioType = ScenarioResultType.None;
			}
		}

		/// <summary>
		/// UtageFilePath, UtageFileType, isFavorUp and isCharacterSelect are left as they are. The
		/// mediator overwrites the two flags, but the path and type keep their old values when a
		/// response has no scenario info.
		/// </summary>
		public static void ClearData()
		{
			UtageFileName = string.Empty;
			CurrentScenarioID = 0;
			CurrentChapterGroupID = 0;
			ScenarioChoiceList = null;
			ScenarioCheckPoint = null;
			//Events
			ScenarioEventsCheckPoint = null;
			CurrentScenarioType = ScenarioResultType.None;
			CurrentEventStatus = 0;
			chapterBonusItemList = null;

			hasRead = false;
		}

		public static bool hasRead;

		//Events
		public static List<EventChapterBonusItem> chapterBonusItemList;
		public static ScenarioEventsCheckPoint ScenarioEventsCheckPoint;
	}
}
