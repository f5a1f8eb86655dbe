/*
 * Drives the whole game through a GameHost from first launch: a test boots a host, registers a
 * player, taps and waits on named UI paths, then checks both the screen and the server's
 * PlayerState and KPI store. Restart imitates a new launch by disposing the host, clearing static
 * singletons in NewProcess and booting again on the same data directory, so a later step sees only
 * what was stored, not what sat in memory. Device-side records are read back from PlayerPrefs,
 * sounds from the SoundPlayer's AudioSources. Dispose puts back the environment variable and the
 * static debug flags, then deletes the data directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Game.Common.Model;
using Game.Common.Sound;
using Game.Main.Shop;
using Game.Tutorial;
using GameServer;
using Host;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Utage;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tutorial, the KPI reports, sound and the debug player's tools (J35-J38), from the program's start.
    /// </summary>
    public class TutorialTests : IDisposable
    {
        /// <summary>
        /// Bitwise OR of the three first-tutorial step flags; J35 expects exactly this status once
        /// both battles are won, and J37 writes it to PlayerPrefs so the restarted game treats the
        /// tutorial as done.
        /// </summary>
        private const int FIRST_TUTORIAL = TutorialController.MAIN | TutorialController.SCENARIO_STEP | TutorialController.AVATAR_EDIT_STEP;

        private GameHost host;
        private PlayerState player;
        /// <summary>
        /// Read once as the instance is built, before any test changes the variable; Dispose and
        /// the failing-report test put this value back so later boots post to the usual address.
        /// </summary>
        private readonly string kpiUrl = Environment.GetEnvironmentVariable("GAME_KPI_URL");

        public TutorialTests()
        {
            // Clears statics left by an earlier test in the same process, so each test starts as a
            // fresh launch would.
            NewProcess();
        }

        public void Dispose()
        {
            // Restored first, since a test may have pointed the variable at an unreachable address
            // and the next Boot reads it.
            Environment.SetEnvironmentVariable("GAME_KPI_URL", kpiUrl);
            // These flags are static and outlive the host, so they are reset here before the next
            // test runs.
            GameConstant.IS_DEBUGPLAYER = false;
            Game.Common.Debug.Debuger.EnableLog = false;
            // Each test must have set host, as it is used here without a null check.
            host.Dispose();
            NewProcess();
            // Deleted last, after the host that used the directory is disposed and the singletons
            // are cleared.
            Directory.Delete(host.DataDir, true);
        }

        [Fact]
        public void J35_ANewPlayerIsLedThroughTheStoryTheDressUpAndTwoBattlesAndTheServerKeepsEachStep()
        {
            // Just after registration the MyPage tutorial overlay is up, but neither its scenario
            // button nor a TutorialMain page is shown yet.
            Register();
            Assert.NotNull(host.Find("MyPageTutorial"));
            Assert.Null(host.Find("MyPageTutorial/scenarioBtn"));
            Assert.Null(host.Find("TutorialMain"));

            host.Tap("MyPage/scenarioButton");
            host.Wait(2);
            Assert.Null(host.Find("MyPageTutorial"));
            ReadFirstChapter();
            host.Tap("ScenarioContinuePage");
            host.Wait(3);
            // Reading the chapter sets only the scenario bit, and the check is on the server's
            // PlayerState, so the step is stored there.
            Assert.Equal(TutorialController.SCENARIO_STEP, player.tutorial_status);
            Assert.Equal("tutorial_J001", Page());

            host.Tap("TutorialMain/nextButton");
            host.Tap("MyPage/avatarButton");
            host.Wait(3);
            host.Tap("Avatar/backBtn");
            host.Wait(2);
            // Leaving the avatar editor adds the avatar bit, and the overlay's arrow now points on
            // to the battle.
            Assert.Equal(TutorialController.SCENARIO_STEP | TutorialController.AVATAR_EDIT_STEP, player.tutorial_status);
            Assert.NotNull(host.Find("MyPageTutorial/arrowContainer/TutorialArrow"));

            host.Tap("MyPageTutorial/BattleBtn");
            host.Wait(3);
            Assert.Equal("tutorial_L000", Page());
            host.Tap("TutorialMain/nextButton");
            Fight("CustomerAvatarImage/button");
            host.Tap("BattleResult/BackBtn");
            host.Wait(3);
            Assert.Equal("tutorial_L012", Page());
            host.Tap("TutorialMain/nextButton");
            Fight("BattleBossImage/button");
            Assert.Equal(FIRST_TUTORIAL, player.tutorial_status);

            // A fresh launch on the same data goes straight to MyPage with no tutorial overlay or
            // page, so completion is read back from storage.
            Restart();
            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
            Assert.Null(host.Find("MyPageTutorial"));
            Assert.Null(host.Find("TutorialMain"));
        }

        [Fact]
        public void AfterARestartTheTutorialGoesOnAtTheStepItHadReached()
        {
            Register();
            host.Tap("MyPage/scenarioButton");
            host.Wait(2);
            ReadFirstChapter();
            host.Tap("ScenarioContinuePage");
            host.Wait(3);

            // Restarting after the scenario step but before the avatar step must resume on page
            // J001, not at the beginning.
            Restart();

            Assert.Equal("tutorial_J001", Page());
            Assert.Null(host.Find("MyPageTutorial"));
            host.Tap("TutorialMain/nextButton");
            host.Tap("MyPage/avatarButton");
            host.Wait(3);
            host.Tap("Avatar/backBtn");
            host.Wait(2);
            Assert.NotNull(host.Find("MyPageTutorial/arrowContainer/TutorialArrow"));
        }

        [Fact]
        public void TheGachaTipIsShownOnTheFirstVisitOnlyAndKeptOnTheServer()
        {
            Register();
            host.Tap("MyPage/gachaButton");
            host.Wait(2);
            Assert.Equal("tutorial_gacha", Page());
            host.Tap("TutorialMain/nextButton");
            host.Wait(1);
            // Exact equality: dismissing the tip sets the gacha bit alone, with none of the
            // first-tutorial bits.
            Assert.Equal(TutorialController.GACHA, player.tutorial_status);

            Restart();
            host.Tap("MyPage/gachaButton");
            host.Wait(2);

            // On the second visit the gacha top page opens with no tip, as the stored bit survives
            // the restart.
            Assert.NotNull(host.FindScript<Game.Main.Gacha.GachaTop>());
            Assert.Null(host.Find("TutorialMain"));
        }

        [Fact]
        public void J36_TheRegisterLoginAndPaymentRecordsArePostedAndDroppedOnceTheServerHasThem()
        {
            Register();
            KPIModels kept = Kept();
            // Three KPI entries reach the server for this device during registration and sign-in,
            // and the device copy drops them: the register hash is null and both login lists are
            // empty.
            Assert.Equal(3, host.Server.State.kpi[kept.device_id].Count);
            Assert.Null(kept.register.hash);
            Assert.Empty(kept.login.daily_login);
            Assert.Empty(kept.login.monthly_login);

            // Sign-in with an age range set and a coin_100 product on sale at 1200 JPY, so the
            // coin purchase below can go through.
            Restart(p => p.player.age_range = 2, "coin_100");
            host.Tap("Header/coinBuyBtn");
            host.Wait(1);
            // Single throws unless exactly one thumb carries this item name; the tap path is built
            // from the parent and thumb names because host.Tap takes a path.
            ItemBuyThumbCommon thumb = UnityEngine.Object.FindObjectsOfType<ItemBuyThumbCommon>().Single(t => t.itemNameText.text == "コイン100枚");
            host.Tap(thumb.transform.parent.name + "/" + thumb.name + "/itemBuyButton");
            host.Wait(1);

            Assert.Equal(100, player.player.coin);
            // Three more entries arrive with the purchase, and the device's payment lists are
            // emptied once the server has them.
            Assert.Equal(6, host.Server.State.kpi[kept.device_id].Count);
            Assert.Empty(Kept().payment.payment_record);
            Assert.Empty(Kept().payment.daily_payment);
        }

        [Fact]
        public void AReportThatFailsIsKeptAndSentAgainWithTheNext()
        {
            // Set before Boot so the register report fails; no Register call is needed, as booting
            // alone produces the report.
            Environment.SetEnvironmentVariable("GAME_KPI_URL", UnreachableUrl());
            host = GameHost.Boot();
            // The failed report stays in PlayerPrefs with its hash, while the server has received
            // nothing.
            string hash = Kept().register.hash;
            Assert.NotNull(hash);
            Assert.Empty(host.Server.State.kpi);

            Environment.SetEnvironmentVariable("GAME_KPI_URL", kpiUrl);
            string dataDir = host.DataDir;
            host.Dispose();
            NewProcess();
            host = GameHost.Boot(dataDir);

            // With the address restored, the new launch sends exactly the stored hash for this
            // device and then clears the device copy.
            Assert.Equal(new[] { hash }, host.Server.State.kpi[Kept().device_id]);
            Assert.Null(Kept().register.hash);
        }

        [Fact]
        public void J37_MusicSoundsAndVoicesPlayFromTheSoundBundlesAtTheSavedVolumesAndTheWinJingleLeadsBackToTheMusic()
        {
            Register();
            // Written before the restart so the new launch reads them: the finished tutorial skips
            // the tutorial pages, and volumes 20, 80 and 30 appear on the sources as 0.2, 0.8 and
            // 0.3.
            PlayerPrefs.SetInt("TUTORIAL_VALUE", FIRST_TUTORIAL);
            PlayerPrefs.SetInt("BGM_VOLUME", 20);
            PlayerPrefs.SetInt("SE_VOLUME", 80);
            PlayerPrefs.SetInt("VOICE_VOLUME", 30);
            Restart();
            Assert.Equal((0.2f, true), Sound("mypage"));
            Assert.Contains("SoundPlayer  [sound \"mypage\" volume 0.2 loop]", host.Show());

            host.Tap("MyPage/BattleButton");
            host.Wait(2);
            Assert.Equal((0.2f, true), Sound("battle01"));
            Fight("ゆい 田中");
            // After the fight the win jingle plays at the music volume and the voice at the voice
            // volume; the enter sound is held at the effect volume but is not playing.
            Assert.Equal((0.2f, true), Sound("win"));
            Assert.Equal((0.3f, true), Sound("cv001_win"));
            Assert.Equal((0.8f, false), Sound("enter"));

            // A second later the battle music is back and no source holds the win clip any more.
            host.Wait(1);
            Assert.Equal((0.2f, true), Sound("battle01"));
            Assert.Null(Sound("win"));
        }

        [Fact]
        public void J38_ADebugPlayerHasTheFpsOverlayTheExceptionCatcherAndTheScenarioTestPage()
        {
            Register();
            // The debug flag is set on the server's player before sign-in, which brings up the FPS
            // overlay.
            Restart(p => p.player.debug_player = 1);
            host.Wait(1);
            Assert.Equal("FPS 60.0", Text("Debuger/FPS/fpsText"));

            host.Tap("Header/sideMenu/menuBtn");
            host.Tap("menuList/optionBtn");
            host.Wait(2);
            // host.Tap returns whether it hit something, so this asserts that the test button
            // exists.
            Assert.True(host.Tap("Menu/testBtn"));
            host.Wait(2);
            // A type of trunk fails to parse; the exception catcher shows text starting with the
            // exception's name.
            host.Type("ScenarioTest/type", "trunk");
            host.Type("ScenarioTest/path", "Chara01");
            host.Type("ScenarioTest/name", "Chara01_01");
            host.Tap("ScenarioTest/playBtn");
            Assert.StartsWith("FormatException: ", Text("Debuger/ExceptionCatcher/exceptionText"));

            // With type 1 the scenario path becomes trunk/Chara01 with label Chara01_01; three
            // seconds later the AdvEngine is gone and the test page is back.
            host.Type("ScenarioTest/type", "1");
            host.Tap("ScenarioTest/playBtn");
            host.Wait(0.1f);
            Assert.NotNull(host.FindScript<AdvEngine>());
            Assert.Equal("trunk/Chara01", Game.Scenario.ScenarioController.scenarioPath);
            Assert.Equal("Chara01_01", Game.Scenario.ScenarioController.CurrentScenarioLabel);
            host.Wait(3);
            Assert.Null(host.FindScript<AdvEngine>());
            Assert.NotNull(host.Find("ScenarioTest/playBtn"));
        }

        [Fact]
        public void APlayerWhoIsNoDebugPlayerHasNeitherTheDebugToolsNorTheTestButton()
        {
            Register();
            host.Tap("Header/sideMenu/menuBtn");
            host.Tap("menuList/optionBtn");
            host.Wait(2);

            // The credits button proves the option menu opened, so the missing test button and
            // debug tools are a real absence.
            Assert.NotNull(host.Find("Menu/creditsBtn"));
            Assert.Null(host.Find("Menu/testBtn"));
            Assert.Null(host.Find("Debuger/FPS"));
            Assert.Null(host.Find("Debuger/ExceptionCatcher"));
        }

        // A new player through the prologue to MyPage (the KPI register report at the start, login at sign-in).
        private void Register()
        {
            // Single requires that registration left exactly one player on the server.
            host = GameHost.Boot();
            Registration.Register(host);
            player = host.Server.State.players.Values.Single();
        }

        // The program started again on the same data and signed in to MyPage.
        private void Restart(Action<PlayerState> setup = null, string productOnSale = null)
        {
            string dataDir = host.DataDir;
            host.Dispose();
            NewProcess();
            host = GameHost.Boot(dataDir);
            player = host.Server.State.players.Values.Single();
            // setup and the product are applied after boot but before the start tap, so sign-in
            // already sees the changed player and the product on sale.
            if (setup != null)
            {
                setup(player);
            }
            if (productOnSale != null)
            {
                Billing.Store.AddProduct(productOnSale, 1200, "JPY");
            }
            host.Tap("startButton");
            host.Wait(5);
        }

        // What a new process would start without: the game's singletons that keep the tutorial, the volumes and
        // the battle list.
        private static void NewProcess()
        {
            // The private static field is cleared by reflection so no controller from the previous
            // host survives; a renamed field makes GetField return null and this line throw.
            typeof(TutorialController).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            SoundDto.DestroyInstance();
            BattleSPTimer.GetInstance().Dispose();
            Game.Main.Battle.Battle.isNew = true;
        }

        // The first character chosen; his first chapter read to its end.
        private void ReadFirstChapter()
        {
            host.Tap("CharacterSelect/container/CharacterItem1");
            host.Wait(1);
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(6);
        }

        private void Fight(string opponent)
        {
            GameObject button = host.Find(opponent);
            // When no object has this path, the string is taken as a customer's shown name; Single
            // throws unless exactly one avatar carries it.
            if (button == null)
            {
                button = host.Find("customerAvatarImageParent").GetComponentsInChildren<Game.Common.MyAvatarImage.CustomerAvatarImage>()
                    .Single(o => o.nameText.text == opponent).button.gameObject;
            }
            // The found object is tapped directly since host.Tap takes only a path; the versus
            // start and battle buttons follow.
            UnityEngine.EventSystems.PointerInput.Tap(button);
            host.Wait(1);
            host.Tap("startVSBtn");
            host.Wait(1);
            host.Tap("BattlePK/button");
            host.Wait(0.5f);
        }

        // The page the tutorial shows, if it shows one.
        private string Page()
        {
            GameObject page = host.Find("TutorialMain");
            // The page image's sprite name identifies the page, such as tutorial_J001.
            return page == null ? null : page.GetComponent<TutorialMain>().pageImage.sprite.name;
        }

        // The clip's volume and whether it plays, if a source holds it.
        private static (float, bool)? Sound(string clip)
        {
            // Only the SoundPlayer's own sources are searched and the first match wins; null when
            // no source holds the clip.
            AudioSource source = SoundPlayer.GetInstance().GetComponents<AudioSource>().FirstOrDefault(a => a.clip != null && a.clip.name == clip);
            return source == null ? null : (source.volume, source.isPlaying);
        }

        // The KPI records the device keeps (PlayerPrefs).
        private static KPIModels Kept()
        {
            return JsonMapper.ToObject<KPIModels>(PlayerPrefs.GetString("KPI"));
        }

        // A loopback address where nothing answers.
        private static string UnreachableUrl()
        {
            // Port 0 lets the system pick a free loopback port; the listener is stopped at once,
            // so requests there are refused.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/api/kpi";
        }

        private string Text(string path)
        {
            // host.Find returns null for a missing path, so this throws rather than returning a
            // text.
            return host.Find(path).GetComponent<Text>().text;
        }
    }
}
