/*
 * Builds the final-check story page for the player's selected character and routes its buttons to
 * item dialogs, battle, and the ending scenario. Start plays the page music, opens the detail
 * popup once if the static isFirstEntry flag is raised, wires the buttons, and runs SetData.
 * SetData reads the current character group, fills the heart, name, face, favor and fan widgets,
 * classifies the ending with GetEndingMessage, and hands that label to SetPlayerEnding. The ending
 * button goes through a confirmation popup to OnClickHandler, whose server logic reports back to
 * BELScenarioEndingStartCompleteHandler.
 */
namespace Game.Main.StoryPage {

    using Common.Assetbundle;
    using Battle;
    using Common.Api.Model;
    using Common.Data;
    using Common.GlobalData;
    using Common.Language;
	using Common.Popup;
	using Common.Scene;
	using Common.Sound;
	using Game.Common.Factory;
	using Item;
	using Scenario;
    using UnityEngine;
    using UnityEngine.UI;
	using System.Collections;
	using Common.Api.BusinessEntities;
	using Util;
	using System.Collections.Generic;
    using Common.MasterEntities;

    public class FinalCheckPoint : MonoBehaviour {
        public Button favorUpBtn;
        public Button expUpBtn;
        public Button goToBattleBtn;
        public Button endingBtn;
        public Image favorHeart_left;
        public Text favorValueText_left;
        public Text favorValueText_leftBg;
        public Image charaFace_left;
        public Image face_left;
        public Image charaName_left;
        public Text fanNum_left;
        public GameObject titleText;
        public Text fansTextValue;
        public Text finalFavor;
        public Text finalFan;
        public Text messageTipText;
        public Button specialDetailBtn;
        public GameObject specialMission;
        public GameObject goodMission;
        public Text favorGoodValue;
        public Image endingImage;

        /// <summary>
        /// Static, so it keeps its value across page instances; Start clears it right after opening
        /// the popup, so the popup appears only on the first Start after it is raised.
        /// </summary>
        public static bool isFirstEntry = false;
        /// <summary>
        /// Filled by SetData from the locally stored character groups; its selected character
        /// drives the character widgets and the ending label.
        /// </summary>
        private Api.Model.PlayerSignIn.PlayerCharacterGroup currentPlayerCharacterGroup;

        private void Start() {            
            SoundControll.getInstance().CreateSound("mypage", AssetBundleName.Bgm.ToString());

            if (isFirstEntry) {
                GameObjectFactory.Create("Game/Main/StoryPage/Prefab/FinalDetailPopup", SceneConstant.UIContainer.transform);

				isFirstEntry = false;
            }

            favorUpBtn.onClick.AddListener(FavorUpBtnOnClickHandler);
            expUpBtn.onClick.AddListener(ExpUpBtnOnClickHandler);
            goToBattleBtn.onClick.AddListener(GoToBattleBtnOnClickHandler);
            endingBtn.onClick.AddListener(EndingBtnOnClickHandler);
            specialDetailBtn.onClick.AddListener(OpenDetailPopupClickHandler);

            // Everything in SetData runs before its single yield, so the widgets are filled during
            // this Start call itself.
            StartCoroutine(SetData());
        }

        public IEnumerator SetData() {
            currentPlayerCharacterGroup = Game.Common.Api.Model.BELLocalPlayerData.GetCurrentPlayerCharacterGroup(
                                                            PlayerDataGetter.GetPlayerCharacterGroupDictionary());
            var leftPlayer = currentPlayerCharacterGroup.SelectedPlayerCharacter();
            var characterA = GlobalData.MasterData.GetMcharacter(leftPlayer.m_character_id);
            // A favor of zero or less hides the heart instead of loading a sprite; positive values
            // are rounded up to a heart bucket by GetFavorPoint.
            if (leftPlayer.favor_point > 0) {
                float charaAFavor = GetFavorPoint(leftPlayer.favor_point);
                // A whole float prints without decimals, so favor 35 gives 40f and the sprite name
                // heart_40.
                string charaFavorImageName = "heart_" + charaAFavor.ToString();
                // Each sprite load adds its own AssetBundleSpriteSetter component to this object,
                // so several setters end up on the page.
                this.gameObject.AddComponent<AssetBundleSpriteSetter>()
                        .CreateSprite(AssetBundleName.Common.ToString(), charaFavorImageName, favorHeart_left);
            } else {
                favorHeart_left.gameObject.SetActive(false);
            }

            //character name
            string charaNameImageName = "status_" + characterA.image_resource_name;
            this.gameObject.AddComponent<AssetBundleSpriteSetter>()
                .CreateSprite(AssetBundleName.Character.ToString(), charaNameImageName, charaName_left);
            charaName_left.SetNativeSize();

            //face
            string statusImageName = "finalcheck_" + characterA.image_resource_name + "_img";
            this.gameObject.AddComponent<AssetBundleSpriteSetter>()
                    .CreateSprite(AssetBundleName.Character.ToString(), statusImageName, face_left);

            // The same percentage goes to the foreground and background text, e.g. favor 72 shows
            // as 72%.
            favorValueText_left.text = leftPlayer.favor_point+"%";
            favorValueText_leftBg.text = leftPlayer.favor_point + "%";
            // experience_point is displayed as the fan count and is also the fan number
            // GetEndingMessage compares.
            fanNum_left.text = NumberFormat.NumberThreeSprite(leftPlayer.experience_point);

            var funnum = leftPlayer.experience_point;
            string endingStr = string.Empty;
            endingStr = GetEndingMessage(leftPlayer.favor_point, funnum);

            SetPlayerEnding(endingStr, characterA);
            yield return 1;
        }

        /// <summary>
        /// Shows the special thresholds and the message, then picks the title, mission panels and
        /// ending image by the label; an empty label matches neither branch and leaves those
        /// widgets as they are in the prefab.
        /// </summary>
        void SetPlayerEnding(string endStr,MCharacter character)
        {
            var finalCondition = GlobalData.MasterData.GetFirstEndingCondition();
            finalFavor.text = finalCondition.special_favor_point.ToString();
            // Thresholds come from master data with no character argument, so they are the same
            // whichever character is selected.
            finalFan.text = NumberFormat.NumberThreeSprite(finalCondition.special_experience_point);
            messageTipText.text = string.Format(LanguageJP.STORY_FINALCHECKPOINT_MESSAGE, endStr + "END!");


            // These comparisons must match the exact labels returned by GetEndingMessage.
            if (endStr == "Special")
            {
                specialMission.SetActive(true);
                goodMission.SetActive(false);
                titleText.GetComponent<Text>().text = LanguageJP.STORY_FINALCHECKPOINT_ENDINGSTR_TITLE_SPECIAL;
                messageTipText.text = string.Format(LanguageJP.STORY_FINALCHECKPOINT_MESSAGE, endStr + "END!");

                //show ending image
                endingImage.sprite = PrefabImage.Get("Game/Main/StoryPage/Prefab/Image/special_end_image");
            }
            else if(endStr== "Good")
            {
                specialMission.SetActive(true);
                goodMission.SetActive(false);
                titleText.GetComponent<Text>().text = string.Format(LanguageJP.STORY_FINALCHECKPOINT_ENDINGSTR_TITLE, "Special");

                //show ending image
                endingImage.sprite = PrefabImage.Get("Game/Main/StoryPage/Prefab/Image/good_end_image");
            }
        }

        /// <summary>
        /// Returns Special only when both favor and fans reach the special thresholds, otherwise
        /// Good, and an empty string when master data has no ending condition. With thresholds 80
        /// and 5000, favor 80 with 5000 fans gives Special, while favor 79 with 9000 fans gives
        /// Good.
        /// </summary>
        string GetEndingMessage(int favorPoint,int fanNum)
        {
            var finalCondition= GlobalData.MasterData.GetFirstEndingCondition();
            if (finalCondition != null)
            {
                if (favorPoint >= finalCondition.special_favor_point && fanNum >= finalCondition.special_experience_point)
                {
                    return "Special";
                }                
                return "Good";
            }

            return string.Empty;
        }


        /// <summary>
        /// Rounds favor up to a heart bucket: values up to 20, 40, 60 and 80 map to those numbers,
        /// 81 to 99 map to 95, and anything above 99 maps to 100. For example 21 gives 40 and 99
        /// gives 95.
        /// </summary>
        private float GetFavorPoint(int point) {
            if (point <= 20) {
                return 20f;
            }

            if (point <= 40) {
                return 40f;
            }

            if (point <= 60) {
                return 60f;
            }

            if (point <= 80) {
                return 80f;
            }

            if (point <= 99) {
                return 95f;
            }
            return 100f;
        }

        /// <summary>
        /// Opens the use dialog for the first owned item of type 105 with a positive count,
        /// returning after that match. Without one, the lack dialog opens only if master data
        /// defines an item of that type; otherwise the click does nothing.
        /// </summary>
        private void FavorUpBtnOnClickHandler() {
            var playerItems = BELLocalPlayerData.GetBELPlayerItemFromMItem();
            foreach (var item in playerItems)
            {
                if (item.item_type == 105 && item.num >0)
                {
                    var dlg = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/FavorUpItemDlg", SceneConstant.UIContainer.transform);
                    FavorUpItemDlg script = dlg.GetComponent<FavorUpItemDlg>();
                    script.SetData(item);
                    return;
                }
            }

            var mitemFav = GlobalData.MasterData.GetMItemByType(105);
            if (mitemFav!=null)
            {
                var dlgExp = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/ExpUpLackDlg", SceneConstant.UIContainer.transform);
            }
        }

        /// <summary>
        /// Same pattern for item type 106, using the shared item-use dialog whose ItemUseCommonDlg
        /// sits on a child of the created object.
        /// </summary>
        private void ExpUpBtnOnClickHandler() {            
            var playerItems = BELLocalPlayerData.GetBELPlayerItemFromMItem();
            foreach (var item in playerItems)
            {
                if (item.item_type == 106 && item.num >0)
                {
                    var dlg = GameObjectFactory.Create("Game/Main/Item/Prefab/EXPUseDlg", SceneConstant.UIContainer.transform);
                    ItemUseCommonDlg itemDlg = dlg.GetComponentInChildren<ItemUseCommonDlg>();
                    itemDlg.SetData(item);
                    return;
                }
            }
            var mitemExp = GlobalData.MasterData.GetMItemByType(106);
            if (mitemExp!=null)
            {
                var dlgExp = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/ExpUpLackDlg", SceneConstant.UIContainer.transform);
                ExpUpLackDlg script = dlgExp.GetComponent<ExpUpLackDlg>();
            }
        }

        private void GoToBattleBtnOnClickHandler() {
            StackViewFactory.Create("Game/Main/Battle/Prefab/Battle", SceneConstant.sceneContainer.pageContainer);
        }

        /// <summary>
        /// Only the Yes button carries a callback, running OnClickHandler to start the ending; the
        /// No button gets no handler here.
        /// </summary>
        private void EndingBtnOnClickHandler() {
            string title = LanguageJP.CONFIRM;
            string desc = LanguageJP.END_CONFIRM_DLG;
            List<ConfirmButton> buttonList = new List<ConfirmButton>();
            buttonList.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.VIEW, OnClickHandler));
            buttonList.Add(new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.NO_BTN));
            PopupDlgController.Popup(title, desc, buttonList);
        }

        /// <summary>
        /// Reopens the same popup that Start shows on first entry.
        /// </summary>
        private void OpenDetailPopupClickHandler()
        {
            GameObjectFactory.Create("Game/Main/StoryPage/Prefab/FinalDetailPopup", SceneConstant.UIContainer.transform);
        }

        /// <summary>
        /// The logic component is added to the shared coroutine object rather than this page, so
        /// destroying this page does not remove it; the completion callback is assigned before
        /// launch is set.
        /// </summary>
        private void OnClickHandler() {
            BELScenarioEndingStartLogic scenarioEndingStartLogic = SceneConstant.coroutine.AddComponent<BELScenarioEndingStartLogic>();
            scenarioEndingStartLogic.functionDel = BELScenarioEndingStartCompleteHandler;
            scenarioEndingStartLogic.launch = true;            
        }

        /// <summary>
        /// On success plays the ending scenario from the file data held in ScenarioData, refreshes
        /// the header tickets with the free count, the default free count and the paid count, then
        /// destroys this page. On failure the ticket check page opens and this page stays.
        /// </summary>
        private void BELScenarioEndingStartCompleteHandler(bool succeed, object obj) {
            if(succeed) {
                ScenarioController.GetInstance().PlaySingle(ScenarioData.UtageFileType, ScenarioData.UtageFilePath, ScenarioData.UtageFileName, ScenarioEntrance.None);

                SceneConstant.sceneContainer.header.SetTicketNum(
                                                        PlayerDataGetter.GetPlayer().player_login_info.free_ticket_num,
                                                        PlayerDataGetter.GetSystemInfo().m_parameter.DEFAULT_TICKET_NUM,
                                                        PlayerDataGetter.GetPlayer().player_login_info.ticket_num);
                Destroy(this.gameObject);
            } else {
                StackViewFactory.Create("Game/Main/StoryPage/Prefab/TicketCheck", SceneConstant.sceneContainer.pageContainer);
            }
        }
                        
        void OnDestory() {
            favorUpBtn.onClick.RemoveListener(FavorUpBtnOnClickHandler);
            endingBtn.onClick.RemoveListener(EndingBtnOnClickHandler);
            specialDetailBtn.onClick.RemoveListener(OpenDetailPopupClickHandler);
        }

        /// <summary>
        /// Runs on every enable, not only the first, so the header reappears whenever this page
        /// becomes active again; nothing happens when there is no header.
        /// </summary>
        private void OnEnable() {
            if (SceneConstant.sceneContainer.header != null) {
                SceneConstant.sceneContainer.header.Show();
            }
        }     
    }
}
