/*
 * Drives a regular story chapter on the Utage engine. It restores the chapter's saved backlog text
 * and chooses between resuming a save and starting fresh. Update runs a one-step-per-frame
 * sequence: show a loading overlay while the engine loads, load the backlog text once, ask
 * ScenarioLoaderChecker once whether to resume, then fade the overlay and show the container.
 * Resuming quick-loads only when the chapter's backlog file exists; otherwise it falls back to
 * Play without saving. The static IsWait flag is set by OnWait and cleared by Resume, which also
 * runs on destroy.
 */
using Game.Common.Factory;
using Game.Common.Loading;
using Game.Common.Sound;
using Game.DownloadPlugin.Download.Manager;
using Utage;

namespace Game.Scenario
{
    public class NormalScenario : Scenario
    {
        private bool hasLoadText;
        private AdvCommandSendMessage currentCommand;

        /// <summary>
        /// Marks that the overlay has been faded for the current load; cleared whenever a new
        /// overlay is created or Resume runs.
        /// </summary>
        private bool hasInit;

        // Use this for initialization
        private void Start()
        {
            GetPath();
            SoundControll.getInstance().DeleteAllSounds();
        }

        public override void Play(bool isSave = true)
        {
            GetPath();
            ScenarioBacklog.LoadText(SCENARIO_TEXT_PATH + ScenarioData.CurrentChapterGroupID + "_" + ScenarioData.UtageFileName, advEngine);
            ShowOrHideLog(false);
            base.Play(isSave);
            Resume();

            if (isSave)
            {
                ScenarioController.GetInstance().SaveScenario(null);
            }
        }

        private void GetPath()
        {
            // Builds, for example, "3/12" from the current character group's m_character_group_id
            // 3 and chapter group 12.
            ScenarioController.scenarioPath = Game.Common.Data.PlayerDataGetter.GetPlayerCharacterGroupDictionary()[Game.Common.Data.PlayerDataGetter.GetPlayer().current_player_character_group_id].m_character_group_id + "/" + ScenarioData.CurrentChapterGroupID;
        }

        private void Load()
        {
            GetPath();
            Resume();

            if (FileManager.Exists(FileManager.PathFormat(SCENARIO_TEXT_PATH + ScenarioData.CurrentChapterGroupID + "_" + ScenarioData.UtageFileName)))
            {
                advEngine.QuickLoad();
            }
            else
            {
                Play(false);
            }
        }

        // Update is called once per frame
        private void Update()
        {
            // The branches are exclusive, so each step fires on a separate frame. hasLoadText and
            // hasLoadUnread keep text loading and the resume check to one run per instance.
            if (advEngine.IsLoading && loadingUI == null)
            {
                loadingUI = GameObjectFactory.Create("Game/Common/Prefab/ShortLoading", Common.Scene.SceneConstant.UIContainer.transform);
                hasInit = false;
            }
            else if (!advEngine.IsWaitBootLoading && !hasLoadText)
            {
                hasLoadText = true;
                ScenarioBacklog.LoadText(FileManager.PathFormat(SCENARIO_TEXT_PATH + ScenarioData.CurrentChapterGroupID + "_" + ScenarioData.UtageFileName), advEngine);
            }
            else if (!advEngine.IsWaitBootLoading && !hasLoadUnread)
            {
                hasLoadUnread = true;
                CheckIfLoad();
            }
            else if (!advEngine.IsLoading && !advEngine.IsWaitBootLoading && loadingUI != null && !hasInit)
            {
                loadingUI.GetComponent<ShortLoading>().FadeOut();
                hasInit = true;
                ScenarioController.GetInstance().ShowOrHideContainer(false, true);
            }
        }

        private void CheckIfLoad()
        {
            if (ScenarioLoaderChecker.GetInstance().CheckIfLoad())
            {
                Load();
            }
            else
            {
                Play(false);
            }
        }

        private void Resume()
        {
            IsWait = false;
            hasInit = false;
        }

        private void OnWait(AdvCommandSendMessage command)
        {
            currentCommand = command;

            // Only the first call made while not waiting raises SendScenarioResult; later calls
            // just replace currentCommand until Resume clears IsWait.
            if (!IsWait)
            {
                IsWait = currentCommand.IsWait = true;
                SendScenarioResult();
            }
        }

        private void OnDestroy()
        {
            Resume();
        }
    }
}
