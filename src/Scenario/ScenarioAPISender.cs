/*
 * Sends the scenario server requests (story end, choice, ending end, event end) and routes each
 * reply to the next screen or step. Each request adds a request component to the shared
 * SceneConstant.coroutine object, sets its callback and parameters, and sets launch last. Every
 * handler stores the reply in belResponse and acts only on success; on failure nothing else
 * happens. The instance is created lazily on the first GetInstance call and kept in a static
 * field.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Tutorial;

namespace Game.Scenario
{
    public class ScenarioAPISender
    {
        public BELResponse belResponse;

        private static ScenarioAPISender SCENARIOAPISENDER;

        /// <summary>
        /// Snapshot of the current character group, taken just before the story end request is
        /// sent, so it reflects the state before that call.
        /// </summary>
        public Game.Api.Model.PlayerSignIn.PlayerCharacterGroup beforePlayerCharacterGroup;

        public static ScenarioAPISender GetInstance()
        {
            if (SCENARIOAPISENDER == null)
            {
                SCENARIOAPISENDER = new ScenarioAPISender();
            }

            return SCENARIOAPISENDER;
        }

        public void SendScenarioEndAPI()
        {
            beforePlayerCharacterGroup = BELLocalPlayerData.GetCurrentPlayerCharacterGroup(PlayerDataGetter.GetPlayerCharacterGroupDictionary());

            BELScenarioEndLogic blLogic = SceneConstant.coroutine.AddComponent<BELScenarioEndLogic>();
            blLogic.functionDel = new BELGeneralAPILogic.FunctionDel(BELScenarioEndCompleteHandler);
            blLogic.launch = true;
        }

        private void BELScenarioEndCompleteHandler(bool success, object obj)
        {
            belResponse = obj as BELResponse;
            // Besides success, this requires TicketCheck.isReadScenario. The chapter bonus flag is
            // set for both the last-chapter branch and the next-step branch.
            if (success && Main.StoryPage.TicketCheck.isReadScenario)
            {
                ScenarioController.GetInstance().isShowChapterBonus = true;
                if (belResponse.API_INFO.is_last_chapter)
                {
                    GameObjectFactory.Create("Game/Main/StoryPage/Prefab/ScenarioContinuePage", SceneConstant.UIContainer.transform);
                    // If the tutorial is at its Scenario step, finishing the last chapter moves it
                    // to the AvatarEdit step with page J001 and mypage step M001.
                    if (TutorialController.getInstance().IsTutorialCurrentStep(TutorialStep.Scenario.ToString()))
                    {
                        TutorialController.getInstance().currentStep = TutorialStep.AvatarEdit.ToString();
                        TutorialController.getInstance().currentPageNum = "J001";
                        TutorialController.currentPageStr = "J001";
                        TutorialController.getInstance().currentMypageStep = "M001";
                    }
                }
                else
                {
                    ScenarioController.GetInstance().CheckNextStep();
                }
                // Refreshes the header ticket counts from player login info and the system default
                // ticket number, after either branch.
                SceneConstant.sceneContainer.header.SetTicketNum(PlayerDataGetter.GetPlayer().player_login_info.free_ticket_num, PlayerDataGetter.GetSystemInfo().m_parameter.DEFAULT_TICKET_NUM, PlayerDataGetter.GetPlayer().player_login_info.ticket_num);
            }
        }

        public void SendScenarioChoiceAPI(ScenarioChoice scenarioChoice)
        {
            BELScenarioChoiceLogic blLogic = SceneConstant.coroutine.AddComponent<BELScenarioChoiceLogic>();
            blLogic.functionDel = new BELGeneralAPILogic.FunctionDel(BELScenarioChoiceCompleteHandler);
            // Only the choice's m_scenario_choice_detail_id is sent.
            blLogic.mScenarioChoiceDetailID = scenarioChoice.m_scenario_choice_detail_id;
            blLogic.launch = true;
        }

        private void BELScenarioChoiceCompleteHandler(bool success, object obj)
        {
            belResponse = obj as BELResponse;
            if (success)
            {
                // ContinuePlay is reached only after a successful reply; a failed reply does not
                // continue playback.
                ScenarioController.GetInstance().ContinuePlay(null);
            }
        }

        public void SendScenarioEndingEndAPI()
        {
            BELScenarioEndingEndLogic blLogic = SceneConstant.coroutine.AddComponent<BELScenarioEndingEndLogic>();
            blLogic.functionDel = new BELGeneralAPILogic.FunctionDel(BELScenarioEndingEndCompleteHandler);
            blLogic.launch = true;
        }

        private void BELScenarioEndingEndCompleteHandler(bool success, object obj)
        {
            belResponse = obj as BELResponse;
            if (success)
            {
                var c = PlayerDataGetter.GetCurrentPlayerCharacterGroupProgress();
                // Chooses by the current progress m_ending_id. A value equal to
                // Constants.FINISHED_M_ENDING_ID shows the end page; any other value stacks the
                // TicketCheck page into the page container.
                if (c.m_ending_id == Constants.FINISHED_M_ENDING_ID)
                {
                    GameObjectFactory.Create("Game/Main/StoryPage/Prefab/ScenarioEndPage", SceneConstant.UIContainer.transform);
                }
                else
                {
                    StackViewFactory.Create("Game/Main/StoryPage/Prefab/TicketCheck", SceneConstant.sceneContainer.pageContainer, false);
                }
            }
        }

        private void CloseEndPage()
        {
            ScenarioController.GetInstance().GotoMyPage();
        }

        public void SendScenarioEventsEndAPI()
        {
            BELScenarioEventsEndLogic blLogic = SceneConstant.coroutine.AddComponent<BELScenarioEventsEndLogic>();
            blLogic.functionDel = new BELGeneralAPILogic.FunctionDel(BELScenarioEventsEndCompleteHandler);
            blLogic.launch = true;
        }

        private void BELScenarioEventsEndCompleteHandler(bool success, object obj)
        {
            belResponse = obj as BELResponse;
            if (success)
            {
                // Same header refresh as the story end path, done after the event next step is
                // checked.
                ScenarioController.GetInstance().CheckEventNextStep();
                SceneConstant.sceneContainer.header.SetTicketNum(PlayerDataGetter.GetPlayer().player_login_info.free_ticket_num, PlayerDataGetter.GetSystemInfo().m_parameter.DEFAULT_TICKET_NUM, PlayerDataGetter.GetPlayer().player_login_info.ticket_num);
            }
        }
    }
}
