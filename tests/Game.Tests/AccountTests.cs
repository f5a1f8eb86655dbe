/*
 * Drives the game's UI through a GameHost booted from the shared RegisteredPlayer fixture, then
 * checks both on-screen text and the server's PlayerState, which the tests also change directly
 * before and during a run. Each test first calls ToMenu, ToStatus or ToRanking. Each of these goes
 * through Boot, which assigns host and player, applies the setup delegate to the server's only
 * player before the start button is tapped, and opens the side menu. Dispose reads host, so every
 * test has to reach Boot. The tutorial flag lives on a singleton and Boot forces it to false, so
 * it is captured when the class is built and restored on dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Language;
using Game.Common.Sound;
using Game.Main.Album;
using Game.Main.Ranking;
using Game.StartSplash;
using Game.Tutorial;
using Game.Util;
using GameServer;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Account, menu, status and ranking (J4-J8, J28, J29) from the header's side menu of a registered player who
    /// has chosen a character, against the server stand-in.
    /// </summary>
    public class AccountTests : IDisposable, IClassFixture<RegisteredPlayer>
    {
        /// <summary>
        /// Migration code given to the second player in OtherPlayer and typed into the migration
        /// form. It also serves as the ID a migration attempt is made against.
        /// </summary>
        private const int OTHER_CODE = 123456789;
        private readonly RegisteredPlayer registered;
        /// <summary>
        /// Read when xUnit constructs the class for each test, which happens before Boot overwrites
        /// the flag.
        /// </summary>
        private readonly bool wasTutorialUser = TutorialController.getInstance().isTutorialUser;
        /// <summary>
        /// Both stay null until Boot runs. After Boot, player is the same object the server holds,
        /// so changes to it are what the server serves.
        /// </summary>
        private GameHost host;
        private PlayerState player;

        public AccountTests(RegisteredPlayer registeredPlayer)
        {
            registered = registeredPlayer;
        }

        /// <summary>
        /// The host is disposed before its data directory is deleted. host.DataDir is still read
        /// after Dispose to find the directory.
        /// </summary>
        public void Dispose()
        {
            host.Dispose();
            // Recursive delete of everything under this host's data directory.
            Directory.Delete(host.DataDir, true);
            TutorialController.getInstance().isTutorialUser = wasTutorialUser;
        }

        [Fact]
        public void J6_TheOptionSlidersAreSavedAndAppliedAndTheMenuOpensItsPagesAndWebViews()
        {
            ToMenu();
            // A player without debug_player set gets no test button. Compare the debug-player
            // test, which finds it.
            Assert.Null(host.Find("Menu/testBtn"));
            host.Tap("Menu/optionBtn");
            host.Wait(1);
            // Before any change the BGM slider shows 50.
            Assert.Equal("50", Text("Option/BGMValue"));
            // Type returns whether the input was accepted. Here that confirms the slider exists.
            Assert.True(host.Type("Option/BGMSlider", "30"));
            host.Type("Option/SESlider", "70");
            host.Type("Option/VoiceSlider", "0");
            Assert.Equal("30", Text("Option/BGMValue"));
            // Volumes are saved as 0-100 integers in PlayerPrefs. The -1 default makes a key that
            // was never written fail the assertion instead of reading as 0.
            Assert.Equal(new[] { 30, 70, 0 }, new[] { "BGM_VOLUME", "SE_VOLUME", "VOICE_VOLUME" }.Select(k => PlayerPrefs.GetInt(k, -1)));
            // The sound settings apply the slider value divided by 100, for example 30 becomes
            // 0.3f.
            Assert.Equal(new[] { 0.3f, 0.7f, 0f }, new[] { SoundType.BGM, SoundType.SE, SoundType.VOICE }.Select(SoundDto.GetInstance().GetVolume));
            host.Tap("Option/backBtn");
            host.Wait(1);

            host.Tap("Menu/termsOfUseBtn");
            host.Wait(1);
            host.Tap("TermOfService/economicLawBtn");
            host.Wait(0.5f);
            Assert.Equal(LanguageJP.WEBVIEW_TITLE_FUNDS_LAW, Text("WebViewDlg/titleText"));
            // StartsWith is used because the web view URL can carry more after the page name.
            Assert.StartsWith(host.Server.Url + "/webview/funds_law.html", host.FindScript<WebViewObject>().Url);
            host.Tap("WebViewDlg/closeBtn");
            host.Tap("TermOfService/backBtn");
            host.Wait(1);
            // Each pair is a Menu button and the web page it should open. The feedback page's URL
            // carries this player's device_id as its query.
            foreach (string[] page in new[] { new[] { "informBtn", "notice.html" }, new[] { "fAQBtn", "faq.html" },
                new[] { "feedbackBtn", "contact.html?id=" + player.player.device_id }, new[] { "creditsBtn", "credit.html" } })
            {
                Assert.True(host.Tap("Menu/" + page[0]));
                host.Wait(0.5f);
                Assert.StartsWith(host.Server.Url + "/webview/" + page[1], host.FindScript<WebViewObject>().Url);
                host.Tap("WebViewDlg/closeBtn");
            }

            host.Tap("Menu/ageConfirmBtn");
            // Choosing the middle age button stores age_range 2 on the server player and then
            // shows the shop's age-check dialog.
            host.Tap("AgeConfirmMenu/middleBtn");
            host.Wait(1);
            Assert.Equal(2, player.player.age_range);
            Assert.Equal(LanguageJP.SHOP_AGE_CHECK_TITLE, Text("ConfirmDlg/title"));
        }

        [Fact]
        public void ADebugPlayersMenuHasTheTestButtonToTheScenarioTestPage()
        {
            // Marks the player as a debug player before sign-in, which makes the test button
            // appear.
            ToMenu(p => p.player.debug_player = 1);
            Assert.True(host.Tap("Menu/testBtn"));
            host.Wait(1);
            Assert.NotNull(host.FindScript<Game.Main.Menu.ScenarioTest>());
        }

        [Fact]
        public void J4_APasswordIsSetAndAnotherPlayersIdAndPasswordMoveThatPlayerHere()
        {
            ToMenu();
            host.Tap("Menu/inputDataBtn");
            host.Wait(1);
            host.Tap("ChangeDevice/changePasswd");
            // The popup shows the player's migration code with thousands separators, for example
            // 123456789 becomes "123,456,789".
            Assert.Equal(player.player.migration_code.ToString("#,0"), Text("ChangeDevicePopup/ID"));
            // An eight-character password. Compare the five-character one that the next test shows
            // being refused.
            host.Type("ChangeDevicePopup/inputPasswd", "himitsu1");
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(1);
            Assert.Equal(LanguageJP.MENU_CHANGE_DEVICE_FIRSTLOGIN_TITLE, Text("ConfirmDlg/title"));
            // has_pw is read from the server's own state, so this proves the password reached the
            // server.
            Assert.True(player.player.has_pw);
            host.Tap("ConfirmDlg/container/YesBtn");

            PlayerState other = OtherPlayer();
            // Sets tutorial bits on the other player. After migration the client's tutorial value
            // must match them, which shows the client loaded that player's data.
            other.tutorial_status = TutorialController.MAIN | TutorialController.SCENARIO_STEP | TutorialController.AVATAR_EDIT_STEP;
            // "secret99" is the password OtherPlayer stores, so this migration succeeds.
            Migrate(OTHER_CODE.ToString(), "secret99");
            Assert.Equal(LanguageJP.MENU_CHANGE_DEVICE_MIGRATE_SUCCESS_TITLE, Text("ConfirmDlg/title"));
            Assert.Equal(other.tutorial_status, TutorialController.getInstance().currentTutorialValue);
            host.Tap("ConfirmDlg/container/YesBtn");
            // After a successful migration the game returns to the title screen. Starting again
            // signs in as the migrated player.
            host.Wait(5);
            Assert.True(GameHost.TitleUp());
            host.Tap("startButton");
            host.Wait(5);

            // The header now shows the other player's first and last name as set in OtherPlayer.
            Assert.Equal("ゆい 田中", Text("Header/playerName"));
            Assert.Equal(other.uuid, AppSystemInfo.GetPlayerUuid());
            Assert.Equal(other.player.device_id, AppSystemInfo.GetPlayerDeviceId());
            // OtherPlayer gives the other player a fresh device id. This check guards that the
            // device-id comparison above actually means something.
            Assert.NotEqual(player.player.device_id, other.player.device_id);
        }

        [Fact]
        public void AShortPasswordIsNotSetAndAWrongOneMovesNoPlayer()
        {
            ToMenu();
            host.Tap("Menu/inputDataBtn");
            host.Wait(1);
            host.Tap("ChangeDevice/changePasswd");
            // A five-character password is refused with the password-length message, and has_pw
            // stays false.
            host.Type("ChangeDevicePopup/inputPasswd", "abc12");
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(1);
            Assert.Equal(LanguageJP.PASSWORD_COUNTUSE_MAINTEXT, Text("ConfirmDlg/textField"));
            Assert.False(player.player.has_pw);
            host.Tap("ConfirmDlg/container/YesBtn");

            PlayerState other = OtherPlayer();
            string otherDevice = other.player.device_id;
            // The password differs from the one OtherPlayer stores, so the migration must fail.
            Migrate(OTHER_CODE.ToString(), "secret98");

            Assert.Equal(LanguageJP.MENU_CHANGE_DEVICE_MIGRATE_FAILURE_CONTENT, Text("ConfirmDlg/textField"));
            // Neither the other player's record nor this client's device id may change on a failed
            // migration.
            Assert.Equal(otherDevice, other.player.device_id);
            Assert.Equal(player.player.device_id, AppSystemInfo.GetPlayerDeviceId());
        }

        [Fact]
        public void J7_APreRegistrationCodeSendsItsRewardToThePresentBox()
        {
            ToMenu();
            // SendCode returns null when no ConfirmDlg appeared, which is the success path here.
            Assert.Null(SendCode("PREREG0001"));
            Assert.Equal(LanguageJP.MENU_BEFORELOGIN_CHECKNUM_SUCCESS_MAINTEXT, Text("BeforeLoginSuccessDlg/mainText"));
            host.Tap("BeforeLoginSuccessDlg/gotoPresentBtn");
            host.Wait(2);
            Assert.Contains(host.Find("PresentBoxTemp/grid").GetComponentsInChildren<Text>(), t => t.text == "事前登録特典");
            // Single also checks that reward 7001 makes exactly one present-box entry, holding 3.
            Assert.Equal(3, player.present_box_list.Single(p => p.m_reward_id == 7001).num);
        }

        [Fact]
        public void ASerialCodeTooShortUnknownExpiredUsedOrASecondOneIsRefusedWithItsReason()
        {
            ToMenu();
            // A nine-character code brings up no ConfirmDlg and leaves the check dialog open. It
            // has to be closed before SendCode taps the menu button again.
            Assert.Null(SendCode("PREREG001"));
            Assert.NotNull(host.Find("BeforeLoginCheckDlg"));
            host.Tap("BeforeLoginCheckDlg/closeBtn");
            // Each code maps to its own refusal text: an unknown code, then an expired one.
            Assert.Equal(LanguageJP.MENU_BEFORELOGIN_CHECKNUM_FAIL_MAINTEXT_FAIL, SendCode("PREREG9999"));
            Assert.Equal(LanguageJP.MENU_BEFORELOGIN_CHECKNUM_FAIL_MAINTEXT_TIMEOUT, SendCode("PREREG2019"));
            // Redeeming this code first sets up the next two refusals. The same code sent again is
            // refused as already received, and another code is refused because one reward was
            // already received.
            SendCode("PREREG0001");
            host.Tap("BeforeLoginSuccessDlg/closeBtn");
            Assert.Equal(LanguageJP.MENU_BEFORELOGIN_CHECKNUM_FAIL_MAINTEXT_RECEIVED, SendCode("PREREG0001"));
            Assert.Equal(LanguageJP.MENU_BEFORELOGIN_CHECKNUM_FAIL_REPEAT_RECEIVED, SendCode("PREREG0002"));
            // However many codes were sent, reward 7001 reached the present box only once.
            Assert.Single(player.present_box_list, p => p.m_reward_id == 7001);
        }

        [Fact]
        public void J8_ThePurchaseHistoryListsTheCoinPurchasesNewestFirst()
        {
            ToMenu();
            host.Tap("Menu/purchaseHistoryBtn");
            host.Wait(1);
            // With no purchases, the list shows only its empty-list placeholder.
            Assert.Equal(LanguageJP.MENU_PURCHASEHITEM_NULLTEXT, Text("PurchaseHistoryItem_null/nullText"));
            host.Tap("PurchaseHistory/backBtn");
            host.Wait(1);
            // Server clock in seconds. The first purchase is made one hour (3600 s) older than the
            // second.
            int now = host.Server.Clock();
            // Added straight to the server state after the first visit. Reopening the page fetches
            // them fresh.
            player.player_purchase_info.Add(new PlayerPurchaseInfo { py_money = 1200, coin = 100, py_create_time = now - 3600 });
            player.player_purchase_info.Add(new PlayerPurchaseInfo { py_money = 6000, coin = 500, py_create_time = now });

            host.Tap("Menu/purchaseHistoryBtn");
            host.Wait(1);

            // The newest purchase (500 coins, at now) is item 1, and the older ¥1200 one is item
            // 2.
            Assert.Equal("コイン×500", Text("PurchaseHistoryItem_1/itemName"));
            Assert.Equal("¥1200", Text("PurchaseHistoryItem_2/itemCost"));
            // The expected format has three spaces between date and time, matching what the list
            // shows.
            Assert.Equal(DateTimeUtil.TimestampToDateTime(now).ToString("yyyy-MM-dd   HH:mm:ss"), Text("PurchaseHistoryItem_1/itemBuyTime"));
        }

        [Fact]
        public void J5_TheStatusShowsEachCharacterAndTeamAndANewNameReachesTheHeader()
        {
            // Changes character entries of the current group before sign-in: character 1 at level
            // 2 with 150 experience, and character 2 with 40 favor.
            ToStatus(p =>
            {
                Character(p, 1).experience_point = 150;
                Character(p, 1).level = 2;
                Character(p, 2).favor_point = 40;
            });
            // Expected level, experience, skill and next-level values for character 1 as shown on
            // the status page.
            Assert.Equal(new[] { "2", "150", "20", "150" }, new[] { "levelText", "expNum", "skillNum", "nextLevelEXPNum" }.Select(t => Text("Status/" + t)));
            host.Tap("Status/tabs/chara2_Btn");
            // Character 2's favor is shown as a percentage: 40 becomes "40%".
            Assert.Equal(new[] { "1", "0", "40%" }, new[] { "levelText", "expNum", "characterFavorValue" }.Select(t => Text("Status/" + t)));
            host.Tap("Status/tabs/chara3_Btn");
            Assert.Equal(new[] { "天城 翔", "柊 蓮", "神崎 湊" }, new[] { 1, 2, 3 }.Select(i => Text("Status/tabs/chara" + i + "_Btn/label")));
            // The team button swaps all three tab labels to another team's characters.
            host.Tap("Status/changeTeamBtn");
            Assert.Equal(new[] { "朝比奈 奏", "如月 律", "白石 陽" }, new[] { 1, 2, 3 }.Select(i => Text("Status/tabs/chara" + i + "_Btn/label")));
            host.Tap("Status/profileBtn");
            // The profile dialog is checked through the name of the sprite it shows.
            Assert.Equal("chara04_Detail", host.FindScript<ChooseCharacterDetailConfirmDlg>().characterDetail.sprite.name);
            host.Tap("ConfirmDlg/CloseBtn");

            host.Tap("Status/changNameBtn");
            // Only the first name is typed. The last name stays, and the header shows first name,
            // a space, then last name.
            host.Type("ChangeNameDlg/firstNameInp", "さくら");
            host.Tap("ChangeNameDlg/changeConfirmBtn");
            host.Wait(1);
            Assert.Equal("さくら 山田", Text("Header/playerName"));
            Assert.Equal("さくら 山田", Text("Status/userName"));
            Assert.Equal("さくら", player.player.first_name);
            host.Tap("ConfirmDlg/container/YesBtn");
            // Resubmitting the current name and submitting an empty one must both fail to produce
            // the success message. ?. makes a missing dialog read as null, which also passes.
            foreach (string firstName in new[] { "さくら", "" })
            {
                host.Tap("Status/changNameBtn");
                host.Type("ChangeNameDlg/firstNameInp", firstName);
                host.Tap("ChangeNameDlg/changeConfirmBtn");
                host.Wait(1);
                Assert.NotEqual("ユーザー名を変更しました", host.Find("ConfirmDlg/textField")?.GetComponent<Text>().text);
                host.Tap("ConfirmDlg/container/YesBtn");
            }
            // The server's first name is unchanged by the two failed attempts.
            Assert.Equal("さくら", player.player.first_name);

            host.Tap("Status/completeSheetBtn");
            host.Wait(1);
            Assert.NotNull(host.FindScript<EndingCompleteSheet>());
        }

        [Fact]
        public void ANameOfSixLettersOrWithAnNgWordIsRefused()
        {
            ToStatus(p => { });
            // Pairs of a last name and its expected error: a six-character name is too long, and
            // the second contains a word on the NG list.
            foreach (string[] name in new[] { new[] { "さくらこさん", LanguageJP.NAMEENTRY_NAME_OVERLENGTH_CONTENT }, new[] { "ばか", LanguageJP.NG_WORD_ERROR_CONTENT } })
            {
                host.Tap("Status/changNameBtn");
                host.Type("ChangeNameDlg/lastNameInp", name[0]);
                host.Tap("ChangeNameDlg/changeConfirmBtn");
                host.Wait(1);
                Assert.Equal(name[1], Text("ConfirmDlg/textField"));
                // Both the error dialog and the name dialog are closed so the next pass starts
                // from the status page.
                host.Tap("ConfirmDlg/CloseBtn");
                host.Tap("ChangeNameDlg/closeBtn");
            }
            // The header and the server keep the original name after both refusals.
            Assert.Equal("花子 山田", Text("Header/playerName"));
            Assert.Equal("山田", player.player.last_name);
        }

        [Fact]
        public void J28_TheFanRankingShowsThisMonthAndTheTotalWithTheirDetails()
        {
            // Gives character 1 500 experience, which counts as this month's fans for a newly
            // created player and puts them first in the month list.
            ToRanking(p => Character(p, 1).experience_point = 500);
            Assert.Equal(new[] { "花子 山田", "えみ 吉田", "まい 小林", "ゆな 加藤", "りな 山口" }, Names("RankingCurrentMonth"));
            // The current-month page has no previous button. Only the last-month page has one, and
            // it leads back here.
            Assert.Null(host.Find("Ranking/prevBtn"));
            // itemBase1 is the second row, holding 400 fans.
            Assert.Equal("400", Text("RankingCurrentMonth/grid/itemBase1/RankingThumb/playerRankingValue"));

            host.Tap("RankingCurrentMonth/grid/itemBase1/RankingThumb/avatarContainer");
            // The detail for the second row shows that player's name, level, total and this
            // month's fans.
            Assert.Equal(new[] { "えみ 吉田", "3", "600", "400" }, new[] { "playerName", "characterLevel", "totalExpsValue", "currentFansValue" }.Select(t => Text("RankingFansItemDetail/" + t)));
            host.Tap("RankingFansItemDetail/closeBtn");
            host.Tap("Ranking/myRankingBtn");
            // This player is first this month with 500, but fourth in the total ranking with the
            // same 500.
            Assert.Equal(new[] { "500", "1", "500", "4" }, new[] { "currentMonthFans", "currentMonthRanking", "totalExps", "totalRanking" }.Select(t => Text("RankingFansOwnDetail/" + t)));
            host.Tap("RankingFansOwnDetail/closeBtn");

            host.Tap("Ranking/tabs/Total_Btn");
            host.Wait(1);
            Assert.Equal(new[] { "まい 小林", "ゆな 加藤", "えみ 吉田", "花子 山田", "りな 山口" }, Names("RankingTotal"));
            // The top total is shown with a thousands separator, so 2400 becomes "2,400".
            Assert.Equal("2,400", Text("RankingTotal/grid/itemBase0/RankingThumb/playerRankingValue"));
        }

        [Fact]
        public void TheLastMonthPageRanksAnOlderPlayerByTheFansWonSinceTheMonthBegan()
        {
            ToRanking(p =>
            {
                // Backdates account creation by 40 days (3,456,000 seconds), so the player existed
                // before the month began.
                p.player.created_at -= 40 * 24 * 60 * 60;
                Character(p, 1).experience_point = 500;
            });
            Assert.True(host.Tap("Ranking/nextBtn"));
            host.Wait(1);
            // The last-month page lists three players, with this player in the third row at rank
            // 8. That page has no next button.
            Assert.Equal(new[] { "あや 井上", "ちか 木村", "花子 山田" }, Names("RankingCurrentMonth"));
            Assert.Equal("8", Text("RankingCurrentMonth/grid/itemBase2/RankingThumb/rankingNumValue"));
            Assert.Null(host.Find("Ranking/nextBtn"));

            // Adds 15 experience on the server after the page loaded, so the next fetch sees it.
            Character(player, 1).experience_point += 15;
            host.Tap("Ranking/prevBtn");
            host.Wait(1);
            host.Tap("Ranking/myRankingBtn");
            // For this older player only the 15 gained since the month began count this month,
            // putting them seventh. The total shows 500 + 15 = 515.
            Assert.Equal(new[] { "15", "7", "515" }, new[] { "currentMonthFans", "currentMonthRanking", "totalExps" }.Select(t => Text("RankingFansOwnDetail/" + t)));
            Assert.Null(host.Find("Ranking/prevBtn"));
            Assert.NotNull(host.Find("Ranking/nextBtn"));
        }

        [Fact]
        public void J29_AnEntrantPagesThroughTheResultsAndVotesForAnother()
        {
            ToRanking(p => { });
            host.Tap("Ranking/voteRankingBtn");
            host.Wait(1);
            // Entry is a tap on the entry button plus confirmation. Afterwards the entry button's
            // Button component is disabled.
            Assert.True(host.Tap("RankingVoteTop/voteEntryBtn"));
            host.Tap("RankingVoteEntryDlg/entryConfirmBtn");
            host.Wait(1);
            Assert.Equal("投票する", Text("VoteJionFinishDlg/confirmBtn/Text"));
            Assert.False(host.Find("RankingVoteTop/voteEntryBtn").GetComponent<Button>().enabled);
            host.Tap("VoteJionFinishDlg/closeBtn");

            host.Tap("RankingVoteTop/rankingBtn");
            host.Wait(1);
            // Results come five to a page. The second page holds the last two, with this player
            // last and no next button.
            Assert.Equal(new[] { "まい 小林", "えみ 吉田", "ゆな 加藤", "りな 山口", "なな 松本" }, Names("RankingVoteResult"));
            host.Tap("RankingVoteResult/nextBtn");
            host.Wait(1);
            Assert.Equal(new[] { "あや 井上", "花子 山田" }, Names("RankingVoteResult"));
            Assert.Null(host.Find("RankingVoteResult/nextBtn"));
            host.Tap("RankingVoteResult/ownRankingBtn");
            // The player's own result is zero votes at rank 7.
            Assert.Equal(new[] { "0", "7" }, new[] { "voteRankingNumValue", "voteRankingValue" }.Select(t => Text("RankingVoteOwnDetail/" + t)));
            host.Tap("RankingVoteOwnDetail/closeBtn");
            host.Tap("RankingVoteResult/backBtn");
            host.Wait(1);

            host.Tap("RankingVoteTop/voteBtn");
            host.Wait(1);
            // The vote page shows four distinct entrants and never the player themself. Refreshing
            // keeps four.
            Assert.Equal(4, Entrants().Distinct().Count());
            Assert.DoesNotContain("花子 山田", Entrants());
            host.Tap("RankingVote/refreshBtn");
            host.Wait(1);
            Assert.Equal(4, Entrants().Distinct().Count());
            // One vote earns 50, so the header's money goes from 1,000 to 1,050. The entrant just
            // voted for drops off the list.
            string votedFor = Vote();
            Assert.Equal("1票投票して\n50エルを獲得しました！", Text("VoteSuccessDlg/getMoneyText"));
            Assert.Equal("1,050", Text("Header/moneyNum"));
            Assert.DoesNotContain(votedFor, Entrants());
        }

        [Fact]
        public void ASecondVoteCountsAndEarnsAgainButAVotePastTheDaysRewardsEarnsNothing()
        {
            ToRanking(p => { });
            host.Tap("Ranking/voteRankingBtn");
            host.Wait(1);
            host.Tap("RankingVoteTop/voteBtn");
            host.Wait(1);
            Vote();
            // voteAginBtn returns to the vote list for a second vote.
            host.Tap("VoteSuccessDlg/voteAginBtn");

            Vote();
            // The second vote also earns 50: 1000 + 50 + 50 = 1100.
            Assert.Equal("2票投票して\n50エルを獲得しました！", Text("VoteSuccessDlg/getMoneyText"));
            Assert.Equal(1100, player.player.money);
            host.Tap("VoteSuccessDlg/voteAginBtn");
            // Sets today's vote count on the server past the rewarded votes. The next vote still
            // counts but earns nothing and shows no success dialog.
            player.votes_today = 3;
            // Vote picks the first thumb, so this records the name it is about to vote for, and
            // that entrant's vote count before the vote.
            string third = host.Find("RankingVoteThumb").GetComponent<RankingVoteThumb>().playerName.text;
            int votes = VotesOf(third);
            Vote();

            Assert.Null(host.Find("VoteSuccessDlg"));
            Assert.Equal(1100, player.player.money);
            Assert.Equal(votes + 1, VotesOf(third));
        }

        private string Text(string path)
        {
            // If nothing is found at the path, this throws a null reference instead of returning
            // text.
            return host.Find(path).GetComponent<Text>().text;
        }

        private void Boot(Action<PlayerState> setup)
        {
            // The fixture boots a host on the registered player's data. Single requires the server
            // to hold exactly that one player.
            host = registered.Boot();
            player = host.Server.State.players.Values.Single();
            // setup runs before the start button, so sign-in loads the changed state. The ?. lets
            // ToMenu pass null.
            setup?.Invoke(player);
            // Forced off so the game does not run as a tutorial user. Dispose restores the
            // captured value.
            TutorialController.getInstance().isTutorialUser = false;
            host.Tap("startButton");
            host.Wait(5);
            // Boot ends with the side menu open, which the To... helpers then pick a page from.
            host.Tap("sideMenu/menuBtn");
        }

        private void ToMenu(Action<PlayerState> setup = null)
        {
            // Leaves the Menu page open, which J6, J4, J7 and J8 start from.
            Boot(setup);
            host.Tap("menuList/optionBtn");
            host.Wait(1);
        }

        private void ToStatus(Action<PlayerState> setup)
        {
            Boot(setup);
            host.Tap("menuList/statusBtn");
            host.Wait(1);
        }

        private void ToRanking(Action<PlayerState> setup)
        {
            // Ranking is reached through the status page, so setup runs at the same point as for
            // ToStatus.
            ToStatus(setup);
            host.Tap("Status/rankingBtn");
            host.Wait(1);
        }

        private static PlayerCharacter Character(PlayerState p, int mCharacterId)
        {
            // Single throws if the current group lacks that character id or holds it twice.
            return p.CurrentGroup().player_character_list.Single(c => c.m_character_id == mCharacterId);
        }

        // Another player on the server (a copy of this one's story) whose migration password is set.
        private PlayerState OtherPlayer()
        {
            // A JSON round trip makes a separate copy, so editing other leaves this player's state
            // unchanged.
            PlayerState other = Json.Read<PlayerState>(Json.Write(player));
            other.uuid = Guid.NewGuid().ToString();
            // A new id from the server state. The uuid and device id are also fresh, so the copy
            // does not collide with the player it came from.
            other.player.id = host.Server.State.NewId();
            other.player.device_id = Guid.NewGuid().ToString("N");
            other.player.first_name = "ゆい";
            other.player.last_name = "田中";
            other.player.migration_code = OTHER_CODE;
            other.player.has_pw = true;
            // The password is stored as the Base64 of the UTF-8 bytes of "secret99". Typing
            // "secret99" is the only password that matches it.
            other.password = Convert.ToBase64String(Encoding.UTF8.GetBytes("secret99"));
            // Keyed by uuid like the existing entry, so the server can now find either player.
            host.Server.State.players[other.uuid] = other;
            return other;
        }

        private void Migrate(string id, string password)
        {
            // Starts from the ChangeDevice page that the Menu's inputDataBtn opens.
            host.Tap("ChangeDevice/oldBtn");
            host.Type("ChangeDeviceMigrate/IDInput", id);
            host.Type("ChangeDeviceMigrate/PassInput", password);
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(1);
        }

        // The code typed in the pre-registration dialog and sent: the refusal shown, if any (then closed).
        private string SendCode(string code)
        {
            // Starts by tapping the Menu's button, so the Menu page must be showing and any
            // earlier dialog closed.
            host.Tap("Menu/beforeLoginBtn");
            host.Type("BeforeLoginCheckDlg/numValue", code);
            host.Wait(0.1f);
            host.Tap("BeforeLoginCheckDlg/checkNumBtn");
            host.Wait(1);
            // No ConfirmDlg after the check means the code was accepted. The success dialog, if
            // any, is left open for the caller.
            if (host.Find("ConfirmDlg") == null)
            {
                return null;
            }
            string refusal = Text("ConfirmDlg/textField");
            // The refusal dialog is closed so the next call finds the Menu again.
            host.Tap("ConfirmDlg/container/YesBtn");
            return refusal;
        }

        // The players' names on a ranking page, in order.
        private string[] Names(string page)
        {
            return host.Find(page + "/grid").GetComponentsInChildren<RankingThumb>().Select(t => t.palyerName.text).ToArray();
        }

        private string[] Entrants()
        {
            // Names of the entrants on the vote page, in grid order.
            return host.Find("RankingVote/grid").GetComponentsInChildren<RankingVoteThumb>().Select(t => t.playerName.text).ToArray();
        }

        // A vote for the entrant shown first, confirmed: the entrant's name.
        private string Vote()
        {
            // Find by object name takes the first RankingVoteThumb, and that thumb's avatar is
            // what is tapped next.
            string name = host.Find("RankingVoteThumb").GetComponent<RankingVoteThumb>().playerName.text;
            host.Tap("RankingVoteThumb/avatarContainer");
            host.Tap("VoteConfirmDlg/voteConfirmBtn");
            host.Wait(1);
            return name;
        }

        private int VotesOf(string name)
        {
            // Single requires exactly one vote event on the server and exactly one entry with that
            // name.
            return host.Server.State.vote_entries.Values.Single().Single(v => v.player_name == name).vote_num;
        }
    }
}
