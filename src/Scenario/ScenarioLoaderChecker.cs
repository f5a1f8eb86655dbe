/*
 * Lazily created singleton with checks on whether saved scenario progress exists, plus a
 * PlayerPrefs flag recording whether the last scenario finished.
 */
using System;
using Game.Common.Data;
using UnityEngine;

namespace Game.Scenario
{
	public class ScenarioLoaderChecker
	{
		private static ScenarioLoaderChecker SCENARIOLOADERCHECKER;

		public static ScenarioLoaderChecker GetInstance()
		{
			if (SCENARIOLOADERCHECKER == null)
			{
				SCENARIOLOADERCHECKER = new ScenarioLoaderChecker();
			}

			return SCENARIOLOADERCHECKER;
		}

		/// <summary>
		/// True only when main progress exists and its chapter_status is 1; CheckEventIfLoad
		/// applies the same test to event progress.
		/// </summary>
		public bool CheckIfLoad()
		{
			if (PlayerDataGetter.GetCurrentPlayerCharacterGroupProgress() != null
			    && PlayerDataGetter.GetCurrentPlayerCharacterGroupProgress().chapter_status == 1)
			{
				return true;
			}

			return false;
		}

		public bool CheckEventIfLoad()
		{
			if (PlayerDataGetter.GetCurrentEventCharacterProgress() != null
			    && PlayerDataGetter.GetCurrentEventCharacterProgress().chapter_status == 1)
			{
				return true;
			}

			return false;
		}

		private const string isScenarioFinished = "IsScenarioFinished";

		public void SetScenarioStatus(bool isFinished)
		{
			// Stored as 1 for finished and 0 otherwise; ScenarioSaver writes 0 and
			// ClearCurrentScenarioData writes 1.
			PlayerPrefs.SetInt(isScenarioFinished, Convert.ToInt32(isFinished));
		}
	}
}
