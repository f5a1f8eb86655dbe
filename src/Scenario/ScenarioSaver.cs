/*
 * Lazily created singleton that marks the scenario unfinished, saves the backlog text, then asks
 * the scenario to save, and runs the optional callback once the scenario reports the save
 * complete.
 */
using VoidDelegate = Game.Common.Delegate.DelegateConstant.VoidDelegate;

namespace Game.Scenario
{
	public class ScenarioSaver
	{
		private static ScenarioSaver SCENARIOSAVER;
		private VoidDelegate voidDelegate;

		public static ScenarioSaver GetInstance()
		{
			if (SCENARIOSAVER == null)
			{
				SCENARIOSAVER = new ScenarioSaver();
			}

			return SCENARIOSAVER;
		}

		private Scenario scenario;

		/// <summary>
		/// The callback field is overwritten on every call, so only the most recent caller's
		/// callback runs.
		/// </summary>
		public void Save(Scenario s, VoidDelegate v = null)
		{
			scenario = s;
			voidDelegate = v;

			ScenarioLoaderChecker.GetInstance().SetScenarioStatus(false);
			ScenarioBacklog.SaveText(ScenarioBacklog.Text);
			scenario.SendScenarioSaveComplete = ScenarioSaveCompleteHandler;
			scenario.Save();
		}

		private void ScenarioSaveCompleteHandler()
		{
			if (voidDelegate != null)
			{
				voidDelegate();
			}
		}
	}
}
