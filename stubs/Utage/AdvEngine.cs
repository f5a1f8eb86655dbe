// Stand-in for the Utage visual-novel engine's AdvEngine and AdvEngineStarter. The engine boots for a
// couple of frames, then plays the scenario label it is started with (see AdvScenarioPlayer).
using UnityEngine;

namespace Utage
{
    public class AdvEngine : MonoBehaviour
    {
        private const int BootFrames = 2;

        private readonly AdvConfig config = new AdvConfig();
        private readonly AdvParamManager param = new AdvParamManager();
        private readonly AdvUiManager uiManager = new AdvUiManager();
        private readonly AdvPage page = new AdvPage();
        private readonly AdvBacklogManager backlogManager = new AdvBacklogManager();
        private readonly AdvGraphicManager graphicManager = new AdvGraphicManager();
        private readonly AdvSaveManager saveManager = new AdvSaveManager();
        private readonly AdvScenarioPlayer scenarioPlayer = new AdvScenarioPlayer();
        private int bootFrames = BootFrames;

        public AdvConfig Config { get { return config; } }

        public AdvParamManager Param { get { return param; } }

        public AdvUiManager UiManager { get { return uiManager; } }

        public AdvPage Page { get { return page; } }

        public AdvBacklogManager BacklogManager { get { return backlogManager; } }

        public AdvGraphicManager GraphicManager { get { return graphicManager; } }

        public AdvSaveManager SaveManager { get { return saveManager; } }

        public AdvScenarioPlayer ScenarioPlayer { get { return scenarioPlayer; } }

        public bool IsWaitBootLoading
        {
            get { return bootFrames > 0; }
        }

        public bool IsLoading
        {
            get { return IsWaitBootLoading || scenarioPlayer.IsLoading; }
        }

        public bool IsEndScenario
        {
            get { return scenarioPlayer.IsEndScenario; }
        }

        public void StartGame(string scenarioLabel)
        {
            graphicManager.Show();
            if (scenarioPlayer.Label != null)
            {
                AssetFileManager.GetInstance().Unuse(scenarioPlayer.Label);
            }
            AssetFileManager.GetInstance().Use(scenarioLabel);
            scenarioPlayer.Play(scenarioLabel);
        }

        public void QuickSave()
        {
            saveManager.WriteQuickSave(new AdvSaveData(scenarioPlayer.Label, param.Save()));
        }

        public bool QuickLoad()
        {
            AdvSaveData data = saveManager.QuickSaveData;
            if (data == null)
            {
                return false;
            }
            param.Load(data.Params);
            StartGame(data.Label);
            return true;
        }

        public void Clear()
        {
            if (scenarioPlayer.Label != null)
            {
                AssetFileManager.GetInstance().Unuse(scenarioPlayer.Label);
            }
            scenarioPlayer.Clear();
            page.Clear();
            foreach (AdvGraphicGroup group in graphicManager.allGruop)
            {
                group.FadeOutAll(0f);
            }
            uiManager.Status = AdvUiManager.UiStatus.Default;
        }

        private void Update()
        {
            if (bootFrames > 0)
            {
                bootFrames--;
                return;
            }
            scenarioPlayer.Update();
        }
    }

    public class AdvEngineStarter : MonoBehaviour
    {
    }
}
