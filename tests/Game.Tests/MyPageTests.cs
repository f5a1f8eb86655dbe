/*
 * Covers MyPage, its news strip and web view links, the daily login bonus and the present box. A
 * RegisteredPlayer fixture registers once for the whole class, and each test's Boot starts a host
 * on a fresh copy of that folder, so changes to the server state stay within one test. Tests that
 * alter the player's data call Boot, change host.Server.State, and only then call ToMyPage, whose
 * start tap signs in with the changed data; the others let ToMyPage boot. TutorialController is a
 * shared singleton, so its tutorial flag is saved when the instance is made and put back in
 * Dispose.
 */
using System;
using System.IO;
using System.Linq;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Language;
using Game.Common.Net;
using Game.Main.Bonus;
using Game.Main.MyPage;
using Game.Main.Present;
using Game.Tutorial;
using GameServer;
using GameServer.Api;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// MyPage, its news and web views, the login bonus and the present box, from the title of a registered
    /// player whose tutorial is done.
    /// </summary>
    public class MyPageTests : IDisposable, IClassFixture<RegisteredPlayer>
    {
        /// <summary>
        /// Reward ids in the server's master data: a dress, and an item that widens storage.
        /// </summary>
        private const int DRESS_REWARD = 6001;
        private const int SPACE_ITEM_REWARD = 6002;
        private readonly RegisteredPlayer registered;
        /// <summary>
        /// Read when xUnit builds the instance, before ToMyPage clears the flag, so Dispose can
        /// restore it for later tests.
        /// </summary>
        private readonly bool wasTutorialUser = TutorialController.getInstance().isTutorialUser;
        private GameHost host;
        private PlayerState player;

        /// <summary>
        /// xUnit passes the same RegisteredPlayer to every test of this class.
        /// </summary>
        public MyPageTests(RegisteredPlayer registeredPlayer)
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
        public void J9_MyPageShowsTheLineTheNewsAndTheSideMenuAndTheInfoPageClearsItsBadge()
        {
            ToMyPage();
            CharacterMessage message = host.FindScript<CharacterMessage>();
            Assert.NotEqual("", message.text.text);
            // The line is spoken by exactly one of the four character objects.
            Assert.Single(new[] { message.taiga, message.touma, message.kanato, message.yu }, o => o.activeSelf);
            // Five news thumbs; tapping the right arrow brings up the left one.
            Assert.Equal(5, host.Find("MyPage/newsContainer").GetComponentsInChildren<InformationThumb>().Length);
            Assert.NotNull(host.Find("MyPage/infoBadge"));
            Assert.True(host.Tap("newsContainer/rightArrow"));
            Assert.NotNull(host.Find("newsContainer/leftArrow"));

            Assert.True(host.Tap("MyPage/intoButton"));
            host.Wait(0.5f);
            Assert.Equal(LanguageJP.WEBVIEW_TITLE_NOTICE, Text("WebViewDlg/titleText"));
            // The notice page is loaded from the server's URL with a random query appended, and
            // opening it clears the info badge.
            Assert.StartsWith(host.Server.Url + "/webview/notice.html?random=", host.FindScript<WebViewObject>().Url);
            Assert.Null(host.Find("MyPage/infoBadge"));
            host.Tap("WebViewDlg/closeBtn");

            host.Tap("sideMenu/menuBtn");
            Assert.True(host.Tap("menuList/albumBtn"));
            host.Wait(1);
            Assert.NotNull(host.FindScript<Game.Main.Album.Album>());
        }

        [Fact]
        public void AReviewNewsGivesItsRewardOnce()
        {
            ToMyPage();
            // The same review news and its link are tapped twice. The reward must land in the box
            // once, while the store page opens both times and the dialog closes each time.
            for (int i = 0; i < 2; i++)
            {
                Assert.True(host.Tap("newsContainer/News#5/InformationThumb/button"));
                host.Wait(0.5f);
                Assert.True(host.Tap("WebViewDlg/WebViewObject/レビューを書く"));
                host.Wait(0.5f);
            }

            Assert.Single(player.present_box_list, p => p.m_reward_id == DRESS_REWARD);
            Assert.Equal(new[] { NetConstants.AppUpdateURL, NetConstants.AppUpdateURL }, Engine.OpenedURLs);
            Assert.Null(host.Find("WebViewDlg"));
            host.Tap("MyPage/presentButton");
            host.Wait(1);
            Assert.Contains(host.Find("PresentBoxTemp/grid").GetComponentsInChildren<Text>(), t => t.text == "レビューで衣装をプレゼント");
        }

        [Fact]
        public void J10_TheFirstSignInOfADayShowsTheDaysBonusThenTheCalendar()
        {
            Boot();
            // Moves both the last sign-in and the last bonus time back 86400 seconds (24 × 60 ×
            // 60), so the coming sign-in counts as the first of a new day.
            player.player.player_login_info.last_login_at -= 24 * 60 * 60;
            player.player_login_bonus_info.last_logined_at -= 24 * 60 * 60;
            ToMyPage();
            // Read after sign-in, once the bonus has been counted; the day's present is the newest
            // in the box.
            int day = player.player_login_bonus_info.month_logined_times;
            PresentBox present = player.present_box_list.Last();
            Assert.Equal(string.Format(LanguageJP.PRESENT_LOGINBONUS_ITEMDETAIL_TITLE, day), Text("LoginBonus/title"));
            Assert.Equal(present.name, Text("LoginBonus/bonusName"));

            Assert.True(host.Tap("LoginBonus/okBtn"));
            host.Wait(1);
            Assert.Null(host.Find("LoginBonus"));
            // The calendar holds 8 days; the day just given shows as taken and the next one does
            // not.
            Assert.Equal(8, host.Find("LoginBonusDlg/grid").transform.childCount);
            Assert.NotNull(host.Find("LoginBonusItem_" + day + "/bonusGet"));
            Assert.Null(host.Find("LoginBonusItem_" + (day + 1) + "/bonusGet"));
            host.Tap("LoginBonusDlg/closeBtn");
            host.Wait(0.5f);
            Assert.Null(host.Find("LoginBonusDlg"));

            host.Tap("MyPage/presentButton");
            host.Wait(1);
            host.Tap("PresentBoxTemp/LoginBonusBtn");
            host.Wait(1);
            // The calendar opened from the present box shows each day's reward detail.
            Assert.True(host.Tap("LoginBonusItem_8"));
            Assert.Equal("花柄ワンピース", Text("LoginBonusDetailDlg/name"));
        }

        [Fact]
        public void ASecondSignInOnTheSameDayShowsNoBonus()
        {
            Boot();
            // With the times left as they are, the sign-in falls on the same day as
            // registration's, so no bonus screen appears and the box keeps its count.
            int presents = player.present_box_list.Count;
            ToMyPage();
            Assert.Null(host.FindScript<PlayerLoginBonus>());
            Assert.Null(host.FindScript<LoginBonusDlgScript>());
            Assert.Equal(presents, player.present_box_list.Count);
        }

        [Fact]
        public void J27_PresentsAreReceivedOneByOneOrAllAndDeleted()
        {
            Boot();
            // Two presents on top of the one the player already holds, hence the count of 3.
            Give(2);
            Give(3);
            ToMyPage();
            Assert.Equal("3", Text("MyPage/presentBox"));
            host.Tap("MyPage/presentButton");
            host.Wait(1);

            // Receiving the first row raises the header's ticket count to 1. Deleting the next
            // first row leaves only reward 3, which Get all then takes, emptying the box and
            // giving item 3 once.
            Assert.True(host.Tap("itemBase0/PresentItemScript/getPresentBtn"));
            host.Wait(1);
            Assert.NotNull(host.Find("GetPresentSuccessDlg/okBtn"));
            Assert.Equal("1", Text("Header/ticketNum"));
            host.Tap("GetPresentSuccessDlg/okBtn");

            Assert.True(host.Tap("itemBase0/PresentItemScript/deletePresentBtn"));
            Assert.True(host.Tap("DelPresentConfirm/confirmBtn"));
            host.Wait(1);
            Assert.Equal(new[] { 3 }, player.present_box_list.Select(p => p.m_reward_id));

            Assert.True(host.Tap("PresentBoxTemp/GetAllPresentBtn"));
            host.Wait(1);
            Assert.NotNull(host.FindScript<GetPresentSuccessDlg>());
            Assert.Empty(player.present_box_list);
            Assert.Equal(1, player.player_item_list.Single(i => i.m_item_id == 3).num);
            Assert.Equal(LanguageJP.PRESENT_MAIN_NOTRECEIVETEXT, Text("PresentBoxTemp/notReceiveText"));
        }

        [Fact]
        public void AFullStorageKeepsTheDressesInTheBoxAndOffersToWidenIt()
        {
            Boot();
            // The box starts empty, so the rows are the two given here; a limit of 0 blocks any
            // dress.
            player.present_box_list.Clear();
            Give(SPACE_ITEM_REWARD);
            Give(DRESS_REWARD);
            player.player_avatar_limit.avatar_material_limit_num = 0;
            ToMyPage();
            host.Tap("MyPage/presentButton");
            host.Wait(1);

            // itemBase1 is the dress. Receiving it alone opens PackageFull with only the buy
            // button, as no space item is owned yet, and both presents stay.
            host.Tap("itemBase1/PresentItemScript/getPresentBtn");
            host.Wait(1);
            Assert.Equal(LanguageJP.PRESENT_PACKAGEFULL_TITLETEXT, Text("PackageFull/titleText"));
            Assert.NotNull(host.Find("PackageFull/buyBtn"));
            Assert.Null(host.Find("PackageFull/expandBtn"));
            host.Tap("PackageFull/closeBtn");
            Assert.Equal(2, player.present_box_list.Count);

            // Get all takes what fits: the space item is received, the dress stays, and the
            // partial dialog offers to widen storage.
            host.Tap("PresentBoxTemp/GetAllPresentBtn");
            host.Wait(1);
            Assert.Equal(LanguageJP.PRESENT_GETPARTPRESENT_TITLETEXT, Text("GetPartPresentDlg/titleText"));
            Assert.NotNull(host.Find("GetPartPresentDlg/expandBtn"));
            Assert.Equal(new[] { DRESS_REWARD }, player.present_box_list.Select(p => p.m_reward_id));
            host.Tap("GetPartPresentDlg/closeBtn");

            // A second Get all with only the dress left receives nothing and shows PackageFull,
            // now with expandBtn because the space item is owned; that button opens the item use
            // dialog.
            host.Tap("PresentBoxTemp/GetAllPresentBtn");
            host.Wait(1);
            Assert.Single(player.present_box_list);
            Assert.DoesNotContain(player.player_item_list, i => i.m_avatar_material_id != 0);
            Assert.True(host.Tap("PackageFull/expandBtn"));
            Assert.NotNull(host.FindScript<Game.Main.Item.ItemUseCommonDlg>());
        }

        [Fact]
        public void J39_AWebViewLinkOpensTheGacha()
        {
            ToMyPage();
            host.Tap("MyPage/intoButton");
            host.Wait(0.5f);
            // The link closes the web view and opens the gacha's detail page directly.
            Assert.True(host.Tap("WebViewObject/ガチャを見る"));
            host.Wait(1);
            Assert.Null(host.Find("WebViewDlg"));
            Assert.Equal("星見学園ガチャ", Text("GachaDetail/name"));
        }

        [Fact]
        public void WebViewLinksOpenTheCalendarTheShopAndOutsidePages()
        {
            ToMyPage();
            Assert.True(host.Tap("MyPage/intoButton"));
            host.Wait(0.5f);
            Assert.True(host.Tap("WebViewObject/カレンダーを見る"));
            host.Wait(1);
            Assert.NotNull(host.FindScript<LoginBonusDlgScript>());
            host.Tap("LoginBonusDlg/closeBtn");

            host.Tap("MyPage/intoButton");
            host.Wait(0.5f);
            host.Tap("WebViewObject/コインを買う");
            host.Wait(1);
            Assert.NotNull(host.FindScript<Game.Main.Shop.CoinBuy>());

            host.Tap("MyPage/intoButton");
            host.Wait(0.5f);
            host.Tap("WebViewObject/公式サイトへ");
            // An outside link goes to Engine with the player's device id appended, and the web
            // view stays open.
            Assert.Equal("https://example.com/?did=" + player.player.device_id, Engine.OpenedURLs.Single());
            Assert.NotNull(host.Find("WebViewDlg"));
        }

        private void Boot()
        {
            // Each call copies the fixture's folder anew; player is the single player in that
            // copy's server state.
            host = registered.Boot();
            player = host.Server.State.players.Values.Single();
        }

        private void ToMyPage()
        {
            // Tests that need no edits to the state boot here.
            if (host == null)
            {
                Boot();
            }
            // Cleared before the start tap so the sign-in leads to MyPage rather than the
            // tutorial; Dispose restores it.
            TutorialController.getInstance().isTutorialUser = false;
            host.Tap("startButton");
            host.Wait(5);
            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
        }

        private void Give(int mRewardId)
        {
            // Builds a server request by hand, with the server's own clock as Now, so
            // Start.AddPresent adds the present to the server state without any screen.
            Request request = new Request { Server = host.Server, State = host.Server.State, Master = host.Server.Master, Now = host.Server.Clock() };
            Start.AddPresent(request, player, mRewardId, "プレゼント", "");
        }

        private string Text(string path)
        {
            return host.Find(path).GetComponent<Text>().text;
        }
    }
}
