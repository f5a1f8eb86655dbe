/*
 * Answers yes/no questions about the current character group's story progress for scenario flow
 * decisions, through a lazily created shared instance. Every check first confirms the progress
 * record exists, then tests one field: checkpoint id, chapter status or scenario id.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;

namespace Game.Scenario
{
    public class PlayerProgressStateChecker
    {
        private static PlayerProgressStateChecker SCENARIOCONTROLLER;

        public static PlayerProgressStateChecker GetInstance()
        {
            if (SCENARIOCONTROLLER == null)
            {
                SCENARIOCONTROLLER = new PlayerProgressStateChecker();
            }

            return SCENARIOCONTROLLER;
        }

        #region 終了判定

        /// <summary>
        /// True when the checkpoint id is -1. Since -1 is also non-zero, such progress passes
        /// IsCheckPoint and IsScenarioStart too.
        /// </summary>
        public bool IsFinalCheck()
        {
            return IsExistPlayerCharacterGroupProgress() && PlayerDataGetter.GetCurrentPlayerCharacterGroupProgress().m_check_point_id == -1;
        }

        public bool IsEventFinalCheck()
        {
            return IsExistPlayerCharacterGroupProgress() && PlayerDataGetter.GetCurrentEventCharacterProgress().m_check_point_id == -1;
        }
        #endregion

        #region チェックポイント判定

        public bool IsCheckPoint()
        {
            return IsExistPlayerCharacterGroupProgress() && PlayerDataGetter.GetCurrentPlayerCharacterGroupProgress().m_check_point_id != 0;
        }
        #endregion

        #region チャプタースタート判定

        public bool IsScenarioPlayingNow()
        {
            return IsExistPlayerCharacterGroupProgress() && PlayerDataGetter.GetCurrentPlayerCharacterGroupProgress().chapter_status == 1;
        }

        /// <summary>
        /// True if any of these hold: chapter_status is 1, the checkpoint id is non-zero (the same
        /// test as IsCheckPoint), or the scenario id is 0. A missing progress record makes all
        /// three false.
        /// </summary>
        public bool IsScenarioStart()
        {
            return IsScenarioPlayingNow() || IsExistMCheckPointId() || IsCharacterSelect();
        }

        private bool IsExistMCheckPointId()
        {
            return IsExistPlayerCharacterGroupProgress() && PlayerDataGetter.GetCurrentPlayerCharacterGroupProgress().m_check_point_id != 0;
        }

        private bool IsCharacterSelect()
        {
            return IsExistPlayerCharacterGroupProgress() && PlayerDataGetter.GetCurrentPlayerCharacterGroupProgress().m_scenario_id == 0;
        }

        private bool IsExistPlayerCharacterGroupProgress()
        {
            return PlayerDataGetter.GetCurrentPlayerCharacterGroupProgress() != null;
        }
        #endregion
    }
}
