/*
 * Plays the client's battle and SP flows against the game server inside a GameHost, checking both
 * the screen texts and the server's PlayerState. Each test starts in ToMyPage. It registers a
 * player, boots again from the same data directory and lets the test edit that player's server
 * state before sign-in. Most tests then open the battle screen through ToBattle. Fight and
 * TapAndWait tap UI objects and then advance host time by fixed waits, so every assert after them
 * relies on those waits covering the screen changes. Dispose restores the tutorial flag and
 * deletes the data directory of the last booted host.
 */
using System;
using System.IO;
using System.Linq;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.Language;
using Game.Common.MyAvatarImage;
using Game.Main.Battle;
using Game.Main.Shop;
using Game.Tutorial;
using GameServer;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Battle and SP (J22, J11) from MyPage's battle button, against the server stand-in.
    /// </summary>
    public class BattleTests : IDisposable
    {
        /// <summary>
        /// Reassigned by the second boot in ToMyPage; Dispose relies on it holding that host, whose
        /// data directory is the one the registration wrote.
        /// </summary>
        private GameHost host;
        /// <summary>
        /// The tutorial singleton's flag as it was before ToMyPage cleared it, kept so Dispose can
        /// put it back for the next test in the process.
        /// </summary>
        private bool wasTutorialUser;

        public void Dispose()
        {
            TutorialController.getInstance().isTutorialUser = wasTutorialUser;
            host.Dispose();
            Directory.Delete(host.DataDir, true);
        }

        [Fact]
        public void J22_ABattleWonFromMyPageShowsTheResultAndTheDropAndBackFetchesTheOpponentsAgain()
        {
            PlayerState player = ToBattle(p => { });
            // Counts every CustomerAvatarImage in the scene right after the battle screen opens,
            // not only those Opponents keeps.
            Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<CustomerAvatarImage>().Length);

            Fight("ゆい 田中");

            Assert.Equal("やったな！お前のコーデ、最高だったぜ。", Text("BattleResult/description"));
            Assert.Equal("+60", Text("BattleResult/totalExpsAdd"));
            Assert.Equal("+100", Text("BattleResult/moneyAdd"));
            Assert.Equal("1,100", Text("Header/moneyNum"));
            Assert.Null(host.Find("BattleResult/message/toShop"));
            Assert.Equal("SPドリンク", Text("ItemDropDlg/dropItemName"));
            // The win and its drop are checked on the server too: SP is 99 and the drop sits in
            // the present box under the battle reward title.
            Assert.Equal(99, player.player.player_login_info.sp);
            Assert.Equal(2, player.present_box_list.Single(b => b.title == "バトル報酬").m_reward_id);

            // The drop dialog must be closed before the result's back button; the assert needs Tap
            // to report that the button was there.
            host.Tap("ItemDropDlg/closeBtn");
            Assert.True(host.Tap("BattleResult/BackBtn"));
            host.Wait(2);

            Assert.Null(host.Find("BattleResult"));
            Assert.Equal("60", Text("Battle/BattleInfo/expText"));
            // The list fetched after back is compared in order, with the opponent just beaten now
            // last.
            Assert.Equal(new[] { "あおい 伊藤", "りこ 渡辺", "かな 山本", "ゆい 田中" }, Opponents().Select(o => o.nameText.text));
        }

        [Fact]
        public void ALostBattleGivesLessShowsTheShopButtonAndEndsTheWinStreak()
        {
            // Three wins in a row are stored on the server before sign-in; the loss must reset
            // fever_point_num to 0.
            PlayerState player = ToBattle(p => p.player.fever_point_num = 3);

            Fight("あおい 伊藤");

            Assert.Equal("次は勝てるさ。一緒に作戦を考えよう。", Text("BattleResult/description"));
            Assert.Equal("+20", Text("BattleResult/totalExpsAdd"));
            Assert.Equal("+30", Text("BattleResult/moneyAdd"));
            Assert.NotNull(host.Find("BattleResult/message/toShop"));
            // A loss brings no drop dialog but does show the shop button.
            Assert.Null(host.Find("ItemDropDlg"));
            Assert.Equal(0, player.player.fever_point_num);
        }

        [Fact]
        public void TheFifthWinInARowStartsTheFeverThatDoublesTheNextRewards()
        {
            // Four wins are stored, so the win below is the fifth in a row.
            PlayerState player = ToBattle(p => p.player.fever_point_num = 4);

            Fight("りこ 渡辺");
            Assert.NotNull(host.FindScript<FeverAnima>());
            // fever_end_at is a server timestamp compared with the client's server time, so right
            // after the win it must lie in the future.
            Assert.True(player.player.fever_end_at > Game.Util.DateTimeUtil.GetServerTimeStamp());
            host.Tap("BattleResult/BackBtn");
            host.Wait(2);
            Assert.True(host.Find("Battle/BattleInfo/feverTimeScript/feverObj/timeText") != null);

            // During the fever the rewards double, so +120 and +200 stand for twice +60 and +100.
            Fight("りこ 渡辺");
            Assert.Equal("+120", Text("BattleResult/totalExpsAdd"));
            Assert.Equal("+200", Text("BattleResult/moneyAdd"));
        }

        [Fact]
        public void ALevelUpIsShownAfterTheDropDialogIsClosedAndOpensTheVoiceScenariosOfTheLevel()
        {
            // 290 experience plus the +60 this opponent paid in the first test gives 350, which
            // here goes from level 1 to level 3.
            PlayerState player = ToBattle(p => Selected(p).experience_point = 290);

            Fight("ゆい 田中");
            // The level-up dialog waits behind the drop dialog and appears only after closeBtn and
            // half a second.
            Assert.Null(host.Find("LevelUpDlg"));
            host.Tap("ItemDropDlg/closeBtn");
            host.Wait(0.5f);

            LevelUpDlg dialog = host.FindScript<LevelUpDlg>();
            // The first five texts are the character name, the old and new level, and the old and
            // new skill points.
            Assert.Equal(new[] { "天城 翔", "Lv. 1", "Lv. 3", "10", "30" }, dialog.onDialogText.Take(5).Select(t => t.text));
            Assert.Equal(3, Selected(player).level);
            Assert.Equal(30, Selected(player).skill_point);
            // Reaching level 3 opens three voice scenarios; the ids are sorted because the
            // dictionary's order is not fixed.
            Assert.Equal(new[] { 2001, 2002, 2003 }, PlayerDataGetter.GetPlayerVoiceScenarioInfoDictionary().Values.Select(v => v.m_album_voice_scenario_id).OrderBy(id => id));
        }

        [Fact]
        public void AfterThreeWinsTheBossAppearsAndDropsItsReward()
        {
            // Three wins in the current group put the boss first in the opponent list.
            PlayerState player = ToBattle(p => p.CurrentGroup().win_battle_num = 3);
            CustomerAvatarImage boss = Opponents().First();
            Assert.Equal("生徒会長", boss.nameText.text);

            TapAndWait(boss.button.gameObject);
            Assert.Equal("生徒会長", Text("BattleVSConfirm/opponentName"));
            // Unlike Fight in this class, this battle needs a tap on BattlePK/button before the
            // result.
            host.Tap("startVSBtn");
            host.Wait(1);
            host.Tap("BattlePK/button");
            host.Wait(1);

            Assert.Equal("ガチャメダル", Text("ItemDropDlg/dropItemName"));
            // The boss win counts like any other, raising win_battle_num from 3 to 4.
            Assert.Equal(4, player.CurrentGroup().win_battle_num);
        }

        [Fact]
        public void J11_WithoutSpTheOpponentOpensTheSpItemDialogWhoseItemGivesSpBack()
        {
            // SP is 0, but the default items still hold item 2, which the dialog offers.
            PlayerState player = ToBattle(p => SetSp(p, 0));

            TapAndWait(Opponents()[0].button.gameObject);
            Assert.Null(host.Find("BattleVSConfirm"));
            Assert.Equal("SPドリンク", Text("AddLPDlg/grid/LPItemThumbLPItemThumb/itemName"));
            // Using the item moves SP from 0 to 50.
            Assert.Equal("SP 0 ⇒ 50", Text("AddLPDlg/numChangeValue"));

            host.Tap("AddLPDlg/useLPBtn");
            host.Wait(1);

            Assert.Equal(LanguageJP.ITEM_USE_USERSUCCEED_COMMON_TITLE, Text("ConfirmDlg/title"));
            Assert.Equal(50, player.player.player_login_info.sp);
            Assert.Equal("50/100", Text("Header/spNum"));
            // One use empties the stack of item 2.
            Assert.Equal(0, player.player_item_list.Single(i => i.m_item_id == 2).num);
            host.Tap("ConfirmDlg/container/YesBtn");
            // With SP back, the same opponent now opens the VS confirm dialog.
            TapAndWait(Opponents()[0].button.gameObject);
            Assert.NotNull(host.Find("BattleVSConfirm"));
        }

        [Fact]
        public void WithoutSpOrAnSpItemTheShortageDialogLeadsToTheShopsSpTab()
        {
            ToBattle(p =>
            {
                SetSp(p, 0);
                // Clearing the items leaves nothing to offer, so the shortage dialog shows instead
                // of AddLPDlg.
                p.player_item_list.Clear();
            });

            TapAndWait(Opponents()[0].button.gameObject);
            Assert.Null(host.Find("AddLPDlg"));
            host.Tap("LPLackDlg/addLPBtn");
            host.Wait(0.5f);

            Assert.Null(host.Find("LPLackDlg"));
            // The shortage dialog's button opens the shop item dialog on its first tab.
            Assert.True(host.FindScript<ShopItemDlg>().tabToggleList[0].isOn);
        }

        [Fact]
        public void TheServerRefusesABattleWhenTheSpIsGoneMeanwhile()
        {
            PlayerState player = ToBattle(p => { });
            // The confirm dialog opens while the client still sees the full SP.
            TapAndWait(Opponents().Single(o => o.nameText.text == "ゆい 田中").button.gameObject);
            // SP is taken away on the server only, after the confirm dialog opened, so the client
            // asks for a battle the server must refuse.
            SetSp(player, 0);

            host.Tap("startVSBtn");
            host.Wait(1);

            Assert.Null(host.Find("BattlePK"));
            Assert.Null(host.Find("BattleResult"));
            // The refused battle leaves battle_num at 0, and the header catches up with the
            // server's 0 SP.
            Assert.Equal(0, player.CurrentGroup().battle_num);
            Assert.Equal("0/100", Text("Header/spNum"));
        }

        [Fact]
        public void TheTimerGivesSpBackOnceTheRecoveryMinuteHasPassed()
        {
            // SetSp starts recovery at the current time, so the first point is due 60 seconds
            // later.
            ToMyPage(p => SetSp(p, 0));
            Assert.Equal("0/100", Text("Header/spNum"));

            // After 50 seconds no point has come; 10 more seconds complete the minute.
            host.Wait(50);
            Assert.Equal("0/100", Text("Header/spNum"));
            host.Wait(10);

            Assert.Equal("1/100", Text("Header/spNum"));
        }

        /// <summary>
        /// Same start as ToMyPage, followed by the battle button and two seconds for the battle
        /// screen to load.
        /// </summary>
        private PlayerState ToBattle(Action<PlayerState> setup)
        {
            PlayerState player = ToMyPage(setup);
            Assert.True(host.Tap("MyPage/BattleButton"));
            host.Wait(2);
            return player;
        }

        // A registered player who has chosen a character and finished the tutorial, signed in to MyPage.
        private PlayerState ToMyPage(Action<PlayerState> setup)
        {
            // The first boot only registers the player; its data directory is kept for the second
            // boot.
            host = GameHost.Boot();
            Registration.Register(host);
            string dataDir = host.DataDir;
            host.Dispose();

            // a fresh start of the game in this process
            BattleSPTimer.GetInstance().Dispose();
            // Battle.isNew and the BattleSPTimer singleton last for the whole process, so both are
            // reset before the second boot.
            Game.Main.Battle.Battle.isNew = true;
            host = GameHost.Boot(dataDir);
            // Stores GetAllTutorialValue under TUTORIAL_VALUE and clears isTutorialUser, keeping
            // the old flag for Dispose.
            PlayerPrefs.SetInt("TUTORIAL_VALUE", TutorialController.getInstance().GetAllTutorialValue());
            wasTutorialUser = TutorialController.getInstance().isTutorialUser;
            TutorialController.getInstance().isTutorialUser = false;
            // Single holds because registration made one player on the server; setup edits it
            // before startButton, so sign-in reads the edited state.
            PlayerState player = host.Server.State.players.Values.Single();
            setup(player);
            host.Tap("startButton");
            // Five seconds for sign-in to reach MyPage, which is checked next.
            host.Wait(5);
            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
            return player;
        }

        private void Fight(string opponent)
        {
            // Finds the opponent by the name shown on its avatar; Single throws if that name is
            // missing or shown twice.
            TapAndWait(Opponents().Single(o => o.nameText.text == opponent).button.gameObject);
            Assert.Equal(opponent, Text("BattleVSConfirm/opponentName"));
            host.Tap("startVSBtn");
            // Four seconds cover the battle and the result screen that callers read next.
            host.Wait(4);
        }

        private CustomerAvatarImage[] Opponents()
        {
            // Only avatars under customerAvatarImageParent count as opponents; other
            // CustomerAvatarImage objects in the scene are left out.
            return UnityEngine.Object.FindObjectsOfType<CustomerAvatarImage>().Where(o => o.transform.parent.name == "customerAvatarImageParent").ToArray();
        }

        private void TapAndWait(GameObject go)
        {
            PointerInput.Tap(go);
            host.Wait(0.5f);
        }

        private static PlayerCharacter Selected(PlayerState player)
        {
            // The current group's selected character; Single throws if the selected id matches
            // none or several.
            return player.CurrentGroup().player_character_list.Single(c => c.m_character_id == player.CurrentGroup().selected_m_character_id);
        }

        // SP as it stands now, recovering one a minute from now on
        private static void SetSp(PlayerState player, int sp)
        {
            int now = Game.Util.DateTimeUtil.GetCurrentLocalTimeStamp();
            PlayerLoginInfo info = player.player.player_login_info;
            info.sp = sp;
            info.recover_sp_start_at = now;
            // Full SP is 100 at one point per 60 seconds: from 0, to_sp_max_at is now + 6000; from
            // 40 it would be now + 3600.
            info.to_sp_max_at = now + (100 - sp) * 60;
        }

        private string Text(string path)
        {
            // Expects an object with a Text component at the path.
            return host.Find(path).GetComponent<Text>().text;
        }
    }
}
