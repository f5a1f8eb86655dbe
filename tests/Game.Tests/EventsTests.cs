/*
 * Plays the client's event flows against the game server in a GameHost: entry, event page,
 * dress-up, battle, ranking and story. Each test boots from the shared RegisteredPlayer fixture in
 * ToMyPage and edits the player's server state in a setup callback before sign-in. It then drives
 * the UI by tap paths and fixed waits and checks screen texts against the server's PlayerState.
 * Enter calls the server's event entry directly inside that callback, so tests that start inside
 * the event skip the character choice J30 walks through. Dispose disposes the host, deletes its
 * data directory and restores the tutorial flag read at construction.
 */
using System;
using System.IO;
using System.Linq;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Language;
using Game.Common.MyAvatarImage;
using Game.Events.Avatar;
using Game.Events.Battle;
using Game.Main.Album;
using Game.Tutorial;
using GameServer;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The event (J30-J34) from MyPage's event banner, against the server stand-in: the entry, the event page, the
    /// event dress-up, battle and ranking, and the event story with its checkpoints and endings.
    /// </summary>
    public class EventsTests : IDisposable, IClassFixture<RegisteredPlayer>
    {
        /// <summary>
        /// Event id used both as m_event_id and as the key into player.events.
        /// </summary>
        private const int EVENT = 8001;
        /// <summary>
        /// Event character id sent on entry, and also the key into the event's progress.
        /// </summary>
        private const int HIKARU = 1;
        /// <summary>
        /// A material Give adds as item type 10; it is worn on the body in dress-up and asked for
        /// by the avatar checkpoint.
        /// </summary>
        private const int STAR_DRESS = 8011;
        /// <summary>
        /// A material Give adds as item type 16; it shows on the scene page and is sold in J31.
        /// </summary>
        private const int RUNWAY = 8014;
        /// <summary>
        /// Shared across the class through IClassFixture; each test boots its own host from it.
        /// </summary>
        private readonly RegisteredPlayer registered;
        /// <summary>
        /// Read when xUnit builds the test instance, before ToMyPage clears the flag; Dispose
        /// writes it back.
        /// </summary>
        private readonly bool wasTutorialUser = TutorialController.getInstance().isTutorialUser;
        private GameHost host;
        /// <summary>
        /// The signed-in player's server state, set in ToMyPage and read by the asserts.
        /// </summary>
        private PlayerState player;

        public EventsTests(RegisteredPlayer registeredPlayer)
        {
            registered = registeredPlayer;
        }

        public void Dispose()
        {
            host.Dispose();
            Directory.Delete(host.DataDir, true);
            TutorialController.getInstance().isTutorialUser = wasTutorialUser;
        }

        [Fact]
        public void J30_TheBannerEntersTheEventWithACharacterAndItsPageShowsPointsDatesWebPagesAndTakesASnapshotTheAlbumShows()
        {
            // With no entry yet, the banner first shows a web page and then the character
            // selection.
            ToMyPage(p => { });
            host.Tap("MyPage/pickupBanner/button");
            host.Wait(2);
            // Url drops the query string, so only the page path is compared.
            Assert.EndsWith("/event/8001_after.html", Url());
            host.Tap("WebViewDlg/closeBtn");
            Assert.Equal("キャラクターを選んでスターを集めよう！", Text("EventCharacterSelect/notice"));
            Assert.NotNull(host.Find("EventCharacterSelect/container/CharacterItem2"));

            // Choosing the first character opens its profile confirm; Yes sends the entry.
            host.Tap("EventCharacterSelect/container/CharacterItem1");
            host.Wait(0.5f);
            Assert.Equal(LanguageJP.PROFILE, Text("ConfirmDlg/title"));
            Assert.Equal("event01_Detail", host.FindScript<Game.StartSplash.ChooseCharacterDetailConfirmDlg>().characterDetail.sprite.name);
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(2);

            // The entry marks the chosen character as current and adds an entry reward to the
            // present box.
            Assert.Equal(HIKARU, player.events[EVENT].event_character_list.Single(c => c.is_current == 1).m_event_character_id);
            Assert.Equal("イベント参加特典", player.present_box_list.Last().title);
            Assert.Equal("スター", Text("EventMyPage/unitName"));
            Assert.Equal("0", Text("EventMyPage/pointNum"));
            Assert.Equal("2020/01/01 00:00~2099/12/31 23:59", Text("EventMyPage/eventDate"));
            // The event page shows the full 100 SP before any event battle.
            Assert.Equal("100", Text("EventMyPage/BattleSPPosition/spValue"));
            host.Tap("EventMyPage/unitNameBtn");
            Assert.EndsWith("/event/8001_unit.html", Url());
            host.Tap("WebViewDlg/closeBtn");
            host.Tap("EventMyPage/presentButton");
            Assert.EndsWith("/event/8001_reward.html", Url());
            host.Tap("WebViewDlg/closeBtn");

            // Camera saves a snapshot; the album later shows it as AvatarPicture_ plus the id it
            // got on the server.
            host.Tap("EventMyPage/cameraButton");
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(1);
            Assert.Equal(LanguageJP.SAVE_COMPLETE, Text("ConfirmDlg/textField"));
            PlayerAlbumAvatarSave save = player.player_album_avatar_save_list.Single();
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Tap("Header/sideMenu/menuBtn");
            host.Tap("sideMenu/menuList/albumBtn");
            host.Wait(1);
            // The album entry is picked by its figure's sprite name, as it has no fixed path.
            PointerInput.Tap(UnityEngine.Object.FindObjectsOfType<AlbumCharacterItem>().Single(i => i.figure.sprite.name == "characterselect_tmb_chara01").gameObject);
            host.Wait(2);
            host.Tap("Avatar_Btn");
            host.Wait(1);
            Assert.NotNull(host.Find("AvatarPicture_" + save.id));
        }

        [Fact]
        public void J31_AnEventItemIsWornAndSavedAndAnotherSoldButAWornOneCannotBe()
        {
            // Both items are given before sign-in so the dress-up pages list them.
            Enter(p => Give(p, STAR_DRESS, RUNWAY));
            host.Tap("EventMyPage/avatarButton");
            host.Wait(1);
            host.Tap("Event_Card_Page/bodyToggle");
            // Wearing the dress shows an avatar point of 85, which the save stores on the event
            // character.
            host.Tap("Event_Card_Page/grid/avatarMakingThumb_8011");
            Assert.Equal("85", Text("EventAvatarEdit/avatarPoint"));
            host.Tap("EventAvatarEdit/saveBtn");
            host.Wait(1);
            Assert.Equal(LanguageJP.SAVE_COMPLETE, Text("ConfirmDlg/textField"));
            host.Tap("ConfirmDlg/container/YesBtn");
            EventCharacter hikaru = player.events[EVENT].event_character_list.Single();
            Assert.Equal(STAR_DRESS, hikaru.body_m_avatar_material_id);
            Assert.Equal(85, hikaru.avatar_point);

            host.Tap("EventAvatarEdit/tabs/Event_Scene_Btn");
            host.Tap("Event_Scene_Page/bgToggle");
            // A press, not a tap, opens the sell popup for the item.
            Assert.True(host.Press("Event_Scene_Page/grid/avatarMakingThumb_8014"));
            Assert.True(host.Tap("AvatarSellPopup/sellBtn"));
            host.Tap("AvatarSaveDlg/okBtn");
            host.Wait(1);
            // After the sale money is 1015, and the item is gone from the server list and from the
            // grid.
            Assert.Equal(1015, player.player.money);
            Assert.DoesNotContain(player.player_item_list, i => i.m_avatar_material_id == RUNWAY);
            Assert.Null(host.Find("Event_Scene_Page/grid/avatarMakingThumb_8014"));
            host.Tap("ConfirmDlg/container/YesBtn");

            host.Tap("EventAvatarEdit/tabs/Event_Storage_Btn");
            // The worn dress gets a popup with a disabled button, and tapping sell opens no save
            // dialog, so it cannot be sold.
            Assert.True(host.Press("Event_Storage_Page/grid/avatarMakingThumb_8011"));
            Assert.NotNull(host.Find("AvatarSellPopup/diableBtn"));
            host.Tap("AvatarSellPopup/sellBtn");
            Assert.Null(host.Find("AvatarSaveDlg"));
        }

        [Fact]
        public void J32_ABattleWonCountsItsPointsAndStartsTheFeverThatDoublesTheNextAndBackFetchesTheOpponentsAgain()
        {
            // Four fever points are stored, so this win is the fifth and starts the fever.
            Enter(p => p.events[EVENT].event_character_list[0].fever_point_num = 4);
            host.Tap("EventMyPage/battleButton");
            host.Wait(2);
            Assert.Equal(new[] { "みさき 森", "はるか 池田", "ことね 橋本", "つむぎ 石川" }, Opponents().Select(o => o.nameText.text));
            Assert.Equal("15", Text("EventBattle/EventBattleInfo/totalPt"));
            Assert.Equal("100", Text("EventBattle/spNum"));

            // The VS confirm text carries the opponent's name and star count on two lines.
            Assert.Equal("つむぎ 石川\n所持スター 300", Fight("つむぎ 石川"));
            Assert.Equal("+100", Text("EventBattleResult/characterAFansAdd"));
            Assert.Equal("100", Text("EventBattleResult/characterATotalFans"));
            Assert.Equal("1100", Text("EventBattleResult/characterBTotalFans"));
            // SP drops from 100 to 80, so one event battle costs 20 here.
            Assert.Equal("80", Text("EventBattleResult/SPNum"));
            Assert.Null(host.Find("EventBattleResult/toShop"));
            Assert.Equal(string.Format(LanguageJP.EVENT_BATTLE_RESULT_FEVER_TIME, "スター"), Text("EventBattleResult/EventFeverTime/fevertimeDesc"));
            // fever_end_at is compared with the server clock, so it lies ahead right after the
            // win.
            Assert.True(player.events[EVENT].event_character_list.Single().fever_end_at > host.Server.Clock());

            host.Tap("EventBattleResult/BackBtn");
            host.Wait(2);
            // Back fetches the opponents again: the first of the old list drops out, the others
            // move up and a new one ends the list.
            Assert.Equal(new[] { "はるか 池田", "ことね 橋本", "つむぎ 石川", "すず 前田" }, Opponents().Select(o => o.nameText.text));
            // Right after the start the fever timer reads 29 minutes and some seconds.
            Assert.StartsWith("29:", Text("EventBattle/EventBattleInfo/feverTimeScript/timeText"));
            Assert.True(host.Find("EventBattleInfo/combow/StarMax/starOn").GetComponent<Image>().enabled);

            // During the fever the win gives +200 instead of +100, shown as +100UP!, and the total
            // becomes 100 + 200 = 300.
            Fight("はるか 池田");
            Assert.Equal("+200", Text("EventBattleResult/characterAFansAdd"));
            Assert.Equal("+100UP!", Text("EventBattleResult/upPointText"));
            Assert.Equal(300, player.events[EVENT].total_point);
        }

        [Fact]
        public void J33_TheRankingPagesThroughEveryoneByTheirEventPointsAndShowsTheOwnRank()
        {
            // 500 points place the player fourth among the server's ranking entries.
            Enter(p => p.events[EVENT].total_point = 500);
            host.Tap("EventMyPage/rankingButton");
            host.Wait(1);
            Assert.Equal("星降るファッションショー ランキング", Text("EventRanking/title"));
            // The first page shows five names and has no previous button.
            Assert.Equal(new[] { "すず 前田", "みさき 森", "はるか 池田", "花子 山田", "ことね 橋本" }, RankingNames());
            Assert.Null(host.Find("EventRanking/prevBtn"));

            host.Tap("EventRanking/oneSelfRankingBtn");
            Assert.Equal("4", Text("EventRankingOwnDetail/eventRankingValue"));
            Assert.Equal("500", Text("EventRankingOwnDetail/eventPointValue"));
            host.Tap("EventRankingOwnDetail/closeBtn");

            // The next page holds the remaining two entries; its second row shows rank 7, and the
            // next button is gone.
            host.Tap("EventRanking/nextBtn");
            host.Wait(1);
            Assert.Equal(new[] { "つむぎ 石川", "ひより 藤田" }, RankingNames());
            Assert.Equal("7", Text("EventRanking/grid/itemBase1/EventRankingThumb/playerRankingValue"));
            Assert.Null(host.Find("EventRanking/nextBtn"));
            Assert.NotNull(host.Find("EventRanking/prevBtn"));
        }

        [Fact]
        public void J34_AChapterPlaysToItsPointCheckpointWhosePointsOpenTheNextChapterAndItsAvatarCheckpoint()
        {
            // 300 points and the dress cover both the first chapter's point checkpoint and the
            // second chapter's avatar checkpoint.
            Enter(p => { p.events[EVENT].event_character_list[0].point = 300; Give(p, STAR_DRESS); });
            host.Tap("EventMyPage/scenarioButton");
            host.Wait(1);
            Assert.Equal("第1話 スカウト", Text("EventTicketCheck/chapterTitle"));
            Assert.Equal("第1話（全3話）", Text("EventTicketCheck/process"));

            // A ticket plays the chapter; after four seconds the scenario is over and point
            // checkpoint 8001 is reached.
            host.Tap("EventTicketCheck/container/EventTicketUseBtn");
            host.Wait(4);
            Assert.Null(host.Find("Scenario"));
            Assert.Equal("300", Text("EventNormalCheckPoint/achieveFan"));
            Assert.Equal(8001, player.events[EVENT].progress[HIKARU].m_check_point_id);
            // Going to MyPage from the checkpoint shows the chapter bonus, which is also sent to
            // the present box.
            host.Tap("EventNormalCheckPoint/mypageBtn");
            host.Wait(2);
            Assert.Equal("SPドリンク", Text("ChapterBonusItemDlg/name"));
            Assert.Equal("チャプターボーナス", player.present_box_list.Last().title);
            host.Tap("ChapterBonusItemDlg/closeBtn");
            host.Tap("EventMyPage/scenarioButton");
            host.Wait(2);
            // Back at the checkpoint, check passes it with the 300 points and opens chapter 2.
            host.Tap("EventNormalCheckPoint/checkButton");
            host.Wait(5);
            Assert.Equal("第2話 はじめての衣装", Text("EventTicketCheck/chapterTitle"));

            host.Tap("EventTicketCheck/container/EventTicketUseBtn");
            host.Wait(4);
            // Chapter 2 ends at an avatar checkpoint that asks for the dress.
            Assert.Equal("星屑のドレス", Text("EventAvatarCheckPoint/coinContainer/AvatarCheckMaterialThumb/itemName"));
            host.Tap("EventAvatarCheckPoint/coinContainer/AvatarCheckMaterialThumb");
            host.Wait(1);
            // The avatar button leads to dress-up, where the dress is worn and saved before going
            // back.
            host.Tap("AvatarAchieveCheckPoint/avatarBtn");
            host.Wait(1);
            host.Tap("Event_Card_Page/bodyToggle");
            host.Tap("Event_Card_Page/grid/avatarMakingThumb_8011");
            host.Tap("EventAvatarEdit/saveBtn");
            host.Wait(1);
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Tap("EventAvatarEdit/backBtn");
            host.Wait(1);
            // Back on the checkpoint, the message confirms the dress is worn, so check passes.
            Assert.Equal(LanguageJP.STORYPAGE_AVATARCHECK_ACHIEVE_MESSAGETEXT_USEAVATAR, Text("AvatarAchieveCheckPoint/messageText"));
            host.Tap("AvatarAchieveCheckPoint/checkBtn");
            host.Wait(5);

            Assert.Equal("第3話 ショーの前夜", Text("EventTicketCheck/chapterTitle"));
            // Passing the avatar checkpoint opens chapter 3 and resets the checkpoint id to 0.
            Assert.Equal(0, player.events[EVENT].progress[HIKARU].m_check_point_id);
        }

        [Fact]
        public void J34_TheDressWornAtTheFinalCheckpointChoosesTheEndingWhoseLastChapterEndsTheStory()
        {
            // Progress is set straight to final checkpoint 8003 at chapter index 4, with the dress
            // already worn.
            Enter(p =>
            {
                Give(p, STAR_DRESS);
                p.events[EVENT].event_character_list[0].body_m_avatar_material_id = STAR_DRESS;
                CurrentEventCharacterProgress progress = p.events[EVENT].progress[HIKARU];
                progress.m_event_chapter_index = 4;
                progress.m_check_point_id = 8003;
                progress.event_status = GameServer.Api.Events.FINAL_CHECK;
            });
            host.Tap("EventMyPage/scenarioButton");
            host.Wait(1);
            Assert.Equal("ショーで着るドレスを選ぼう", Text("EventFinalCheckPoint/MessageTipText"));
            host.Tap("EventFinalCheckPoint/readBtn");
            // Reading ends the choice after a confirm dialog.
            Assert.Equal(LanguageJP.EVENT_END_CONFIRM_DLG, Text("ConfirmDlg/textField"));
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(4);

            // The worn dress picks this ending, whose second chapter is the last of two.
            Assert.Equal("スターEND 後編", Text("EventTicketCheck/chapterTitle"));
            Assert.Equal("第2話（全2話）", Text("EventTicketCheck/process"));
            host.Tap("EventTicketCheck/container/EventTicketUseBtn");
            host.Wait(4);
            // Playing the last chapter marks the character as finished on the server.
            Assert.Equal(1, player.events[EVENT].event_character_list[0].has_finished);

            // Tapping the end page returns to the event page, where the clear button replaces the
            // scenario button.
            Assert.True(host.Tap("EventScenarioEndPage"));
            host.Wait(1);
            Assert.NotNull(host.Find("EventMyPage/scenarioClearButton"));
            Assert.Null(host.Find("EventMyPage/scenarioButton"));
        }

        [Fact]
        public void AnEventNotYetOpenShowsItsPreviewPageAndCannotBeEntered()
        {
            // With the event's information row removed, the banner leads to the 8002 preview page.
            ToMyPage(p => host.Server.Master.Rows("information").Single(r => (int)r["id"] == EVENT).Remove());
            host.Tap("MyPage/pickupBanner/button");
            host.Wait(2);
            Assert.EndsWith("/event/8002_before.html", Url());
            Assert.Null(host.FindScript<Game.Events.Prologue.EventCharacterSelect>());
            // No character selection and no event on the server: the event cannot be entered.
            Assert.Empty(player.events);
        }

        [Fact]
        public void AnEventThatHasEndedSendsThePlayerBackToMyPage()
        {
            Enter(p => { });
            // After entry, the master end time is set in the past, so the battle button leads back
            // to MyPage instead of EventBattle.
            host.Server.Master.Row("m_events", EVENT)["end_at"] = "2020-12-31 23:59:59";
            host.Tap("EventMyPage/battleButton");
            host.Wait(2);
            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
            Assert.Null(host.FindScript<EventBattle>());
        }

        [Fact]
        public void ACheckpointWithoutEnoughPointsOffersTheBattleInsteadOfPassing()
        {
            Enter(p =>
            {
                // 200 points are not enough for checkpoint 8001 at chapter index 2, so the check
                // button is missing.
                p.events[EVENT].event_character_list[0].point = 200;
                p.events[EVENT].progress[HIKARU].m_event_chapter_index = 2;
                p.events[EVENT].progress[HIKARU].m_check_point_id = 8001;
            });
            host.Tap("EventMyPage/scenarioButton");
            host.Wait(1);
            Assert.Equal("200", Text("EventNormalCheckPoint/currentFan"));
            Assert.Equal(string.Format(LanguageJP.EVENT_CHECK_POINT_WARNING, "スター"), Text("EventNormalCheckPoint/warningText"));
            Assert.Null(host.Find("EventNormalCheckPoint/checkButton"));

            host.Tap("EventNormalCheckPoint/battleBtn");
            host.Wait(1);
            Assert.NotNull(host.FindScript<EventBattle>());
            // Going to battle from the checkpoint leaves its id as it was.
            Assert.Equal(8001, player.events[EVENT].progress[HIKARU].m_check_point_id);
        }

        [Fact]
        public void AnEventBattleWithTooLittleSpAndNoSpItemOffersTheShopAndFightsNoOne()
        {
            Enter(p =>
            {
                // 10 SP is below the 20 one event battle costs in J32; recovery is counted from
                // the server clock.
                p.player.player_login_info.sp = 10;
                p.player.player_login_info.recover_sp_start_at = host.Server.Clock();
                // The GOLD items are removed before sign-in; the shortage dialog below is what the
                // client then shows.
                p.player_item_list.RemoveAll(i => i.item_type == (int)Game.Common.GlobalData.ItemType.GOLD);
            });
            host.Tap("EventMyPage/battleButton");
            host.Wait(2);
            // Taps the first opponent by its path.
            host.Tap("EventBattle/customerAvatarImageParent/CustomerAvatarImage/button");
            host.Wait(0.5f);
            Assert.NotNull(host.FindScript<Game.Main.Battle.LPShortageDlg>());
            Assert.Null(host.Find("BattleVSConfirm"));
            // The server counted no battle.
            Assert.Equal(0, player.events[EVENT].event_character_list[0].battle_num);
        }

        // the battle with this opponent, to its result; what the VS confirm said of the opponent
        private string Fight(string opponent)
        {
            // Taps the opponent by its shown name; Single throws on a missing or doubled name.
            PointerInput.Tap(Opponents().Single(o => o.nameText.text == opponent).button.gameObject);
            host.Wait(0.5f);
            // Read before the start tap, while the VS confirm is still up.
            string versus = Text("BattleVSConfirm/opponentName");
            host.Tap("BattleVSConfirm/startVSBtn");
            host.Wait(1);
            // The event battle goes through BattlePK, which needs its own tap before the result.
            host.Tap("BattlePK/button");
            host.Wait(1);
            return versus;
        }

        private CustomerAvatarImage[] Opponents()
        {
            return UnityEngine.Object.FindObjectsOfType<CustomerAvatarImage>().Where(o => o.transform.parent.name == "customerAvatarImageParent").ToArray();
        }

        private string[] RankingNames()
        {
            // Only active thumbnails count, so inactive rows are not read as names.
            return UnityEngine.Object.FindObjectsOfType<Game.Main.Ranking.EventRankingThumb>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.playerName.text).ToArray();
        }

        private string Url()
        {
            // Splitting on '?' keeps only the part before the query string.
            return host.FindScript<WebViewObject>().Url.Split('?')[0];
        }

        /// <summary>
        /// The player entered with 星野 ヒカル (on the server), then from MyPage's banner to the event page.
        /// </summary>
        private void Enter(Action<PlayerState> setup)
        {
            // The entry goes through the server's Events.Entry with a Request built from the
            // host's server, state, master data and clock, before sign-in.
            ToMyPage(p =>
            {
                Request request = new Request { Server = host.Server, State = host.Server.State, Master = host.Server.Master, Now = host.Server.Clock(), Player = p };
                request.Body = new JObject { ["m_event_id"] = EVENT, ["m_event_character_id"] = HIKARU };
                GameServer.Api.Events.Entry(request);
                // setup runs after the entry, so it can edit the entered event's characters and
                // progress.
                setup(p);
            });
            // With the entry done, the banner goes straight to the event page.
            host.Tap("MyPage/pickupBanner/button");
            host.Wait(2);
            Assert.NotNull(host.FindScript<Game.Events.MyPage.EventMyPage>());
        }

        private void ToMyPage(Action<PlayerState> setup)
        {
            // Boots a new host from the fixture's registered player; Dispose deletes its data
            // directory.
            host = registered.Boot();
            player = host.Server.State.players.Values.Single();
            setup(player);
            TutorialController.getInstance().isTutorialUser = false;
            // EventInstance is a singleton kept across tests, so its current event is reset before
            // sign-in.
            EventInstance.GetInstance().currentEventId = 0;
            host.Tap("startButton");
            host.Wait(5);
            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
        }

        private static void Give(PlayerState p, params int[] materials)
        {
            foreach (int material in materials)
            {
                // The 90000 + material ids keep given items apart; RUNWAY gets type 16 and the
                // others 10, the types DataLayerTests sorts under Background and Body.
                p.player_item_list.Add(new PlayerItem { id = 90000 + material, m_avatar_material_id = material, item_type = material == RUNWAY ? 16 : 10, num = 1 });
            }
        }

        private string Text(string path)
        {
            // Expects an object with a Text component at the path.
            return host.Find(path).GetComponent<Text>().text;
        }
    }
}
