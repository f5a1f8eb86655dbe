/*
 * Builds the event home screen: Start plays the page music, switches the game into event mode,
 * reads the current event, builds the event avatar and then fills in the banner, points, date
 * range, stamina gauge and scenario buttons. Any chapter bonus dialogs left in ScenarioData are
 * shown one at a time before the buttons get click listeners, so the page stays inert until that
 * queue is empty. Clicks open stacked pages, web views or popups, or launch server logic
 * components whose callbacks carry the flow on. One example is saving an avatar snapshot, which
 * checks the album limit first.
 */
using System;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Factory;
using Game.Main.Avatar;
using Game.Common.Popup;
using Game.Common.Language;
using Game.Common.Sound;
using Game.Main.MyPage;
using Game.Common.View;
using Game.Common.GlobalData;
using Game.Main.Album;
using Game.Scenario;
using Game.Common.MasterEntities;
using Game.Events.Avatar;
using Game.Common.MyAvatarImage;
using Game.Common.Delegate;
using Game.Main.StoryPage;
using Game.Events.Battle;
using Game.Events.StoryPage;
using Game.Main.Present;
using Game.Common.Module;
using Game.Common.Scene;

namespace Game.Events.MyPage
{


    public class EventMyPage : MonoBehaviour
    {
        public Image eventImage;

        public Button backBtn;

        public Button avatarButton;
        public Button cameraButton;
        public Button scenarioButton;
        public Button scenarioClearButton;

        public Button presentButton;
        public Button rankingButton;
        public Button gachaButton;
        public Button eventButton;
        public Button battleButton;

        public Text unitName;
        public Text pointNum;
        public Text totalPointNum;
        public Text eventDate;
        public GameObject container;


        public Button unitNameBtn;
        GameObject AvatarSnapShotPopup;
        GameObject AvatarSpreadPopup;

        private int width = 295;
        private int height = 100;
        private bool isItemHave;

        /// <summary>
        /// Found among the child components by ApInfo. UpdateAP reuses it, so UpdateAP only works
        /// after InitData has run.
        /// </summary>
        private Game.Main.MyPage.BattleSPPosition battleAppPosition;

        private Game.Main.MyPage.InformationTask informationTask;

        void Start()
        {
            SoundControll.getInstance().CreateSound("mypage", AssetBundleName.Bgm.ToString());

            EventInstance.GetInstance().isEvent = true;

            // InitData and the web view handlers read fields of this event, so it must be set
            // before InitData runs.
            events = EventInstance.GetInstance().GetEvent();
            // Builds the avatar under container before anything else. EventAvatarPhoto later
            // copies the first child of container, so it needs this avatar to exist.
            CreateAvatar();
            InitData();
        }

        void ApInfo()
        {
            // Starts the stamina timer, then places the gauge at the player's current stamina as
            // read from the login info.
            battleAppPosition = GetComponentInChildren<BattleSPPosition>();
            var player = PlayerDataGetter.GetPlayer();
            BattleSPTimer.GetInstance().Play();
            battleAppPosition.PositionLocation(player.player_login_info.GetSP());
        }


        private MEvents events;

        void InitData()
        {
            EventInstance.GetInstance().CreateBgSprite(transform);

            List<AvatarImageData> listImage = new List<AvatarImageData>();

            listImage.Add(new AvatarImageData(events.image_resource_name, eventImage));
            // The banner sprite comes from the NewsEvent asset bundle, using the event's image
            // resource name, through a setter component added to this object.
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprites(AssetBundleName.NewsEvent.ToString(), listImage);
            unitName.text = events.unit_name;
            pointNum.text = EventInstance.GetInstance().GetCurrentEventCharacter().point.ToString();
            // If the player has no ranking info for this event, the total shows "0" rather than
            // failing.
            totalPointNum.text = PlayerDataGetter.GetOneselfEventRankingInfo() == null ? "0" : PlayerDataGetter.GetOneselfEventRankingInfo().total_point.ToString();
            // Shows the range as two formatted dates joined by "~", for example start date "~" end
            // date.
            eventDate.text = DateTimeUtil.GetFormatDate(events.start_at) + "~" + DateTimeUtil.GetFormatDate(events.end_at);

            ApInfo();
            // ShowChapterBonus decides when button listeners get registered: right away, or only
            // after every pending bonus dialog has been closed.
            ShowChapterBonus();

            //シナリオボタン
            SetScenarioBtn();
        }

        /// <summary>
        /// Picks the event character with is_current == 1. If no entry is current, chara ends up as
        /// the last entry enumerated.
        /// </summary>
        void SetScenarioBtn()
        {
            EventCharacter chara = null;
            Dictionary<int, EventCharacter> eventCharacterDic = PlayerDataGetter.GetEventCharacterDictionary();

            foreach (KeyValuePair<int, EventCharacter> item in eventCharacterDic)
            {
                chara = item.Value;
                if (chara.is_current == 1)
                {
                    break;
                }

            }
            // A finished character shows the clear button, which leads to character selection.
            // Otherwise the scenario button is shown and starts or resumes the story.
            if (chara.has_finished == 1)
            {
                //クリア済み
                scenarioButton.gameObject.SetActive(false);
                scenarioClearButton.gameObject.SetActive(true);
                
            }
            else
            {
                //実行可能
                scenarioButton.gameObject.SetActive(true);
                scenarioClearButton.gameObject.SetActive(false);
                
            }
        }

        void ShowChapterBonus()
        {
            if (ScenarioData.chapterBonusItemList != null)
            {
                // Keeps the same list object as ScenarioData, so removing items here also drains
                // the shared list.
                chapterBonusItemList = ScenarioData.chapterBonusItemList;
                ChapterBonusItem();
            }
            else
            {
                BtnEventRegister();
            }
        }

        private List<EventChapterBonusItem> chapterBonusItemList;

        /// <summary>
        /// Shows the bonus dialogs one after another. Each dialog's close handler calls this method
        /// again, and the head item is removed after the dialog is shown. With two items: dialog 1
        /// opens, closing it opens dialog 2, and closing that reaches the else branch.
        /// </summary>
        void ChapterBonusItem()
        {
            if (chapterBonusItemList != null && chapterBonusItemList.Count > 0)
            {
                var chapterbonus = GameObjectFactory.Create("Game/Main/StoryPage/Prefab/ChapterBonusItemDlg", SceneConstant.UIContainer.transform);
                Game.Main.StoryPage.ChapterBonusItemDlg chapterBonusItemDlg = chapterbonus.GetComponent<Game.Main.StoryPage.ChapterBonusItemDlg>();

                chapterBonusItemDlg.SetEventChapterGet(chapterBonusItemList[0]);
                chapterBonusItemDlg.closeHandle = ChapterBonusItem;
                chapterBonusItemList.RemoveAt(0);
            }
            else
            {
                // A list that is non-null but empty also ends up here. The shared list is cleared
                // and nulled so the dialogs are not shown again on the next visit.
                ScenarioData.chapterBonusItemList.Clear();
                ScenarioData.chapterBonusItemList = null;
                BtnEventRegister();
            }
        }

        /// <summary>
        /// This runs once on each Start path. Calling it again would add duplicate listeners, and
        /// each click would then act twice.
        /// </summary>
        void BtnEventRegister()
        {
            battleButton.onClick.AddListener(EventBattleGuestInfo);
            avatarButton.onClick.AddListener(EventAvatarEdit);
            cameraButton.onClick.AddListener(EventAvatarPhoto);
            unitNameBtn.onClick.AddListener(UnitNameWebView);
            presentButton.onClick.AddListener(PresentWebView);
            rankingButton.onClick.AddListener(RankingButtonClickHandler);
            backBtn.onClick.AddListener(Back);
            scenarioButton.onClick.AddListener(ScenarioBtnClick);
            scenarioClearButton.onClick.AddListener(CharacterSelectInit);
        }

        void EventAvatarEdit()
        {
            StackViewFactory.Create("Game/Events/Avatar/Prefab/EventAvatarEdit", SceneConstant.sceneContainer.pageContainer);
        }

        /// <summary>
        /// Runs each time the page becomes active, so the side menu state and the header are
        /// restored when the page is returned to.
        /// </summary>
        void OnEnable()
        {
            SideMenu.currentSideMenuEnum = SideMenuEnum.EventMyPage;
            SceneConstant.sceneContainer.header.Show();
        }

        void CreateAvatar()
        {
            EventCreateAvatarManager availableAvatarManager = new EventCreateAvatarManager();
            EventCharacter eventCharacter = EventInstance.GetInstance().GetCurrentEventCharacter();
            availableAvatarManager.CreateEventAvatar(eventCharacter, false, container.transform);
        }

        void Back()
        {
            StackViewFactory.Create("Game/Main/MyPage/Prefab/MyPage", SceneConstant.sceneContainer.pageContainer);
        }

        /// <summary>
        /// Public so other code can move the stamina gauge to the player's current stamina without
        /// rebuilding the page.
        /// </summary>
        public void UpdateAP()
        {
            battleAppPosition.PositionLocation(PlayerDataGetter.GetPlayer().player_login_info.GetSP());
        }

        void EventAvatarPhoto()
        {
            // Copies the page's avatar so the popup can own and show a separate instance while the
            // original stays in container.
            GameObject avatar = GameObjectFactory.Instantiate(container.transform.GetChild(0).gameObject);
            EventAvatarPhoto eventAvatarPhoto = avatar.GetComponent<EventAvatarPhoto>();
            eventAvatarPhoto.ShowAvatarBg(true);
            //確認ダイアログ表示
            AvatarSnapShotPopup = PopupDlgController.Popup(LanguageJP.AVATAR_CONFIRM_DLG_TITLE,avatar, new Vector2(0, -25), new Vector3(0.9f, 0.9f, 0.9f), new List<ConfirmButton>(){
                new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.SAVE, SnapShotCallBack, false),
                new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.NO_BTN)});

        }
        //保存
        void SnapShotCallBack()
        {
            // Saves only while the saved count is below the limit. With a limit of 30, 29 saved
            // avatars lets the save go ahead, while 30 opens the album-full dialog.
            PlayerAvatarLimit playerAvatarLimit = PlayerDataGetter.GetPlayerAvatarLimit();
            Dictionary<int, PlayerAlbumAvatarSave> dic = PlayerDataGetter.GetPlayerAlbumAvatarSaveDictionary();

            if (dic.Count < playerAvatarLimit.avatar_save_limit_num)
            {
                var avatarSnapAddLogic = gameObject.AddComponent<BELAvatarsnapAddLogic>();
                // The logic component calls AvatarSnapAddCompleteHandler with the server result
                // once launched.
                avatarSnapAddLogic.functionDel = AvatarSnapAddCompleteHandler;
                avatarSnapAddLogic.launch = true;
            }
            else
            {
                //容量満杯
                GameObject dlg = GameObjectFactory.Create("Game/Main/Present/Prefab/PackageFull",SceneConstant.UIContainer.transform);
                PackageFull packageFull = dlg.GetComponent<PackageFull>();
                packageFull.ShowButtonAlbumSpace();
                packageFull.SetAlbumSpaceData(playerAvatarLimit.avatar_save_limit_num);
                // The album space button on the full dialog leads to ArrangeCompleteHandler, which
                // opens the album on its avatar tab.
                packageFull.setAlbumSpace = ArrangeCompleteHandler;


            }
            // The confirm popup is destroyed in both branches. Later handlers call Destroy on the
            // same field again.
            Destroy(AvatarSnapShotPopup);
        }
        //保存会話の処理
        void AvatarSnapAddCompleteHandler(bool success, object obj)
        {
            // A failed save shows nothing.
            if (success)
            {
                PopupDlgController.Popup(LanguageJP.AVATAR_SAVE_COMPLETE_TITLE,LanguageJP.SAVE_COMPLETE, new List<ConfirmButton>(){
                    new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, SaveCompleteHandler, true)
                });  
            }
        }

        void ArrangeCompleteHandler()
        {
            GameObject album = StackViewFactory.Create(@"Game/Main/Album/Prefab/AlbumDetail", SceneConstant.sceneContainer.pageContainer).gameObject;
            // The avatar tab is found by its fixed child path in the album prefab. Switching its
            // toggle on selects that tab.
            Transform avatarTab = album.transform.FindChild("Content/Middle/TitleContainer/TabButtonGroup/Avatar_Btn");
            // The current character is cleared before the tab switch so the album shows the
            // general avatar view.
            PlayerSenceData.currentCharacter = null;
            avatarTab.GetComponent<Toggle>().isOn = true;
            Destroy(AvatarSpreadPopup);
            Destroy(AvatarSnapShotPopup);
        }
        //OK処理
        void SaveCompleteHandler()
        {
            Destroy(AvatarSnapShotPopup);
        }

        void SpreadCompleteHandler()
        {
            // Opens the avatar spread popup. Its completion handler destroys both popup references
            // held here.
            GameObject dlg = GameObjectFactory.Create("Game/Main/Album/Prefab/Avatar_SpreadPopup", SceneConstant.UIContainer.transform);
            dlg.GetComponent<AvatarSpreadPopup>().isClose = true;
            dlg.GetComponent<AvatarSpreadPopup>().CompleteHandler = SpreadCompletDelegate;
        }

        void SpreadCompletDelegate()
        {
            Destroy(AvatarSpreadPopup);
            Destroy(AvatarSnapShotPopup);
        }

        void BuyCompleteHandler()
        {

        }

        void UnitNameWebView()
        {

            var webViewGobj = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);
            WebViewDlg webViewDlg = webViewGobj.GetComponent<WebViewDlg>();
            // Opens the event unit's page in the in-game web view.
            webViewDlg.OpenUrl(events.unit_url, LanguageJP.WEBVIEW_TITLE_EVENT_UNIT);
        }

        void PresentWebView()
        {
            var webViewGobj = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);
            WebViewDlg webViewDlg = webViewGobj.GetComponent<WebViewDlg>();
            // Opens the event reward page in the in-game web view.
            webViewDlg.OpenUrl(events.reward_url, LanguageJP.WEBVIEW_TITLE_EVENT_REWARD);
        }

        void EventBattleGuestInfo()
        {
            var battleGuestEvent = gameObject.AddComponent<BELEventBattlePKGuestLogic>();
            // The logic component calls back with the server response once launched.
            battleGuestEvent.functionDel = EventBattleGuestCallBack;
            battleGuestEvent.launch = true;
        }

        void EventBattleGuestCallBack(bool success, object obj)
        {
            BELResponse response = obj as BELResponse;
            // The battle page opens only when the response reports event_status 0. Any other
            // status leaves the page unchanged.
            if (response.API_INFO.event_status != 0)
            {
                return;
            }
            StackViewFactory.Create(@"Game/Events/Battle/Prefab/EventBattle", SceneConstant.sceneContainer.pageContainer);
        }

        void CurrentEventWebView()
        {
            // Stores the event id as read before the URL check, so an event without a post-start
            // URL still counts as read.
            PlayerPrefs.SetInt("event_my_page_readed", events.id);

            if (string.IsNullOrEmpty(events.start_after_url))
            {
                return;
            }
            var webViewGobj = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);
            WebViewDlg webViewDlg = webViewGobj.GetComponent<WebViewDlg>();
            webViewDlg.OpenUrl(events.start_after_url, LanguageJP.WEBVIEW_TITLE_EVENT);
        }

        void RankingButtonClickHandler()
        {
            StackViewFactory.Create(@"Game/Events/Ranking/Prefab/EventRanking", SceneConstant.sceneContainer.pageContainer);
        }

        void ScenarioBtnClick()
        {
            // Starts the scenario directly when the event scenario is already loaded, or when
            // progress has a non-zero checkpoint (a resume). Otherwise the ticket check page opens
            // first.
            if (ScenarioLoaderChecker.GetInstance().CheckEventIfLoad() || (PlayerDataGetter.GetCurrentEventCharacterProgress() != null && PlayerDataGetter.GetCurrentEventCharacterProgress().m_check_point_id != 0))
            {
                new ScenarioStarter().Start();
            }
            else
            {
                StackViewFactory.Create("Game/Events/StoryPage/Prefab/EventTicketCheck", SceneConstant.sceneContainer.pageContainer);
            }
        }

        void CharacterSelectInit()
        {
            StackViewFactory.Create("Game/Events/Prologue/EventCharacterSelect", SceneConstant.sceneContainer.pageContainer);
        }


    }
}
