using Game.Common.Api.BusinessEntities;
using Game.Common.Factory;
using Game.Common.Scene;
using UnityEngine;

namespace Game.Tutorial
{
    /// <summary>
    /// where the player is in the tutorials. The first tutorial (story, dress-up, battle) leads a new player
    /// page by page; the other tutorials are tips shown once. Each finished tutorial (and each step of the first)
    /// sets its bit in the tutorial value, kept on the device and sent to the server (UPDATE_TUTORIAL).
    /// </summary>
    public class TutorialController
    {
        public const int MAIN = 1;
        public const int GACHA = 1 << 1;
        public const int STATUS = 1 << 2;
        public const int SECRET_TIP = 1 << 3;
        public const int SCENARIO_FIRST_ADD = 1 << 4;
        public const int SCENARIO_SKIP = 1 << 5;
        public const int FAVOR_SELECT = 1 << 6;
        public const int AVATAR_CHECK_POINT = 1 << 7;
        public const int SCENARIO_STEP = 1 << 8;
        public const int AVATAR_EDIT_STEP = 1 << 9;
        private const int ALL = (1 << 10) - 1;

        // by step of the first tutorial: the bits of the steps done before it, and its first page
        private static readonly int[] STEP_STARTS = { 0, SCENARIO_STEP, SCENARIO_STEP | AVATAR_EDIT_STEP };
        private static readonly string[] STEP_PAGES = { "S001", "J001", "L000" };

        private const string TUTORIAL_VALUE_KEY = "TUTORIAL_VALUE";
        private const string TUTORIAL_MAIN_PATH = "Game/Tutorial/Prefab/TutorialMain";
        private const string MYPAGE_TUTORIAL_PATH = "Game/Tutorial/Prefab/MyPageTutorial";

        /// <summary>
        /// the page of the first tutorial being shown
        /// </summary>
        public static string currentPageStr;

        private static TutorialController instance;

        public bool isTutorialUser;
        public string currentPageNum;
        public string currentMypageStep = "M001";

        /// <summary>
        /// the tip for a ticket item (page S002) has been shown
        /// </summary>
        public bool scenarioIsAddTicket;

        private TutorialMain tutorialMain;
        private MyPageTutorial myPageTutorial;

        public static TutorialController getInstance()
        {
            if (instance == null)
            {
                instance = new TutorialController();
                instance.isTutorialUser = !instance.IsEnd(MAIN);
                instance.SetPage(STEP_PAGES[(int)instance.Step()]);
            }
            return instance;
        }

        /// <summary>
        /// the step of the first tutorial, kept in the tutorial value: reaching a step ends the steps before it
        /// </summary>
        public string currentStep
        {
            get { return Step().ToString(); }
            set
            {
                int start = STEP_STARTS[(int)System.Enum.Parse(typeof(TutorialStep), value)];
                if ((currentTutorialValue & start) != start)
                {
                    EndTutorial(start);
                }
            }
        }

        public int currentTutorialValue
        {
            get
            {
                return PlayerPrefs.GetInt(TUTORIAL_VALUE_KEY, 0);
            }
            set
            {
                PlayerPrefs.SetInt(TUTORIAL_VALUE_KEY, value);
                PlayerPrefs.Save();
            }
        }

        public int GetAllTutorialValue()
        {
            return ALL;
        }

        public bool gachaTutorialIsEnd
        {
            get { return IsEnd(GACHA); }
        }

        public bool statusIsEnd
        {
            get { return IsEnd(STATUS); }
        }

        public bool secretTipTutorialIsEnd
        {
            get { return IsEnd(SECRET_TIP); }
        }

        public bool scenarioTutorialIsEnd
        {
            get { return IsEnd(AVATAR_CHECK_POINT); }
        }

        public bool scenarioIsFirstAdd
        {
            get { return !IsEnd(SCENARIO_FIRST_ADD); }
        }

        public bool scenarioSkipIsEnd
        {
            get { return IsEnd(SCENARIO_SKIP); }
        }

        public bool favorSelectTutorialIsEnd
        {
            get { return IsEnd(FAVOR_SELECT); }
        }

        public bool IsTutorialCurrentStep(string step)
        {
            return isTutorialUser && currentStep == step;
        }

        public bool IsTutorialPageNum(string pageNum)
        {
            return isTutorialUser && currentPageStr == pageNum;
        }

        public void SetPage(string pageNum)
        {
            currentPageNum = pageNum;
            currentPageStr = pageNum;
        }

        public TutorialMain ShowTutorialMain()
        {
            if (tutorialMain == null)
            {
                tutorialMain = GameObjectFactory.Create(TUTORIAL_MAIN_PATH, SceneConstant.sceneContainer.transform).GetComponent<TutorialMain>();
                tutorialMain.gameObject.SetActive(false);
            }
            return tutorialMain;
        }

        public void DestroyTutorialMain()
        {
            if (tutorialMain != null)
            {
                Object.Destroy(tutorialMain.gameObject);
                tutorialMain = null;
            }
        }

        public MyPageTutorial ShowMyPageTutorial()
        {
            if (myPageTutorial == null)
            {
                myPageTutorial = GameObjectFactory.Create(MYPAGE_TUTORIAL_PATH, SceneConstant.sceneContainer.transform).GetComponent<MyPageTutorial>();
            }
            return myPageTutorial;
        }

        public void DestroyMyPageTutorial()
        {
            if (myPageTutorial != null)
            {
                Object.Destroy(myPageTutorial.gameObject);
                myPageTutorial = null;
            }
        }

        /// <summary>
        /// a tutorial has ended: keep its bit and tell the server
        /// </summary>
        public void EndTutorial(int tutorial)
        {
            currentTutorialValue = currentTutorialValue | tutorial;
            if (tutorial == MAIN)
            {
                isTutorialUser = false;
                SetPage(string.Empty);
            }
            BELUpdateTutorialLogic logic = SceneConstant.coroutine.AddComponent<BELUpdateTutorialLogic>();
            logic.tutorialValue = currentTutorialValue;
            logic.launch = true;
        }

        private TutorialStep Step()
        {
            int step = STEP_STARTS.Length - 1;
            while ((currentTutorialValue & STEP_STARTS[step]) != STEP_STARTS[step])
            {
                step--;
            }
            return (TutorialStep)step;
        }

        private bool IsEnd(int tutorial)
        {
            return (currentTutorialValue & tutorial) != 0;
        }
    }
}
