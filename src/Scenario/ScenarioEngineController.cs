/*
 * On Awake, adds NormalScenario or SingleScenario to this object according to the controller's
 * scenarioType, then hands it the inspector-assigned engine and starter.
 */
using UnityEngine;
using Utage;

namespace Game.Scenario
{
	public class ScenarioEngineController : MonoBehaviour
	{
		[HideInInspector] public Scenario scenario;

		public CanvasGroup canvasGroup;

		public AdvEngine advEngine;

		public AdvEngineStarter advEngineStarter;

		private void Awake()
		{
			if (ScenarioController.GetInstance().scenarioType == ScenarioType.Normal)
			{
				scenario = gameObject.AddComponent<NormalScenario>();
			}
			else
			{
				scenario = gameObject.AddComponent<SingleScenario>();
			}

			scenario.advEngine = advEngine;
			scenario.advEngineStarter = advEngineStarter;
		}
	}
}
