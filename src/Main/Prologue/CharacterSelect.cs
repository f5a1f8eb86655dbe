/*
 * Shows the characters of the player's current character group, lets the player pick one, and
 * registers that pick with the server. Init creates one CharacterItem per matching master
 * character and greys out the character with id 6 until arataCloseFlagTime passes. It enables the
 * item buttons one second later. A tap opens a detail popup; its Yes button stores the item in
 * PlayerSenceData.registerSelectedCharacter and launches BELScenarioCharacterSelect. On success,
 * the scenario advances and the header's ticket counts are refreshed.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common;
using Game.Common.Api.BusinessEntities;
using Game.Common.Assetbundle;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Main.MyPage;
using Game.Manager;
using Game.Scenario;
using Game.StartSplash;
using Game.Tutorial;
using Game.Util;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Prologue
    {
    public class CharacterSelect : MonoBehaviour
        {
        public delegate void OkBtnHandlerDelegate(List<CharacterItem> selectedCharactList, GameObject game);

        public GameObject backBtn;
        public GameObject container;
        public OkBtnHandlerDelegate OkBtnHandler;

        private CharacterItem selectedItem;
        private CharacterItem tempItem;
        private CharacterItem selectedCharacter;
        private CharacterItem lastedItem;
        private List<CharacterItem> characterList = new List<CharacterItem>();

        void Start()
            {
            Init();
            }

        /// <summary>
        /// Start calls this with isHistory true, so the tutorial for newly added scenarios appears
        /// only under three conditions. A caller must pass false, scenarioIsFirstAdd must be set,
        /// and the current group progress must have reached Constants.FINISHED_M_ENDING_ID.
        /// </summary>
        public void Init(bool isHistory = true)
        {
			if (!isHistory && TutorialController.getInstance().scenarioIsFirstAdd)
			{
				var player = Game.Common.Data.PlayerDataGetter.GetCurrentPlayerCharacterGroupProgress();
				if (player != null && player.m_ending_id == Constants.FINISHED_M_ENDING_ID)
				{
					TutorialController.getInstance().ShowTutorialMain().ShowScenarioFirstAddTutorial();
				}
			}
            
            SoundControll.getInstance().CreateSound("mypage", AssetBundleName.Bgm.ToString());
            List<MCharacter> list = new List<MCharacter>();
            backBtn.SetActive(true);

            var dic = MasterData.characterHb;
            foreach (DictionaryEntry item in dic)
            {
                var mCharacter = item.Value as MCharacter;
               
                // Filters by the player's current character group. GetCurrentPlayerCharacterGroup
                // is called again for every master entry.
                if (mCharacter.m_character_group_id
                    != PlayerDataGetter.GetCurrentPlayerCharacterGroup().m_character_group_id)
                {
                    continue;
                }

                var itemObj = GameObjectFactory.Create("Game/Prologue/prefab/CharacterItem", container.transform);
                itemObj.name += mCharacter.id;

                var characterItem = itemObj.GetComponent<CharacterItem>();
                // The thumbnail name has to be in place before SetData, which loads the sprite by
                // it.
                characterItem.characterSelectImageName = "characterselect_tmb_" + mCharacter.image_resource_name;

                if (list.Contains(mCharacter))
                {
                    characterItem.SetData(mCharacter, true);
                }
                else
                {
                    characterItem.SetData(mCharacter, false);
                }

                var upToReleaseDate = DateTimeUtil.TimestampToDateTime(PlayerSenceData.arataCloseFlagTime);
                // With the ja-JP culture, "(ddd)" becomes a short Japanese weekday in brackets,
                // placed after the month and day.
                CultureInfo culture = new CultureInfo("ja-JP");

                var dateStr = upToReleaseDate.ToString("M月d日");
                var weekday = upToReleaseDate.ToString("(ddd)", culture);
                // The lock check here compares against DateTimeUtil.GetServerTimeStamp. A locked
                // id 6 tile gets the release text at font size 32 and its thumbnail tinted to half
                // brightness.
                if (PlayerSenceData.arataCloseFlagTime > DateTimeUtil.GetServerTimeStamp() && mCharacter.id == 6)
                {
                    characterItem.upToReleaseText.text = dateStr + weekday + "\nリリース予定!";
                    characterItem.upToReleaseText.fontSize = 32;
                    characterItem.characterSelectImage.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    characterItem.upToReleaseText.gameObject.SetActive(true);
                }


                characterItem.CharacterSelectedClick = CharacterSelectedClickHandler;
                characterList.Add(characterItem);
                }
        
            EnableCharacterItem();
            }

        private void EnableCharacterItem()
        {
            // Invoke finds EnableItemBtn by its name, so renaming that method stops the buttons
            // from ever being switched on.
            Invoke("EnableItemBtn", 1f);
        }

        private void EnableItemBtn()
        {
            foreach (var item in characterList)
            {
                // The lock time is checked again at enable time. Id 6 stays disabled while
                // arataCloseFlagTime is still ahead of server time; every other item is enabled.
                if (PlayerSenceData.arataCloseFlagTime <= DateTimeUtil.GetServerTimeStamp() || item.character.id != 6)
                {
                    item.GetComponent<Button>().enabled = true;
                }
            }
        }

        /// <summary>
        /// Hides the shared header each time this view becomes active, if a header exists.
        /// </summary>
        void OnEnable()
        {
            if (null != SceneConstant.sceneContainer.header)
            {
                SceneConstant.sceneContainer.header.Hide();
            }
        }

        public void CharacterSelectedClickHandler(CharacterItem characterItem)
        {
            // The tapped item waits in tempItem until the popup's Yes button calls
            // CharacterSelectedCallBack. Closing the popup without Yes leaves
            // registerSelectedCharacter unchanged.
            tempItem = characterItem;

			var title = string.Empty;
			var buttonList = new List<ConfirmButton>();
			buttonList.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, CharacterSelectedCallBack));
			var obj = PopupDlgController.Popup(title, "Game/StartSplash/Prefab/ChooseCharacterDetailConfirmDlg", buttonList, true);
			obj.GetComponent<ConfirmDlg>().ShowCloseButton();
			var characterTransform = obj.transform.Find("Container/Content/ChooseCharacterDetailConfirmDlg");
			if (characterTransform != null)
			{
				var ChooseCharacterDetailConfirmDlg = characterTransform.GetComponent<ChooseCharacterDetailConfirmDlg>();
				ChooseCharacterDetailConfirmDlg.SetData(characterItem, false);
			}
        }

        public void CharacterSelectedCallBack()
            {
            // The pending item is published before the request starts, so it is already set
            // whether or not the request succeeds.
            PlayerSenceData.registerSelectedCharacter = tempItem;
            OkBtnClickedCallBack();
            }

        private void OkBtnClickedCallBack()
        {
            // The request runs as a component added to the shared coroutine object. Its result
            // comes back through BELScenarioCharacterSelectdCompleteHandler.
            BELScenarioCharacterSelect belScenarioCharacterSelect = SceneConstant.coroutine.AddComponent<BELScenarioCharacterSelect>();
            belScenarioCharacterSelect.functionDel = BELScenarioCharacterSelectdCompleteHandler;
            belScenarioCharacterSelect.launch = true;
        }

        private void BELScenarioCharacterSelectdCompleteHandler(bool success, object obj)
            {
                
            // On failure nothing happens here, so the player stays on this view. On success, a
            // track event is sent and the scenario advances. The header is then updated with
            // free_ticket_num, the default ticket number and ticket_num from player data.
            if (success)
                {
                    AdjustManager.Instance().SendTrackEventCharacterSelect();
                ScenarioController.GetInstance().CheckNextStep();
                //アクションバー更新
                SceneConstant.sceneContainer.header.SetTicketNum(
                    Game.Common.Data.PlayerDataGetter.GetPlayer().player_login_info.free_ticket_num,
                    Game.Common.Data.PlayerDataGetter.GetSystemInfo().m_parameter.DEFAULT_TICKET_NUM,
                    Game.Common.Data.PlayerDataGetter.GetPlayer().player_login_info.ticket_num);
            }
            }
		
        public void Back()
            {
                // Restores registerSelectedCharacter from selectedCharacter before creating the My
                // Page view.
                PlayerSenceData.registerSelectedCharacter = selectedCharacter;
            StackViewFactory.Create("Game/Main/MyPage/Prefab/MyPage", SceneConstant.sceneContainer.pageContainer, true);
            }
        }
    }
