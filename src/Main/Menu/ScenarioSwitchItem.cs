/*
 * Shows one character group card in the switch grid and handles its reset and change actions.
 * SetData fills the image, the favour and fan values, and the scenario line from the group's first
 * character and its save or ending; Start then labels the buttons that ScenarioSwitch left active.
 * Reset and change each open a confirm dialog, and confirming attaches a request component. On
 * success the card calls RefreshGroupList and pushes MyPage, Menu and ScenarioSwitch onto the view
 * stack.
 */
using System;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.View;
using Game.Scenario;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Language;

namespace Game.Main.Menu
{
	public class ScenarioSwitchItem : MonoBehaviour
    {
        public Image selectImage;
        public Image characterGroupImage;

        public Text currentScenarioText;
        public Text feelValueLeftText;
        public Text feelValueLeft;
        public Text fanValueLeftText;
        public Text fanValueLeft;

        public Button changeBtn;
        public Button resetBtn;

        /// <summary>
        /// Set in SetData; the reset and change requests use its id.
        /// </summary>
        private PlayerCharacterGroup playerCharacterGroup;

        /// <summary>
        /// Never assigned in this class, so it stays 0 and every value shown comes from the first
        /// character in the list.
        /// </summary>
        private int leftCharacterIndex;

        public delegate void RefreshDelegate();
        public RefreshDelegate RefreshGroupList;

        /// <summary>
        /// Start runs after SetData and after ScenarioSwitch has set button visibility, so
        /// SetStaticText labels only the buttons that will be shown.
        /// </summary>
        void Start()
        {
            SetStaticText();
            resetBtn.onClick.AddListener(ResetBtnClickHandle);
            changeBtn.onClick.AddListener(ChangeBtnOnClickHandler);
        }

        public void SetData(PlayerCharacterGroup characterGroup, PlayerSave playerSaveTemp)
        {
            playerCharacterGroup = characterGroup;
			characterGroupImage.sprite = Util.PrefabImage.Get(string.Format("Game/Main/Item/Prefab/Image/menu_item_UsingConfirmDlg_{0}", 
                GetSelectImageNamePart(playerCharacterGroup.player_character_list)));

            // Favour is shown as a percentage; for example, favor_point 75 gives "75%".
            feelValueLeft.text = characterGroup.player_character_list[leftCharacterIndex].favor_point.ToString() + "%";
            fanValueLeft.text = characterGroup.player_character_list[leftCharacterIndex].experience_point.ToString();

            string name = Common.GlobalData.MasterData.GetMcharacter(characterGroup.player_character_list[leftCharacterIndex].m_character_id).name;

            // A recorded ending for this group takes priority, and the line then shows the
            // character name and the ending title. The text stays unchanged if the ending id is
            // missing from the master data.
            PlayerEnding endingInfo = Common.Api.Model.BELLocalPlayerData.GetCharacterGroupEnding(characterGroup.id);
            if (endingInfo != null && characterGroup.id == endingInfo.player_character_group_id)
            {
                MEnding mEnding = Common.GlobalData.MasterData.GetMEndingById(endingInfo.m_ending_id);
                if (mEnding != null)
                    currentScenarioText.text = string.Format(LanguageJP.MENU_SCENARIOSWITHC_CURRENTSCENARIOTEXT_ENDING, name, mEnding.title);
            }
            else
            {
                if (playerSaveTemp != null)
                {
                    // The chapter is read from the second and third digits of the chapter group
                    // id: 1052 gives "05", which is shown as 5. Ids shorter than three digits show
                    // chapter 1.
                    if (playerSaveTemp.m_chapter_group_id.ToString().Length >= 3)
                    {
                        currentScenarioText.text = string.Format(LanguageJP.MENU_SCENARIOSWITHC_CURRENTSCENARIOTEXT, name,
                            Convert.ToInt32(playerSaveTemp.m_chapter_group_id.ToString().Substring(1, 2)));
                    }
                    else
                    {
						currentScenarioText.text = string.Format(LanguageJP.MENU_SCENARIOSWITHC_CURRENTSCENARIOTEXT, 
                            name, 1);
                    }
                }
            }
        }

        /// <summary>
        /// The value labels are always set; button labels are set only on buttons that are active.
        /// </summary>
        private void SetStaticText()
        {
			feelValueLeftText.text = LanguageJP.MENU_SCENARIOSWITCH_ITEM_FEELVALUETEXT;
			fanValueLeftText.text = LanguageJP.MENU_SCENARIOSWITCH_ITEM_FANVALUETEXT;
			if (resetBtn.IsActive())
			{
				resetBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_SCENARIOSWITCH_ITEM_RESETBTNTEXT;
			}
			if (changeBtn.IsActive())
			{
				changeBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_SCENARIOSWITCH_ITEM_CHANGEBTNTEXT;
			}
        }

		/// <summary>
		/// Gets the name of the select image name part.
		/// </summary>
		/// <returns>The select image name part.</returns>
		/// <param name="playerCharacterList">Player character list.</param>
        public string GetSelectImageNamePart(List<PlayerCharacter> playerCharacterList)
        {
            string name = string.Empty;
            // Only the first character's id picks the image; an empty list raises
            // ArgumentOutOfRangeException here.
            name = GetNameByNum(playerCharacterList[0].m_character_id);
            return name;
        }

        /// <summary>
        /// Maps character ids 1, 2, 4 and 8 to A, B, C and D. Any other id gives an empty suffix,
        /// so the image path ends with the underscore.
        /// </summary>
        private string GetNameByNum(int num)
        {
            string name = string.Empty;
            switch (num)
            {
                case 1:
                    name = "A";
                    break;
                case 2:
                    name = "B";
                    break;
                case 4:
                    name = "C";
                    break;
                case 8:
                    name = "D";
                    break;
                default:
                    name = string.Empty;
                    break;
            }
            return name;
        }

        /// <summary>
        /// Opens the reset confirm dialog; the reset request starts only from that dialog's confirm
        /// button.
        /// </summary>
        private void ResetBtnClickHandle()
        {
            Debuger.Log("resetbtn...");
            GameObject scenarioResetConfirm = GameObjectFactory.Create("Game/Main/Menu/Prefab/ResetScenarioConfirm",
                SceneConstant.UIContainer.transform);
            ResetScenarioConfirm resetScenarioConfirmScript = scenarioResetConfirm.GetComponent<ResetScenarioConfirm>();
            resetScenarioConfirmScript.ResetConfirmBtnClick = ResetConfirmClick;
        }

        /// <summary>
        /// Requests a reset of this card's group; the result arrives in ScenarioResetFinished.
        /// </summary>
        public void ResetConfirmClick()
        {
            BELScenarioResetLogic belScenarioResetLogic = gameObject.AddComponent<BELScenarioResetLogic>();
            belScenarioResetLogic.player_character_group_id = playerCharacterGroup.id;
            belScenarioResetLogic.functionDel = ScenarioResetFinished;
            belScenarioResetLogic.launch = true;          
        }

        /// <summary>
        /// On success, clears the scenario backlog text, rebuilds the grid, then pushes the three
        /// views so ScenarioSwitch ends up on top. Failure leaves everything as it is.
        /// </summary>
        public void ScenarioResetFinished(bool success, System.Object obj)
        {
             if (success)
            {
                ScenarioBacklog.ClearText();
                if (RefreshGroupList != null)
                {
                    RefreshGroupList();
                }
                ViewStackController.GetInstance().Push("Game/Main/MyPage/Prefab/MyPage");
                ViewStackController.GetInstance().Push("Game/Main/Menu/Prefab/Menu");
                ViewStackController.GetInstance().Push("Game/Main/Menu/Prefab/ScenarioSwitch");
            }
        }

        /// <summary>
        /// The confirm dialog receives the scenario line currently shown on this card.
        /// </summary>
        public void ChangeBtnOnClickHandler()
        {
            GameObject changeScenarioConfirm = GameObjectFactory.Create("Game/Main/Menu/Prefab/ChangeScenarioConfirm",
                SceneConstant.UIContainer.transform);
            ChangeScenarioConfirm changeScenarioConfirmScript = changeScenarioConfirm.GetComponent<ChangeScenarioConfirm>();
            changeScenarioConfirmScript.SetData(currentScenarioText.text);
            changeScenarioConfirmScript.ChangeConfirmBtnClick = ChangeBtnConfirm;
        }

        /// <summary>
        /// Requests a switch of the current group to this one. GroupSwitchFinished handles the
        /// result the same way as a reset, except that it does not clear the backlog.
        /// </summary>
        public void ChangeBtnConfirm()
        {
            BELCharacterGroupSwitchLogic belCharacterGroupSwitchLogic = gameObject.AddComponent<BELCharacterGroupSwitchLogic>();
            belCharacterGroupSwitchLogic.player_character_group_id = playerCharacterGroup.id;
            belCharacterGroupSwitchLogic.functionDel = GroupSwitchFinished;
            belCharacterGroupSwitchLogic.launch = true;
        }

        public void GroupSwitchFinished(bool success, System.Object obj)
        {
            if (success)
            {
                if (RefreshGroupList != null)
                {
                    RefreshGroupList();
                }
                ViewStackController.GetInstance().Push("Game/Main/MyPage/Prefab/MyPage");
                ViewStackController.GetInstance().Push("Game/Main/Menu/Prefab/Menu");
                ViewStackController.GetInstance().Push("Game/Main/Menu/Prefab/ScenarioSwitch");
            }
        }

        void Update()
        {

        }

        void OnDestroy()
        {
            resetBtn.onClick.RemoveListener(ResetBtnClickHandle);
            changeBtn.onClick.RemoveListener(ChangeBtnOnClickHandler);
        }


    }
}
