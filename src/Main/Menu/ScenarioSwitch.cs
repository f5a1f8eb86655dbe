/*
 * Builds the scenario switch grid as a horizontal row of cards. Init creates one
 * ScenarioSwitchItem per character group, then one ScenarioAddItem per save without a group, then
 * one empty add slot while the total stays under the group maximum, and finally sizes the grid to
 * the card count. Every card gets RefreshGroupListGrid as its refresh delegate; that method
 * destroys the cards and runs Init again, so gameObjectList must hold every card created.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Common.Popup;
using Game.Common.Sound;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Data;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Common.View;
using Game.Common.Language;
using Game.Common.ConstDef;
using Game.Common.Scroll;
using Game.Common.MasterEntities;
using Game.Common.GlobalData;
using Game.Common.Api.Model;
using Game.Scenario;
using Game.Common.Api.BusinessEntities;
using Game.Main.Item;

namespace Game.Main.Menu
{
    public class ScenarioSwitch : GridDisplay
    {
        public GameObject grid;
        public Button backBtn;
        public Button helpBtn;

        private int maxGroupNum;

        /// <summary>
        /// Every card Init creates, in grid order; RefreshGroupListGrid destroys exactly these.
        /// </summary>
        private List<GameObject> gameObjectList = new List<GameObject>();

        /// <summary>
        /// Card width and height passed to SetHorizontalContainerWidth.
        /// </summary>
        private float width = 400;
        private float height = 460;

        private Dictionary<int, PlayerCharacterGroup> characterGroupList;

        void Start()
        {
            backBtn.onClick.AddListener(BackBtnOnClickHandler);
            helpBtn.onClick.AddListener(HelpBtnOnClickHandler);
            StartCoroutine(Init());
        }

        /// <summary>
        /// All the work happens before the single yield, so the grid is complete in the same frame
        /// StartCoroutine is called.
        /// </summary>
        IEnumerator Init()
        {
            int groupCount = 0;
            maxGroupNum = PlayerDataGetter.GetSystemInfo().m_parameter.MAX_CHARACTER_GROUP_NUM;
            Dictionary<int, PlayerSave> playerSaveList = PlayerDataGetter.GetPlayerSaveDictionary();
            characterGroupList = PlayerDataGetter.GetPlayerCharacterGroupDictionary();
            foreach (KeyValuePair<int, PlayerCharacterGroup> kvp in characterGroupList)
            {
                ++groupCount;
                // Looks for the save whose group id matches this group. If none matches,
                // playerSaveTemp ends as the last save enumerated, or as an empty PlayerSave when
                // there are no saves; the id check below tells these cases apart.
                PlayerSave playerSaveTemp = new PlayerSave();
                foreach (var item in playerSaveList)
                {
                    playerSaveTemp = item.Value;
                    if (playerSaveTemp.player_character_group_id == kvp.Value.id)
                        break;
                }
                GameObject scenarioSwitchItem = GameObjectFactory.Create("Game/Main/Menu/Prefab/ScenarioSwitchItem", 
                    grid.transform);
                scenarioSwitchItem.name = string.Format("ScenarioSwitchItem_{0}", groupCount.ToString());
                ScenarioSwitchItem scenarioSwitchItemScript = scenarioSwitchItem.GetComponent<ScenarioSwitchItem>();

                scenarioSwitchItemScript.SetData(kvp.Value, playerSaveTemp);
                // The current group shows the select mark and no change button. Its reset button
                // appears only when its save reached FINISHED_M_ENDING_ID, and is then moved to
                // the position used when a button stands alone.
                if (kvp.Value.id == PlayerDataGetter.GetPlayer().current_player_character_group_id)
                {
                    scenarioSwitchItemScript.selectImage.gameObject.SetActive(true);
                    scenarioSwitchItemScript.changeBtn.gameObject.SetActive(false);
                    if (playerSaveTemp.m_ending_id == Constants.FINISHED_M_ENDING_ID)
                    {
                        scenarioSwitchItemScript.resetBtn.gameObject.SetActive(true);
                        scenarioSwitchItemScript.resetBtn.GetComponent<RectTransform>().localPosition = new Vector3(-2f, -205.5f, 0);
                    }
                    else
                    {
                        scenarioSwitchItemScript.resetBtn.gameObject.SetActive(false);
                    }
                }
                else
                {
                    scenarioSwitchItemScript.selectImage.gameObject.SetActive(false);
                    // Other groups show the change button only when a matching save was found.
                    // With a finished ending, reset is shown as well; otherwise change is shown
                    // alone and moved to the lone-button position.
                    if (playerSaveTemp.player_character_group_id == kvp.Value.id)
                    {
                        if (playerSaveTemp.m_ending_id == Constants.FINISHED_M_ENDING_ID)
                        {
                            scenarioSwitchItemScript.resetBtn.gameObject.SetActive(true);
                            scenarioSwitchItemScript.changeBtn.gameObject.SetActive(true);
                        }
                        else
                        {
                            scenarioSwitchItemScript.resetBtn.gameObject.SetActive(false);
                            scenarioSwitchItemScript.changeBtn.gameObject.SetActive(true);
                            scenarioSwitchItemScript.changeBtn.GetComponent<RectTransform>().localPosition = new Vector3(-2f, -205.5f, 0);
                        }
                    }
                }
                scenarioSwitchItemScript.RefreshGroupList = RefreshGroupListGrid;
                gameObjectList.Add(scenarioSwitchItem);
            }
            int space = 0;
            foreach (KeyValuePair<int, PlayerSave> enty in playerSaveList)
            {
                PlayerSave playerSave = enty.Value;
                // A save with group id 0 has no character group yet, so it gets an add card in
                // group mode (SetData false); space counts these cards.
                if (playerSave.player_character_group_id == 0)
                {
                    ++groupCount;
                    space++;
                    GameObject scenarioAddItem = GameObjectFactory.Create("Game/Main/Menu/Prefab/ScenarioAddItem", 
                        grid.transform);
                    scenarioAddItem.name = string.Format("ScenarioAddItem_{0}", groupCount.ToString());
                    ScenarioAddItem scenarioAddItemScript = scenarioAddItem.GetComponent<ScenarioAddItem>();
                    scenarioAddItemScript.SetData(false, playerSave);
                    scenarioAddItemScript.RefreshGroupList = RefreshGroupListGrid;
                    gameObjectList.Add(scenarioAddItem);
                }
            }

            // Offers one extra empty slot while groups plus unassigned saves stay below the
            // maximum. Example: with a maximum of 4, 2 groups and 1 unassigned save give 3 < 4, so
            // a fourth card is added; with 3 groups and 1 save, none is added.
            if (characterGroupList.Count + space < maxGroupNum)
            {
                ++groupCount;
                GameObject scenarioAddItem = GameObjectFactory.Create("Game/Main/Menu/Prefab/ScenarioAddItem", 
                    grid.transform);
                scenarioAddItem.name = string.Format("ScenarioAddItem_{0}", groupCount.ToString());
                ScenarioAddItem scenarioAddItemScript = scenarioAddItem.GetComponent<ScenarioAddItem>();
                scenarioAddItemScript.SetData(true, null);
                scenarioAddItemScript.RefreshGroupList = RefreshGroupListGrid;
                gameObjectList.Add(scenarioAddItem);
            }

            // Sizes the horizontal grid from the card size and the final card count.
            SetHorizontalContainerWidth(grid, width, height, gameObjectList.Count, 2);
			yield return 1;
        }

        private void BackBtnOnClickHandler()
        {
            ViewController.GetInstance().Back(null, true);
        }

        private void HelpBtnOnClickHandler()
        {
            GameObject webViewDlg = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);
            WebViewDlg webViewDlgScript = webViewDlg.GetComponent<WebViewDlg>();
            webViewDlgScript.OpenUrl("about_s_switching.html", LanguageJP.WEBVIEW_TITLE_SWITCHING);
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so old and new cards exist together
        /// briefly. The list is cleared first so that Init records only the new cards.
        /// </summary>
        public void RefreshGroupListGrid()
        {
            foreach (GameObject go in gameObjectList)
            {
                Destroy(go);
            }
            gameObjectList.Clear();
            StartCoroutine(Init());
        }

        void OnEnable()
        {
            SceneConstant.sceneContainer.header.Show();
        }

        void OnDestroy()
        {
            backBtn.onClick.RemoveListener(BackBtnOnClickHandler);
            helpBtn.onClick.RemoveListener(HelpBtnOnClickHandler);
        }
    }
}
