/*
 * In-story UI overlay holding the menu, the backlog close button, the skip/auto/end toggles and
 * the choice selection panel, all forwarding to the ScenarioController singleton. Start hides the
 * overlay and wires the listeners that OnDestroy removes. Toggle visibility depends on debug mode,
 * on whether the chapter was read or the character group was reset, and on tutorial progress.
 * Choosing runs in two stages: Choose shows the selection panel and waits for its completion
 * event, then ChooseChoice builds the choice popup and starts any tutorial for that choice type. A
 * picked choice is logged and sent to the server, and DestroyAndHide tears the popup down.
 */
using Game.Common.Delegate;
using Game.Common.GlobalData;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.DownloadPlugin.Download.Manager;
using Game.Events.Avatar;
using Game.Tutorial;
using Game.Util;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utage;
using UnityEngine.Events;
using Game.Common.Data;
using System.IO;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Factory;
using Game.Common.Api.Model;

namespace Game.Scenario
{
    public class ScenarioContainer : MonoBehaviour
    {
        public ScenarioSelection scenarioSelection;

        public Button menuButton;
        public Button closeButton;

        public Toggle skipButton;
        public Toggle autoButton;
        public Toggle endButton;

        private GameObject popupSelection;

        /// <summary>
        /// Set once the choice-select tutorial has been shown; DestroyAndHide then closes the
        /// tutorial when it is on page S002.
        /// </summary>
        private bool isTutorialSelectBtn = false;

        // Use this for initialization
        private void Start()
        {
            gameObject.SetActive(false);

            menuButton.onClick.AddListener(MenuOnClickHandler);
            closeButton.onClick.AddListener(CloseOnClickHandler);
            skipButton.onValueChanged.AddListener(SkipOnClickHandler);
            autoButton.onValueChanged.AddListener(AutoOnClickHandler);
            endButton.onValueChanged.AddListener(EndOnClickHandler);
        }

        public void SetDebugButton(bool isShow = true)
        {
            // Turning the toggles off fires their onValueChanged listeners whenever the value
            // actually changes, so skip and auto are switched off in the engine too.
            skipButton.isOn = false;
            autoButton.isOn = false;
            if (GameConstant.IS_DEBUGPLAYER)
            {
                skipButton.gameObject.SetActive(isShow);
                autoButton.gameObject.SetActive(isShow);
                endButton.gameObject.SetActive(isShow);
            }
            else if (ScenarioData.hasRead || ((PlayerDataGetter.GetCurrentPlayerCharacterGroup() != null) && PlayerDataGetter.GetCurrentPlayerCharacterGroup().is_reset))
            {
                skipButton.gameObject.SetActive(isShow);

                if (!TutorialController.getInstance().scenarioSkipIsEnd)
                {
                    TutorialController.getInstance().ShowTutorialMain().gameObject.transform.SetParent(SceneConstant.UIContainer.transform);

                    TutorialController.getInstance().ShowTutorialMain().ShowScenarioSkipTutorialNext();
                }
            }
            else
            {
                skipButton.gameObject.SetActive(false);
                autoButton.gameObject.SetActive(false);
                endButton.gameObject.SetActive(false);
            }
        }

        private void OnDestroy()
        {
            menuButton.onClick.RemoveListener(MenuOnClickHandler);
            closeButton.onClick.RemoveListener(CloseOnClickHandler);
            skipButton.onValueChanged.RemoveListener(SkipOnClickHandler);
            autoButton.onValueChanged.RemoveListener(AutoOnClickHandler);
            endButton.onValueChanged.RemoveListener(EndOnClickHandler);
        }

        public void ShowOrHide(bool isShow)
        {
            // EndOnClickHandler ignores a change to off, so this reset never ends the scenario.
            skipButton.isOn = false;
            autoButton.isOn = false;
            endButton.isOn = false;
            gameObject.SetActive(isShow);
        }

        private void MenuOnClickHandler()
        {
            var mypage = EventInstance.GetInstance().isEvent ? Common.Language.LanguageJP.EVENT_MY_PAGE : Common.Language.LanguageJP.MY_PAGE;

            List<ConfirmButton> list = new List<ConfirmButton>();
            list.Add(new ConfirmButton(Game.Common.Popup.ConfirmButtonType.NoBtn, Common.Language.LanguageJP.OPTION, OptionOnClickHandler, true, true));
            list.Add(new ConfirmButton(Game.Common.Popup.ConfirmButtonType.NoBtn, Common.Language.LanguageJP.HISTORY, HistoryOnClickHandler, true, true));
            // The my page entry uses the event label during events, and its last argument follows
            // ScenarioController.isShowMenu.
            list.Add(new ConfirmButton(Game.Common.Popup.ConfirmButtonType.NoBtn, mypage, MyPageOnClickHandler, true, ScenarioController.GetInstance().isShowMenu));

            PopupMenuController.Popup(list);
        }

        private void SkipOnClickHandler(bool isSelected)
        {
            ScenarioController.GetInstance().Skip(isSelected);
        }

        private void AutoOnClickHandler(bool isSelected)
        {
            ScenarioController.GetInstance().Auto(isSelected);
        }

        private void EndOnClickHandler(bool isSelected)
        {
            // Only a switch to on ends the scenario; resets to off from code do nothing.
            if (!isSelected)
            {
                return;
            }
            ScenarioController.GetInstance().End();
        }

        private void CloseOnClickHandler()
        {
            ShowOrHideButton(true, false);
            ScenarioController.GetInstance().ShowOrHideLog(false);
        }

        private void OptionOnClickHandler()
        {
            GameObjectFactory.Create("Game/Main/StoryPage/Prefab/OptionPopup", SceneConstant.UIContainer.transform);
        }

        private void HistoryOnClickHandler()
        {
            // History and close mirror each other: history hides the menu and toggles and shows
            // the close button plus the backlog, and close does the reverse.
            ShowOrHideButton(false, true);
            ScenarioController.GetInstance().ShowOrHideLog(true);
        }

        public void ShowOrHideButton(bool isShowMenu, bool isShowClose)
        {
            menuButton.gameObject.SetActive(isShowMenu);
            // Also resets skip and auto and reapplies the visibility rules in SetDebugButton.
            SetDebugButton(isShowMenu);
            closeButton.gameObject.SetActive(isShowClose);
        }

        private void MyPageOnClickHandler()
        {
            // Teardown comes first. Extra scenarios save before leaving, and they leave to the
            // main my page only from the save completion handler.
            DestroyAndHide();
            if ((ScenarioType)ScenarioController.GetInstance().scenarioType == ScenarioType.Extra)
            {
                ScenarioController.GetInstance().SaveScenario(ScenarioSaveCompleteHandler);
            }
            else
            {
                if (EventInstance.GetInstance().isEvent)
                {
                    ScenarioController.GetInstance().Leave("Game/Events/MyPage/Prefab/EventMyPage");
                }
                else
                {
                    ScenarioController.GetInstance().Leave("Game/Main/MyPage/Prefab/MyPage");
                }
            }
        }

        private void ScenarioSaveCompleteHandler()
        {
            ScenarioController.GetInstance().Leave("Game/Main/MyPage/Prefab/MyPage");
        }

        public void DestroyAndHide()
        {
            // Only the select tutorial on page S002 is closed; other tutorial pages stay.
            if (isTutorialSelectBtn == true && TutorialController.getInstance().IsTutorialPageNum("S002"))
            {
                TutorialController.getInstance().DestroyTutorialMain();
            }

            if (popupSelection != null)
            {
                Destroy(popupSelection);
            }

            menuButton.enabled = true;
            // Restores the toggles with the default isShow of true after Choose hid them.
            SetDebugButton();
            scenarioSelection.gameObject.SetActive(false);
        }

        private void ScenarioChoiceHandler(ScenarioChoice scenarioChoice)
        {
            // Advances the tutorial when it is on page S003, before the choice is logged and sent;
            // the server reply then continues playback.
            if (TutorialController.getInstance().IsTutorialPageNum("S003"))
            {
                TutorialController.getInstance().ShowTutorialMain().ScenarioStepNext();
            }
            ScenarioController.GetInstance().AddChoiceLog(scenarioChoice.message);
            ScenarioController.GetInstance().SendScenarioChoiceAPI(scenarioChoice);
        }

        private void ChooseChoice()
        {
            // Unsubscribing first makes this a one-shot reaction to the completion event of each
            // Choose call.
            scenarioSelection.sendScenarioSelectionComplete -= ChooseChoice;

            List<ScenarioSelectionButton> list = new List<ScenarioSelectionButton>();
            foreach (ScenarioChoice scenarioChoice in ScenarioData.ScenarioChoiceList)
            {
                list.Add(new ScenarioSelectionButton(ScenarioSelectionButtonType.ScenarioWhiteSelectionButton, scenarioChoice, ScenarioChoiceHandler));
            }

            popupSelection = PopupSelectionController.Popup(list, scenarioSelection.transform);

            // Tutorial logic depends only on the master data of the first choice. With no master
            // entry, the popup stays up without any tutorial.
            var chapter = MasterData.GetScenarioChoiceByScenarioChoiceDetailId(ScenarioData.ScenarioChoiceList[0].m_scenario_choice_detail_id);
            if (chapter == null)
            {
                return;
            }
            if (chapter.choice_type == (int)ChoiceType.CHOICE_A_TYPE)
            {
                // CHOICE_A_TYPE opens the tutorial only on pages SS001 or SS003; CHOICE_HEART
                // opens the favor select tutorial until it has ended.
                if (!TutorialController.getInstance().IsTutorialPageNum("SS001") && !TutorialController.getInstance().IsTutorialPageNum("SS003"))
                {
                    return;
                }
                var go = TutorialController.getInstance().ShowTutorialMain().gameObject;
                go.transform.SetParent(SceneConstant.UIContainer.transform);
                TutorialController.getInstance().ShowTutorialMain().ScenarioStepNext();
                isTutorialSelectBtn = true;
            }
            else if (chapter.choice_type == (int)ChoiceType.CHOICE_HEART)
            {
                if (!TutorialController.getInstance().favorSelectTutorialIsEnd)
                {
                    var go = TutorialController.getInstance().ShowTutorialMain().gameObject;
                    go.transform.SetParent(SceneConstant.UIContainer.transform);

                    TutorialController.getInstance().ShowTutorialMain().FavorSelectTutorialNext();
                }
            }
        }

        public void Choose()
        {
            // Element 0 is read here and in ChooseChoice, so the choice list must not be empty
            // when Choose is called.
            ScenarioChoice scenarioChoice = ScenarioData.ScenarioChoiceList[0];
            var choice = MasterData.GetScenarioChoiceByScenarioChoiceDetailId(scenarioChoice.m_scenario_choice_detail_id);
            if (choice != null)
            {
                // The sprite path uses the enum name; for example, a heart choice gives
                // selection_logo_CHOICE_HEART. A value with no enum member yields its number
                // instead.
                scenarioSelection.logo.sprite = PrefabImage.Get("Game/Main/Scenario/Prefab/Image/selection_logo_" + (ChoiceType)choice.choice_type);
            }
            // The menu stays disabled and the toggles stay hidden until DestroyAndHide runs.
            menuButton.enabled = false;
            SetDebugButton(false);
            scenarioSelection.sendScenarioSelectionComplete += ChooseChoice;
            scenarioSelection.gameObject.SetActive(true);
        }
    }
}
