/*
 * Drives the game end to end through GameHost's taps and timed waits, and checks both the widgets
 * on screen and the server-side PlayerState after each step of the story. Every test begins with
 * ToMyPage, which registers a player in one boot, then boots again over the same data directory
 * with the player's progress rewritten, so the sign-in lands on MyPage at the wanted chapter,
 * scenario and checkpoint. The tests then tap UI paths and read results through Text, player, Ren
 * and Engine. Dispose puts back the process-wide tutorial flag and sign-in data, then deletes the
 * data directory, so each test starts from the same statics.
 */
using System;
using System.IO;
using System.Linq;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.Language;
using Game.DownloadPlugin.Download;
using Game.Main.StoryPage;
using Game.Tutorial;
using GameServer;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utage;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The story (J12-J18) from MyPage's scenario button, through the Utage stand-in and the server stand-in:
    /// 蓮's chapters (a choice in the first, a fan checkpoint after the second, two files and an avatar
    /// checkpoint in the third, the final checkpoint after the fourth).
    /// </summary>
    public class StoryTests : IDisposable
    {
        /// <summary>
        /// Reassigned inside ToMyPage: the registration host is disposed there and replaced by a
        /// second boot over the same DataDir, and only that second host is disposed in Dispose.
        /// </summary>
        private GameHost host;
        /// <summary>
        /// The only player in the second host's server state; tests edit it before sign-in and
        /// assert on it after taps to see what the server recorded.
        /// </summary>
        private PlayerState player;
        /// <summary>
        /// Kept so Dispose can restore the singleton's flag, which ToMyPage forces to false and
        /// which outlives the test.
        /// </summary>
        private bool wasTutorialUser;

        public void Dispose()
        {
            // The tutorial controller is a process-wide singleton, so without this the next test
            // class would see isTutorialUser as false.
            TutorialController.getInstance().isTutorialUser = wasTutorialUser;
            // what a new process would start without: the player signed in here (a group reset shows the next
            // registration's prologue the skip tip)
            PlayerData.playerSignInResponseData = null;
            // The host is disposed first, and only then is its whole data directory removed
            // recursively.
            host.Dispose();
            Directory.Delete(host.DataDir, true);
        }

        [Fact]
        public void J12_ATicketStartsTheNextChapterWhoseFilesPlayOneAfterTheOtherToTheCheckpointAfterIt()
        {
            // Chapter 1001 with scenario 4 and the default selected character 2, which also puts
            // progress into chapter group 3.
            ToMyPage(1001, 4);
            host.Tap("MyPage/scenarioButton");
            host.Wait(1);
            Assert.Equal("第3章", Text("TicketCheck/process"));

            // Spending a free ticket starts the chapter; registration gives 5 free tickets, as J17
            // asserts, so one use leaves 4, shown as "4/5".
            Assert.True(host.Tap("TicketCheck/container/TicketUseBtn"));
            host.Wait(5);
            // After five seconds the chapter's files have played in turn, and progress already
            // points at 1004, the last of them, before the continue page is tapped.
            Assert.Equal(1004, player.CurrentProgress().m_scenario_id);
            Assert.True(host.Tap("ScenarioContinuePage"));
            host.Wait(2);

            Assert.Equal(4, player.player.player_login_info.free_ticket_num);
            Assert.Equal("4/5", Text("Header/freeTicketNum"));
            // The checkpoint that follows is 1002, the avatar checkpoint with a coin side and a
            // free side, and the reading view is gone.
            Assert.Equal(1002, player.CurrentProgress().m_check_point_id);
            Assert.Equal("浴衣", Text("AvatarCheckPoint/coinContainer/avatarName"));
            Assert.Equal("月夜のドレス", Text("AvatarCheckPoint/freeContainer/avatarName"));
            Assert.Null(host.Find("Scenario"));
        }

        [Fact]
        public void J13_TheChosenLineRaisesTheFavorAndPlaysItsFileAndTheChapterEndsWithTheResult()
        {
            // selected 0 leaves the character and chapter group unset, so the scenario button
            // first leads to character selection.
            ToMyPage(0, 0, selected: 0);
            host.Tap("MyPage/scenarioButton");
            host.Wait(2);
            // The second item picks character id 2, the one Ren() looks up in the asserts below.
            host.Tap("CharacterSelect/container/CharacterItem2");
            host.Wait(1);
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(5);
            Assert.Equal(new[] { "一緒に帰ろう", "また明日ね" }, Choices().Select(c => c.text.text));

            // The first selection button holds the first choice, which the confirm dialog echoes
            // before it is accepted.
            Assert.True(host.Tap("ScenarioWhiteSelectionButton"));
            Assert.Equal("一緒に帰ろう", Text("ScenarioSelectConfirmDlg/text"));
            host.Tap("ScenarioSelectConfirmDlg/okBtn");
            host.Wait(5);
            Assert.Equal(1001, player.CurrentProgress().m_scenario_id);
            host.Tap("ScenarioContinuePage");
            host.Wait(2);

            // The chosen line gives 10 favor, shown as a percentage on the result, and its file
            // adds CG 2003 and album entries 2003 and 2004.
            Assert.Equal(10, Ren().favor_point);
            Assert.Equal("10%", Text("StoryResult/charaFavorValue"));
            Assert.Equal(new[] { 2003 }, PlayerDataGetter.GetPlayerCGInfoDictionary().Values.Select(i => i.m_cg_id));
            Assert.Equal(new[] { 2003, 2004 }, PlayerDataGetter.GetPlayerScenarioInfoDictionary().Values.Select(i => i.m_album_scenario_detail_id));
            host.Tap("StoryResult/okButton");
            host.Wait(1);
            Assert.NotNull(host.Find("TicketCheck/container/TicketUseBtn"));
        }

        [Fact]
        public void AChapterEndWithoutFavorOrCheckpointGoesBackToTheTicketCheck()
        {
            // chapterStatus 1 marks a chapter already begun, so the scenario button resumes
            // reading without the ticket check.
            ToMyPage(3, 3, chapterStatus: 1);
            host.Tap("MyPage/scenarioButton");
            host.Wait(5);
            // Choosing the other line gives no favor, so the chapter ends straight back at the
            // ticket check with no result page, and only album entry 2003 is recorded.
            Choose("また明日ね");
            host.Tap("ScenarioSelectConfirmDlg/okBtn");
            host.Wait(5);
            host.Tap("ScenarioContinuePage");
            host.Wait(2);

            Assert.Equal(0, Ren().favor_point);
            // chapter_status falls back to 0 once the chapter has ended.
            Assert.Equal(0, player.CurrentProgress().chapter_status);
            Assert.Equal(new[] { 2003 }, player.player_album_scenario_info_list.Select(i => i.m_album_scenario_detail_id));
            Assert.Null(host.Find("StoryResult"));
            Assert.NotNull(host.Find("TicketCheck/container/TicketUseBtn"));
            Assert.Equal("第2章", Text("TicketCheck/process"));
        }

        [Fact]
        public void WithoutFreeTicketsATicketItemBecomesATicketForToday()
        {
            // No free tickets but two ticket items: the ticket check hides its use button and
            // offers the item instead.
            ToMyPage(3, 1002, setup: p => { p.player.player_login_info.free_ticket_num = 0; p.player.player_login_info.ticket_num = 2; });
            host.Tap("MyPage/scenarioButton");
            host.Wait(1);
            Assert.Null(host.Find("TicketCheck/container/TicketUseBtn"));

            Assert.True(host.Tap("TicketCheck/container/TicketItemUse/UseBtn"));
            // The popup shows the items held before the use, 2; afterwards free 0→1 and items 2→1,
            // so the use button comes back.
            Assert.Equal("2", Text("TicketRecoverPopup/SaveLabel"));
            host.Tap("TicketRecoverPopup/ticketUseBtn");
            host.Wait(1);

            Assert.Equal(1, player.player.player_login_info.free_ticket_num);
            Assert.Equal(1, player.player.player_login_info.ticket_num);
            Assert.Equal("1", Text("Header/ticketNum"));
            Assert.Null(host.Find("TicketCheck/container/TicketItemUse"));
            Assert.NotNull(host.Find("TicketCheck/container/TicketUseBtn"));
        }

        [Fact]
        public void WithNeitherTicketsNorTicketItemsTheTicketCheckOffersTheShop()
        {
            // Only the free tickets are zeroed and the registered player has no ticket items, so
            // neither use row appears and only the buy button is left.
            ToMyPage(3, 1002, setup: p => p.player.player_login_info.free_ticket_num = 0);
            host.Tap("MyPage/scenarioButton");
            host.Wait(1);
            Assert.Null(host.Find("TicketCheck/container/TicketUseBtn"));
            Assert.Null(host.Find("TicketCheck/container/TicketItemUse"));

            Assert.True(host.Tap("TicketCheck/container/TicketItemBuy/buyBtn"));
            host.Wait(1);

            Assert.NotNull(host.FindScript<Game.Main.Shop.TicketBuy>());
        }

        [Fact]
        public void J14_AFanCheckpointNotYetReachedIsClearedOnceAnExpItemBringsTheFans()
        {
            // Checkpoint 1001 is a fan checkpoint needing 100 fans; item 5001 is the EXP item that
            // AddItem gives type 106.
            ToMyPage(4, 4, mCheckPointId: 1001, setup: p => AddItem(p, 5001, 1));
            host.Tap("MyPage/scenarioButton");
            host.Wait(2);
            Assert.Equal("0", Text("FanCheckPoint/currentFan"));
            Assert.Equal("100", Text("FanCheckPoint/wantFan"));
            Assert.Null(host.Find("FanCheckPoint/checkButton"));
            Assert.NotNull(host.Find("FanCheckPoint/notAchieve"));

            host.Tap("FanCheckPoint/useItemBtn");
            host.Wait(0.5f);
            host.Tap("EXPUseDlg/ItemUseCommonDlg/useBtn");
            host.Wait(1);
            host.Tap("ConfirmDlg/container/YesBtn");
            // One EXP item brings experience to 100, and wantFan drops to 0, so the check button
            // replaces the not-achieved panel.
            Assert.Equal(100, Ren().experience_point);
            Assert.Equal("0", Text("FanCheckPoint/wantFan"));

            Assert.True(host.Tap("FanCheckPoint/checkButton"));
            host.Wait(3);

            // Clearing the checkpoint resets m_check_point_id to 0 and returns to the ticket check
            // for the next chapter.
            Assert.Equal(0, player.CurrentProgress().m_check_point_id);
            Assert.NotNull(host.Find("TicketCheck/container/TicketUseBtn"));
        }

        [Fact]
        public void J14_AWornKeyPartClearsTheAvatarCheckpointAndItsFavorShowsInTheResult()
        {
            // Wearing part 1001 at checkpoint 1002 meets the coin-side avatar, so the achieve
            // panel has no not-achieved part.
            ToMyPage(1001, 1004, mCheckPointId: 1002, setup: p => Wear(p, 1001));
            host.Tap("MyPage/scenarioButton");
            host.Wait(2);

            Assert.True(host.Tap("AvatarCheckPoint/coinContainer/button"));
            host.Wait(1);
            Assert.Null(host.Find("AvatarAchieveCheckPoint/notAchievePanel"));
            Assert.True(host.Tap("AvatarAchieveCheckPoint/checkBtn"));
            host.Wait(3);

            Assert.Equal(0, player.CurrentProgress().m_check_point_id);
            // Clearing gives 10 favor; the result shows it as a percentage, a raise message and
            // the large face image for character 02.
            Assert.Equal(10, Ren().favor_point);
            Assert.Equal("10%", Text("StoryResult/charaFavorValue"));
            Assert.Equal("親密度が10%アップ！", Text("StoryResult/upFavorText"));
            Assert.Equal("resule_chara02_LARGE_img", host.FindScript<StoryResult>().faceImage.sprite.name);
        }

        [Fact]
        public void J14_J15_AFavorItemAtTheFinalCheckpointEarnsTheSpecialEndingReadToTheEndPage()
        {
            // mCheckPointId -1 is the final checkpoint; favor starts at 20 with experience 100,
            // and one favor item (5005, type 105) is held.
            ToMyPage(1002, 1005, mCheckPointId: -1, setup: p => { AddItem(p, 5005, 1); Ren(p).favor_point = 20; Ren(p).experience_point = 100; });
            host.Tap("MyPage/scenarioButton");
            host.Wait(2);
            host.Tap("FinalDetailPopup/closeBtn");
            Assert.Equal("20%", Text("FinalCheckPoint/favorValueText_left"));

            host.Tap("FinalCheckPoint/favorUpBtn");
            host.Wait(0.5f);
            // The dialog previews the raise, 20 ⇒ 30, which is then applied: favor 30 and the
            // item's num 1→0.
            Assert.Equal("親密度 20 ⇒ 30", Text("FavorUpItemDlg/changeValueText"));
            host.Tap("FavorUpItemDlg/useBtn");
            host.Wait(1);
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(0.5f);
            Assert.Equal(30, Ren().favor_point);
            Assert.Equal(0, player.player_item_list.Single(i => i.m_item_id == 5005).num);
            Assert.Equal("30%", Text("FinalCheckPoint/favorValueText_left"));

            host.Tap("FinalCheckPoint/endingBtn");
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(5);

            // The ending button records ending 1001 in player_ending_list and sets progress
            // m_ending_id to -1; the end page then returns to MyPage.
            Assert.Equal(1001, player.player_ending_list.Single().m_ending_id);
            Assert.Equal(-1, player.CurrentProgress().m_ending_id);
            host.Wait(1);
            Assert.True(host.Tap("ScenarioEndPage"));
            host.Wait(2);
            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
        }

        [Fact]
        public void J16_ASecretOpensWhenItsPartIsWornAndPlaysButOneWhoseFavorAndFansAreShortStaysLocked()
        {
            // Part 1002 is owned but not worn (no PlayerAvatar), so the test wears it through the
            // avatar screen and saves before looking at secrets.
            ToMyPage(1002, 1005, setup: p => p.player_item_list.Add(new PlayerItem { id = 9102, m_avatar_material_id = 1002, item_type = 10, num = 1 }));
            host.Tap("MyPage/avatarButton");
            host.Wait(2);
            host.Tap("avatarMakingThumb_1002");
            host.Tap("Avatar/saveBtn");
            host.Wait(1);
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Tap("Avatar/backBtn");
            host.Wait(2);
            host.Tap("MyPage/ReadMoreStory/secretBtn");
            host.Wait(1);
            SecretScenarioThumb[] thumbs = UnityEngine.Object.FindObjectsOfType<SecretScenarioThumb>();
            Assert.Equal(new[] { "蓮がピアノを続ける理由", "月夜のドレスで蓮に会いに行こう" }, thumbs.Select(t => t.description.text));

            // The first secret needs favor and fans that this player lacks, so its detail shows
            // the uncleared panel only.
            PointerInput.Tap(thumbs[0].secretImageInfo);
            host.Wait(0.5f);
            Assert.Equal("蓮の秘密", Text("SecretDetailDlg/secretTitle"));
            Assert.NotNull(host.Find("SecretDetail_FanFavorSecret/unClearPanel"));
            Assert.Null(host.Find("SecretDetail_FanFavorSecret/clearPanel"));
            host.Tap("SecretDetailDlg/closeBtn");

            PointerInput.Tap(thumbs[1].secretImageInfo);
            host.Wait(0.5f);
            // The avatar secret is met but not yet bought: its button reads the unlock label with
            // cost 500, and after the purchase it lists 1002 in read_secret_list and changes to
            // the view label.
            Assert.Equal("解放する", Text("SecretDetail_AvatarCleard/viewBtn/Text"));
            Assert.Equal("500", Text("SecretDetail_AvatarCleard/cost"));
            host.Tap("SecretDetail_AvatarCleard/viewBtn");
            host.Wait(1);
            Assert.Equal(new[] { 1002 }, player.read_secret_list);
            Assert.Equal("見る", Text("SecretDetail_AvatarCleard/viewBtn/Text"));

            // Viewing plays the secret's file, after which both the reading view and the detail
            // dialog are gone.
            host.Tap("SecretDetail_AvatarCleard/viewBtn");
            host.Wait(5);
            Assert.Null(host.Find("Scenario"));
            Assert.Null(host.Find("SecretDetailDlg"));
        }

        [Fact]
        public void J17_TheMenuWhileReadingOpensTheOptionTheHistoryAndMyPageAndALeftChapterResumesFromItsSave()
        {
            // Resumes a begun chapter, as in the test above, so no ticket is spent.
            ToMyPage(3, 3, chapterStatus: 1);
            host.Tap("MyPage/scenarioButton");
            MenuWhileReading(LanguageJP.MY_PAGE);
            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
            Assert.Null(host.Find("Scenario"));
            // Leaving mid-file keeps the downloaded scenario text under LocalPathWrite and a quick
            // save naming the file, which the second entry resumes from.
            Assert.True(File.Exists(ProjectSystemInfo.LocalPathWrite + "ScenarioText/3_Chara02_01"));
            Assert.Contains("Chara02_01", File.ReadAllText(Path.Combine(host.DataDir, "Utage", "QuickSave.json")));

            host.Wait(1);
            Assert.True(host.Tap("MyPage/scenarioButton"));
            MenuWhileReading(LanguageJP.OPTION);
            // Slider 80 is stored in PlayerPrefs on cancel and becomes engine message speed 0.8,
            // i.e. 80/100.
            host.Find("OptionPopup/SpeedSlider").GetComponent<Slider>().value = 80;
            host.Tap("OptionPopup/cancelBtn");
            Assert.Equal(80, PlayerPrefs.GetInt(OptionPopup.SPEED_VALUE));
            Assert.Equal(0.8f, Engine().Config.MessageSpeed);
            // Still 5 after resuming twice: resuming a begun chapter costs no free ticket.
            Assert.Equal(5, player.player.player_login_info.free_ticket_num);
            Choose("一緒に帰ろう");
            host.Tap("ScenarioSelectConfirmDlg/okBtn");
            MenuWhileReading(LanguageJP.HISTORY);

            // History opens the engine's backlog, whose last entry is the line just chosen; the
            // close button returns the UI to Default.
            Assert.Equal(AdvUiManager.UiStatus.Backlog, Engine().UiManager.Status);
            Assert.Equal("一緒に帰ろう", Engine().BacklogManager.Backlogs.Last().Text);
            host.Tap("ScenarioContainer/closeButton");
            Assert.Equal(AdvUiManager.UiStatus.Default, Engine().UiManager.Status);
            Assert.True(host.Tap("ScenarioContinuePage"));
            host.Wait(2);
            Assert.NotNull(host.Find("StoryResult"));
        }

        [Fact]
        public void J18_ANewStoryItemAddsASlotWithANewGroupAndChangeSwitchesBackButOnlyFinishedSlotsReset()
        {
            // Item 5004 with type 104 is the item that adds a story slot; it is held once as id
            // 9104.
            ToMyPage(3, 1002, setup: p => p.player_item_list.Add(new PlayerItem { id = 9104, m_item_id = 5004, item_type = 104, num = 1 }));
            int first = player.player.current_player_character_group_id;
            ToScenarioSwitch();
            host.Tap("ScenarioAddItem_2/addItem/addScenarioBtn");
            host.Wait(0.5f);
            host.Tap("ItemUseCommonDlg/useBtn");
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(3);
            host.Tap("CharacterGroupItem2");
            host.Wait(2);
            host.Tap("CharacterGroupSelectDetail/okBtn");
            host.Tap("ConfirmDlg/container/YesBtn");
            // After the new group is chosen the game returns to MyPage with the item used up, two
            // saves, and group 2 as current.
            host.Wait(8);

            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
            Assert.Equal(0, player.player_item_list.Single(i => i.id == 9104).num);
            Assert.Equal(2, player.player_save_list.Count);
            Assert.Equal(2, player.CurrentGroup().m_character_group_id);

            ToScenarioSwitch();
            // Slot 1, the first group, is unfinished, so it offers change but not reset, while
            // slot 2, now current, offers no change.
            Assert.Equal("天城 翔編 第1章", Text("ScenarioSwitchItem_1/currentScenarioText"));
            Assert.Null(host.Find("ScenarioSwitchItem_1/resetBtn"));
            Assert.Null(host.Find("ScenarioSwitchItem_2/changeBtn"));
            host.Tap("ScenarioSwitchItem_1/changeBtn");
            host.Tap("ChangeScenarioConfirm/changeScenarioBtn");
            host.Wait(1);

            // Changing back restores the first group id, and the change buttons swap between the
            // two slots.
            Assert.Equal(first, player.player.current_player_character_group_id);
            Assert.Null(host.Find("ScenarioSwitchItem_1/changeBtn"));
            Assert.NotNull(host.Find("ScenarioSwitchItem_2/changeBtn"));
        }

        [Fact]
        public void J18_AFinishedSlotIsReadAgainFromTheStartAndAddingWithoutTheItemOffersTheShop()
        {
            // m_ending_id -1 in both progress and the single save marks the slot finished, which
            // is what makes reset available.
            ToMyPage(1002, 1005, setup: p => { p.CurrentProgress().m_ending_id = -1; p.player_save_list.Single().m_ending_id = -1; });
            ToScenarioSwitch();
            Assert.Null(host.Find("ScenarioSwitchItem_1/changeBtn"));
            host.Tap("ScenarioSwitchItem_1/resetBtn");
            host.Tap("ResetScenarioConfirm/confirmBtn");
            host.Wait(1);
            // Reset sets is_reset on the current group and lists group 1 as cleared.
            Assert.True(player.CurrentGroup().is_reset);
            Assert.Equal(new[] { 1 }, player.player_cleared_m_character_group_id_list);

            // Without item 5004 the add button opens the lack dialog naming the needed item
            // instead of the use dialog.
            host.Tap("ScenarioAddItem_2/addItem/addScenarioBtn");
            host.Wait(0.5f);
            Assert.Equal("魔法のしおり", Text("ItemUseLackDlg/popupLabel"));
        }

        private string Text(string path)
        {
            // Missing paths give null from Find elsewhere in these tests, so calling this on one
            // throws instead of returning text.
            return host.Find(path).GetComponent<Text>().text;
        }

        // The EXP item (5001) or the favor item (5005).
        private static void AddItem(PlayerState p, int mItemId, int num)
        {
            // The owned-item id is 9000 plus the master id, e.g. 5001 → 14001; type 106 for EXP,
            // 105 otherwise.
            p.player_item_list.Add(new PlayerItem { id = 9000 + mItemId, m_item_id = mItemId, num = num, item_type = mItemId == 5001 ? 106 : 105 });
        }

        // The player owns and wears this avatar part.
        private static void Wear(PlayerState p, int mAvatarMaterialId)
        {
            // The same id, e.g. 1001 → 10001, is used for the item and the avatar entry, whose
            // player_item_id links the two.
            p.player_item_list.Add(new PlayerItem { id = 9000 + mAvatarMaterialId, m_avatar_material_id = mAvatarMaterialId, item_type = 10, num = 1 });
            p.player_avatar_list.Add(new PlayerAvatar { id = 9000 + mAvatarMaterialId, player_item_id = 9000 + mAvatarMaterialId });
        }

        // MyPage's side menu -> Menu -> the scenario switch.
        private void ToScenarioSwitch()
        {
            // Each tap is followed by a wait so the next panel has opened before its button is
            // looked up.
            host.Tap("Header/sideMenu/menuBtn");
            host.Wait(0.5f);
            host.Tap("Header/sideMenu/menuList/optionBtn");
            host.Wait(1);
            host.Tap("Menu/changeScenarioBtn");
            host.Wait(1);
        }

        // Opens the scenario's menu as the file being read comes to its end, then taps its button with this text.
        private void MenuWhileReading(string text)
        {
            // Waits up to 5 seconds for the menu button to become tappable and fails the test if
            // it never does.
            Assert.True(host.WaitFor(() => PointerInput.IsTappable(host.Find("ScenarioContainer/menuButton")), 5));
            host.Tap("ScenarioContainer/menuButton");
            host.Wait(1);
            // Single throws unless exactly one confirm button on screen carries this text.
            PointerInput.Tap(UnityEngine.Object.FindObjectsOfType<Game.Common.Popup.ConfirmBtn>().Single(b => b.text.text == text).button.gameObject);
            host.Wait(1);
        }

        private static AdvEngine Engine()
        {
            // Returns the first loaded AdvEngine found, or null if none is loaded.
            return UnityEngine.Object.FindObjectOfType<AdvEngine>();
        }

        private PlayerCharacter Ren()
        {
            return Ren(player);
        }

        private static PlayerCharacter Ren(PlayerState player)
        {
            // Character id 2 in the current group; Single throws if that group has none or more
            // than one.
            return player.CurrentGroup().player_character_list.Single(c => c.m_character_id == 2);
        }

        private Game.Common.Popup.ScenarioSelectionBtn[] Choices()
        {
            // All loaded selection buttons, read by Choose and by J13's check of the offered
            // lines.
            return UnityEngine.Object.FindObjectsOfType<Game.Common.Popup.ScenarioSelectionBtn>();
        }

        private void Choose(string message)
        {
            // Taps the only choice whose label matches, then waits half a second for the confirm
            // dialog.
            PointerInput.Tap(Choices().Single(c => c.text.text == message).button.gameObject);
            host.Wait(0.5f);
        }

        // A registered player who has chosen 蓮 and finished the tutorial, at this point of his story, signed in
        // to MyPage.
        private void ToMyPage(int mChapterId, int mScenarioId, int chapterStatus = 0, int mCheckPointId = 0, int selected = 2, Action<PlayerState> setup = null)
        {
            // The first boot only creates the registered player on disk; its DataDir is kept for
            // the second boot.
            host = GameHost.Boot();
            Registration.Register(host);
            string dataDir = host.DataDir;
            host.Dispose();

            // a fresh start of the game in this process
            TicketCheck.isReadScenario = false;
            // These statics survive across boots in one process, so they are reset before the
            // second boot.
            Game.Scenario.ScenarioController.GetInstance().isShowMenu = true;
            host = GameHost.Boot(dataDir);
            // Stores every tutorial value as done and turns off tutorial mode, saving the old flag
            // for Dispose.
            PlayerPrefs.SetInt("TUTORIAL_VALUE", TutorialController.getInstance().GetAllTutorialValue());
            wasTutorialUser = TutorialController.getInstance().isTutorialUser;
            TutorialController.getInstance().isTutorialUser = false;
            // Registration created exactly one player, so Single finds it.
            player = host.Server.State.players.Values.Single();
            CurrentPlayerCharacterGroupProgress progress = player.CurrentProgress();
            // Non-zero selects that character and chapter group 3; 0 leaves both as registered,
            // which sends the scenario button to character selection.
            if (selected != 0)
            {
                player.CurrentGroup().selected_m_character_id = selected;
                progress.m_chapter_group_id = 3;
            }
            // Progress is written before startButton so the sign-in reads this point of the story.
            progress.m_chapter_id = mChapterId;
            progress.m_scenario_id = mScenarioId;
            progress.chapter_status = chapterStatus;
            progress.m_check_point_id = mCheckPointId;
            // setup runs last, so it can override any of the progress fields above.
            if (setup != null)
            {
                setup(player);
            }
            // Signing in takes up to five seconds and must end on MyPage, or the test fails here.
            host.Tap("startButton");
            host.Wait(5);
            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
        }
    }
}
