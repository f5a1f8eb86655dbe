/*
 * Drives a single scenario from its per-frame Update. It waits while the engine boot-loads, then
 * starts play once without saving. While the engine loads it shows a short loading prefab; when
 * loading ends it fades the prefab out and hides the container. It reports SendScenarioComplete
 * once when the engine reaches the end.
 */
using Game.Common.Factory;
using Game.Common.Loading;
using Game.Common.Sound;

namespace Game.Scenario
{
    /// <summary>
    /// plays the labels that ScenarioController.PlaySingle was given: when a label has played to its end it
    /// reports SendScenarioComplete, and the controller plays the next label or closes and calls the completion
    /// </summary>
    public class SingleScenario : Scenario
    {
        private bool hasStarted;

        private bool hasInit;

        private void Start()
        {
            SoundControll.getInstance().DeleteAllSounds();
        }

        public override void Play(bool isSave = true)
        {
            SetName();
            hasSendEvent = false;
            // Both flags are reset, so each Play, including the next label's, fades the loading
            // UI, hides the container and reports completion again.
            hasInit = false;
            base.Play(isSave);
        }

        private void Update()
        {
            if (advEngine.IsWaitBootLoading)
            {
                return;
            }
            if (!hasStarted)
            {
                hasStarted = true;
                Play(false);
            }
            else if (advEngine.IsLoading && loadingUI == null)
            {
                // The loadingUI null check keeps later frames of the same load from creating more
                // prefabs.
                loadingUI = GameObjectFactory.Create("Game/Common/Prefab/ShortLoading", Common.Scene.SceneConstant.UIContainer.transform);
            }
            else if (!advEngine.IsLoading && !hasInit)
            {
                hasInit = true;
                if (loadingUI != null)
                {
                    loadingUI.GetComponent<ShortLoading>().FadeOut();
                    loadingUI = null;
                }
                ScenarioController.GetInstance().ShowOrHideContainer(false, true);
            }
            else if (advEngine.IsEndScenario && !hasSendEvent && SendScenarioComplete != null)
            {
                hasSendEvent = true;
                SendScenarioComplete();
            }
        }
    }
}
