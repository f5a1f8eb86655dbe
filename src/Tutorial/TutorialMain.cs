using Game.Common.Delegate;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tutorial
{
    /// <summary>
    /// the tutorial's page over the screen: shows the picture of a page; tapped, it closes and the tutorial
    /// goes on (the first tutorial's next page, or the tip is marked as shown)
    /// </summary>
    public class TutorialMain : MonoBehaviour
    {
        private const string IMAGE_PATH = "Game/Tutorial/Prefab/Image/tutorial_";

        public Image pageImage;

        public Button nextButton;

        private DelegateConstant.VoidDelegate closeHandler;

        private bool battleTipShown;

        private void Awake()
        {
            nextButton.onClick.AddListener(NextButtonOnClickHandler);
        }

        private void OnDestroy()
        {
            nextButton.onClick.RemoveListener(NextButtonOnClickHandler);
        }

        #region the first tutorial

        /// <summary>
        /// MyPage leads to the step's page: the story, the dress-up or the battle
        /// </summary>
        public void MypageStep()
        {
            TutorialController controller = TutorialController.getInstance();
            if (controller.currentStep == TutorialStep.Scenario.ToString())
            {
                controller.ShowMyPageTutorial().ShowMyPageOfScenario();
            }
            else if (controller.currentStep == TutorialStep.AvatarEdit.ToString())
            {
                Show(controller.currentPageNum, AvatarStepEnd);
            }
            else
            {
                controller.ShowMyPageTutorial().ShowMyPageOfBattle();
            }
        }

        /// <summary>
        /// the story pages: S001 (use a ticket), S002 (no free ticket: use a ticket item), S011 (ticket recovered),
        /// S012 (start the story), S003 (choose)
        /// </summary>
        public void ScenarioStepNext()
        {
            TutorialController controller = TutorialController.getInstance();
            if (TutorialController.currentPageStr == "S002")
            {
                controller.scenarioIsAddTicket = true;
            }
            Show(TutorialController.currentPageStr, ScenarioPageEnd);
        }

        public void ScenarioPageNext()
        {
            ScenarioStepNext();
        }

        /// <summary>
        /// back from the dress-up page: MyPage leads to the battle
        /// </summary>
        public void AvatarPageNext()
        {
            TutorialController.getInstance().ShowMyPageTutorial().ShowMyPageOfBattle();
        }

        /// <summary>
        /// the battle page shows the page's tip; the battle's result goes on to the next battle (L000, L012),
        /// after the last one the first tutorial has ended
        /// </summary>
        public void BattleStepNext()
        {
            TutorialController controller = TutorialController.getInstance();
            if (!battleTipShown)
            {
                battleTipShown = true;
                Show(TutorialController.currentPageStr, null);
                return;
            }
            battleTipShown = false;
            if (TutorialController.currentPageStr == "L000")
            {
                controller.SetPage("L012");
            }
            else
            {
                controller.EndTutorial(TutorialController.MAIN);
            }
        }

        private void ScenarioPageEnd()
        {
            TutorialController controller = TutorialController.getInstance();
            switch (TutorialController.currentPageStr)
            {
                case "S001":
                    controller.SetPage("S002");
                    break;
                case "S011":
                    controller.SetPage("S012");
                    break;
                case "S012":
                    controller.SetPage("S003");
                    break;
                case "S003":
                    controller.SetPage(string.Empty);
                    break;
            }
        }

        private void AvatarStepEnd()
        {
            TutorialController controller = TutorialController.getInstance();
            controller.currentStep = TutorialStep.Battle.ToString();
            controller.SetPage("L000");
        }

        #endregion

        #region tips shown once

        public void ProlougeStep()
        {
            Show("prologue", null);
        }

        public void ShowGachaTutorialNext()
        {
            ShowTip("gacha", TutorialController.GACHA);
        }

        public void ShowStatusTutorialNext()
        {
            ShowTip("status", TutorialController.STATUS);
        }

        public void ShowSecretTutorialNext()
        {
            ShowTip("secret", TutorialController.SECRET_TIP);
        }

        public void ShowAvatarCheckPointTutorial()
        {
            ShowTip("avatar_checkpoint", TutorialController.AVATAR_CHECK_POINT);
        }

        public void ShowScenarioFirstAddTutorial()
        {
            ShowTip("scenario_first_add", TutorialController.SCENARIO_FIRST_ADD);
        }

        public void ShowScenarioSkipTutorialNext()
        {
            ShowTip("scenario_skip", TutorialController.SCENARIO_SKIP);
        }

        public void FavorSelectTutorialNext()
        {
            ShowTip("favor_select", TutorialController.FAVOR_SELECT);
        }

        private void ShowTip(string page, int tutorial)
        {
            Show(page, () => TutorialController.getInstance().EndTutorial(tutorial));
        }

        #endregion

        private void Show(string page, DelegateConstant.VoidDelegate closeHandler)
        {
            this.closeHandler = closeHandler;
            pageImage.sprite = PrefabImage.Get(IMAGE_PATH + page);
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }

        private void NextButtonOnClickHandler()
        {
            gameObject.SetActive(false);
            DelegateConstant.VoidDelegate handler = closeHandler;
            closeHandler = null;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
