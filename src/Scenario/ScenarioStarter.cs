/*
 * Starts the current chapter by adding a server request component to the shared coroutine object.
 * It adds the event request when EventInstance reports an event and the normal request otherwise.
 * Each request calls back its own handler, which does nothing on failure. On success the handler
 * reads ScenarioData: a non-empty UtageFileName is played, otherwise the controller is asked for
 * the next step.
 */
using Game.Common.Api.BusinessEntities;
using Game.Common.Scene;
using Game.Events.Avatar;

namespace Game.Scenario
{
    /// <summary>
    /// starts the current chapter: asks the server for it (SCENARIO_START, or SCENARIO_EVENTS_START in an event)
    /// and plays its scenario, or goes on to the step the server answered (checkpoint, result...)
    /// </summary>
    public class ScenarioStarter
    {
        public void Start()
        {
            if (EventInstance.GetInstance().isEvent)
            {
                BELScenarioEventsStartLogic logic = SceneConstant.coroutine.AddComponent<BELScenarioEventsStartLogic>();
                logic.functionDel = EventsStartCompleteHandler;
                logic.launch = true;
            }
            else
            {
                BELScenarioStartLogic logic = SceneConstant.coroutine.AddComponent<BELScenarioStartLogic>();
                logic.functionDel = StartCompleteHandler;
                logic.launch = true;
            }
        }

        /// <summary>
        /// On failure it returns with no further action, so no scenario plays and no next step is
        /// checked.
        /// </summary>
        private void StartCompleteHandler(bool succeed, object obj)
        {
            if (!succeed)
            {
                return;
            }
            if (!string.IsNullOrEmpty(ScenarioData.UtageFileName))
            {
                ScenarioController.GetInstance().PlayMainScenario(ScenarioData.UtageFileName);
            }
            else
            {
                ScenarioController.GetInstance().CheckNextStep();
            }
        }

        private void EventsStartCompleteHandler(bool succeed, object obj)
        {
            if (!succeed)
            {
                return;
            }
            if (!string.IsNullOrEmpty(ScenarioData.UtageFileName))
            {
                // Event scenarios play through PlaySingle, not PlayMainScenario, with entrance
                // None, so the page to return to is left to the caller.
                ScenarioController.GetInstance().PlaySingle(ScenarioData.UtageFileType, ScenarioData.UtageFilePath, ScenarioData.UtageFileName, ScenarioEntrance.None, null, true);
            }
            else
            {
                ScenarioController.GetInstance().CheckEventNextStep();
            }
        }
    }
}
