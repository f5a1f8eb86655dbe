/*
 * Drives the game's start flow end to end through a GameHost: each test boots a host, taps UI
 * objects by their path, advances time with Wait, then checks the scene shown and the server's
 * stored state. Register runs a throwaway boot up to a chosen name, disposes it and returns its
 * data folder, so a later Boot on that folder starts as a returning player. The host field is
 * reassigned on every boot, and whichever host is left is the one Dispose tears down. Dispose also
 * resets the process-wide resource version header, since it survives a host.
 */
using System;
using System.IO;
using System.Linq;
using Game.Api.Model.PlayerSignIn;
using Game.Common.CommonConstants;
using Game.Common.Language;
using Game.Main.Prologue;
using Host;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start jobs, from the program's start through the host and the server stand-in on a loopback port.
    /// </summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// Reassigned by each boot, including the one inside Register, so it always holds the most
        /// recent host.
        /// </summary>
        private GameHost host;

        public void Dispose()
        {
            host.Dispose();
            // Deletes recursively the folder of the last host; a test that reboots on an earlier
            // folder deletes that same folder here.
            Directory.Delete(host.DataDir, true);
            // the client's resource version header outlives its host (J3 leaves a raised one)
            ConstantsManager.GetInstance().RESOURCE_VERSION = null;
        }

        [Fact]
        public void J1_TheTitleSignsThePlayerInToMyPageWithTheServersHeader()
        {
            // Register runs first as the argument, setting and disposing its own host before this
            // boot overwrites the field.
            host = GameHost.Boot(Register());
            // Single() holds because exactly one player was registered; the values are edited on
            // the server before sign-in so the header must reflect them.
            Player player = host.Server.State.players.Values.Single().player;
            player.money = 1234;
            player.free_coin = 5;
            player.coin = 20;

            Assert.True(host.Tap("startButton"));
            // Lets the sign-in request and the change to MyPage complete before anything is read.
            host.Wait(5);

            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
            Assert.Equal(player.Name(), Text("Header/playerName"));
            // 1234 is shown with a thousands separator.
            Assert.Equal("1,234", Text("Header/moneyNum"));
            // The header adds coin and free_coin: 20 + 5 shows as 25.
            Assert.Equal("25", Text("Header/coinNum"));
            // Only the part before the slash is checked against sp.
            Assert.StartsWith(player.player_login_info.sp + "/", Text("Header/spNum"));
        }

        [Fact]
        public void J2_ANewPlayerGoesThroughThePrologueToMyPageAndIsSignedInAgainOnTheNextStart()
        {
            host = GameHost.Boot();
            ToNameEntry();
            Assert.True(host.Tap("SetNameBtn"));
            // Tapping SetNameBtn fills the first name with one of these three candidates.
            Assert.Contains(host.FindScript<NameEntry>().firstName.text, new[] { "ひなた", "さくら", "みお" });
            host.Type("firstName", "花子");
            host.Type("lastName", "山田");
            host.Tap("EnterBtn");
            host.Wait(1);
            Assert.True(host.Tap("TutorialAvatar/okBtn"));
            host.Wait(8);
            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
            // Captured before the restart so the second sign-in can be shown to reuse this player
            // instead of registering a new one.
            string uuid = host.Server.State.players.Keys.Single();
            string dataDir = host.DataDir;

            host.Dispose();
            // Booting on the same folder is a new start with the saved data of the first run.
            host = GameHost.Boot(dataDir);
            host.Tap("startButton");
            host.Wait(5);

            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
            Assert.Equal(uuid, host.Server.State.players.Keys.Single());
            // The header joins first name and last name with a space.
            Assert.Equal("花子 山田", Text("Header/playerName"));
        }

        [Fact]
        public void J3_ARestartCodeFromTheServerBringsTheTitleBack()
        {
            host = GameHost.Boot(Register());
            host.Tap("startButton");
            host.Wait(5);
            // Raises the version on the server side only; the client still holds the old one.
            host.Server.State.resource_version++;
            // A bit over a minute passes, enough for the client to see the changed version and
            // raise the update dialog.
            host.Wait(61);
            Assert.Equal(LanguageJP.RESOURCE_UPDATE_TITLE, Text("ConfirmDlg/title"));

            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(5);

            Assert.True(GameHost.TitleUp());
            Assert.Null(host.Find("HeaderContainer"));
            Assert.Null(host.FindScript<Game.Main.MyPage.MyPage>());
            host.Tap("startButton");
            host.Wait(5);
            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
            // After the restart, the client's version hash equals the one computed from the
            // server's raised state.
            Assert.Equal(GameServer.Resources.Version(host.Server.State), Game.Util.AppSystemInfo.HashCodeForVersionFile);
        }

        [Fact]
        public void TheNetworkErrorAtTheTitleIsRetriedOnceTheServerIsUp()
        {
            host = GameHost.Boot(Register());
            // The sign-in request fails while offline, which brings up the network error dialog.
            host.Server.Offline = true;
            host.Tap("startButton");
            host.Wait(2);
            Assert.Equal(LanguageJP.NETWORK_ERROR_DLG_TITLE, Text("ConfirmDlg/title"));

            // Put back online before Yes, so the retry reaches the server.
            host.Server.Offline = false;
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(5);

            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
        }

        [Fact]
        public void NameEntryRefusesAnEmptyNameAndAnNgWord()
        {
            host = GameHost.Boot();
            ToNameEntry();

            host.Type("lastName", "山田");
            host.Type("firstName", "");
            // A short wait between typing and tapping Enter.
            host.Wait(0.1f);
            host.Tap("EnterBtn");
            host.Wait(1);
            // No avatar screen means the empty first name was refused.
            Assert.Null(host.Find("TutorialAvatar"));

            host.Type("firstName", "ばか");
            host.Type("lastName", "花子");
            host.Tap("EnterBtn");
            host.Wait(1);
            Assert.Equal(LanguageJP.NG_WORD_ERROR_CONTENT, Text("ConfirmDlg/textField"));
            Assert.Null(host.Find("TutorialAvatar"));
        }

        private string Text(string path)
        {
            // Throws if nothing is found at the path or it has no Text, which fails the test.
            return host.Find(path).GetComponent<Text>().text;
        }

        // The first run to the name entry, which is then shown.
        private void ToNameEntry()
        {
            Registration.ToNameEntry(host);
            Assert.NotNull(host.Find("NameEntry"));
        }

        // A registered player's data folder.
        private string Register()
        {
            // Overwrites the host field; the caller's next boot replaces it again.
            host = GameHost.Boot();
            ToNameEntry();
            Registration.EnterName(host);
            string dataDir = host.DataDir;
            host.Dispose();
            return dataDir;
        }
    }
}
