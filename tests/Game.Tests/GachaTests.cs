/*
 * Drives the game through GameHost from the title to a gacha's detail page, makes draws, and
 * checks both the screens and the PlayerState held in host.Server.State. Each test boots on a
 * folder made by Register, which runs the registration on a throwaway host and keeps only its data
 * folder. Boot then starts a second host on that folder, so the game opens at the title as a
 * registered player. Tests edit the PlayerState before ToGachaDetail taps the start button, so the
 * sign-in reads the edited data. Draw must follow ToGachaDetail, and the host that Boot sets is
 * the one Dispose tears down together with its folder.
 */
using System;
using System.IO;
using System.Linq;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Main.Gacha;
using Game.Main.Shop;
using GameServer;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The gacha (J23) from MyPage's gacha button, against the server stand-in's draws from the gacha's deck.
    /// </summary>
    public class GachaTests : IDisposable
    {
        /// <summary>
        /// Titles as shown on the gacha list's thumbs and on GachaDetail/name; ToGachaDetail
        /// matches them exactly.
        /// </summary>
        private const string MEDAL_GACHA = "星見学園ガチャ";
        private const string MONEY_GACHA = "ゴールドガチャ";
        private GameHost host;

        /// <summary>
        /// xUnit makes a new instance per test and calls Dispose after it, so each test's host and
        /// data folder are removed; DataDir is still read after the host is disposed.
        /// </summary>
        public void Dispose()
        {
            host.Dispose();
            Directory.Delete(host.DataDir, true);
        }

        [Fact]
        public void J23_TheFirstFreeDrawFromMyPageEndsOnTheNewCard()
        {
            Boot();
            ToGachaDetail(MEDAL_GACHA);
            Draw("gachaFreeBtn");

            PlayerState player = Player();
            // After one draw the history holds exactly one entry, or Single throws; its material
            // id is what the card screen must show.
            int drawn = player.player_gacha_history_list.Single().m_avatar_material_id;
            Assert.Equal(MasterData.GetMAvatarMaterial(drawn).title, Text("GachaGet/itemTitle"));
            Assert.NotNull(host.Find("GachaGet/newGetImage"));
            Assert.Equal(1, player.player_item_list.Single(i => i.m_avatar_material_id == drawn).num);
            // The free draw also leaves one gacha info record, for gacha 4001; Played below adds
            // the same record by hand.
            Assert.Equal(4001, player.player_gacha_info_list.Single().m_gacha_id);
        }

        [Fact]
        public void MedalDrawsCostAMedalEachAndContinueOffersTheShopsMedalTabOnceTheyRunOut()
        {
            PlayerState player = Boot();
            // Marks gacha 4001 as drawn before, the state the first test's free draw leaves, and
            // the draws below go through GachaDetail/gachaBtn rather than the free button.
            Played(player, 4001);
            // Two medals (item 3, type 102) held in a reference the test keeps, so the count can
            // be read after the server spends them.
            PlayerItem medal = new PlayerItem { id = 9901, m_item_id = 3, item_type = 102, num = 2 };
            player.player_item_list.Add(medal);
            ToGachaDetail(MEDAL_GACHA);
            Assert.Equal("2", Text("GachaDetail/gachaMoney"));

            // First draw from the detail page, second from the card screen's continue button: 2
            // medals at one each leave 0 and two history entries.
            Draw("GachaDetail/gachaBtn");
            Draw("continueGachaBtn");
            Assert.Equal(0, medal.num);
            Assert.Equal(2, player.player_gacha_history_list.Count);

            // A third try with no medals opens the lack dialog instead of a draw; its shop button
            // lands on the shop with the second tab on, and the history stays at 2.
            Assert.True(host.Tap("continueGachaBtn"));
            Assert.Equal(LanguageJP.GACHA_GACHACONFIRM_TICKETLACK_MAINTEXT, Text("GachaConfirmDlg/mainText"));
            Assert.True(host.Tap("GachaConfirmDlg/goToShopBtn"));
            host.Wait(1);
            Assert.True(host.FindScript<ShopItemDlg>().tabToggleList[1].isOn);
            Assert.Equal(2, player.player_gacha_history_list.Count);
        }

        [Fact]
        public void MoneyDrawsChargeTheirPriceAndAreRefusedWhenTheMoneyRunsShort()
        {
            PlayerState player = Boot();
            // 400 in money and one draw leave 100, so a draw costs 300; the client's
            // PlayerDataGetter shows the same 100 as the server.
            player.player.money = 400;
            ToGachaDetail(MONEY_GACHA);
            Draw("moneyGachaBtn");
            Assert.Equal(100, player.player.money);
            Assert.Equal(100, PlayerDataGetter.GetPlayer().money);

            // With 100 left, the continue button only shows the shortage text, the dialog has no
            // draw button, and no second history entry is made.
            Assert.True(host.Tap("continueGachaBtn"));
            Assert.Equal(LanguageJP.FREE_COIN_UNIT + "が不足しています", Text("GachaConfirmDlg/mainText"));
            Assert.Null(host.Find("GachaConfirmDlg/gachaBtn"));
            Assert.Single(player.player_gacha_history_list);
        }

        [Fact]
        public void ADrawTheServerRefusesLeavesTheBackButtonsWorking()
        {
            PlayerState player = Boot();
            // 600 pays for two 300 draws as the game counts it; the server's copy is emptied after
            // the first, so the second is refused by the server rather than by the client's check.
            player.player.money = 600;
            ToGachaDetail(MONEY_GACHA);
            Draw("moneyGachaBtn");
            // spent on another device: the game still counts 300
            player.player.money = 0;

            // The refused draw shows the lack text; cancelling and then backing out of the card
            // screen must still close GachaGet.
            host.Tap("continueGachaBtn");
            host.Tap("GachaConfirmDlg/gachaBtn");
            host.Wait(1);
            Assert.Equal(LanguageJP.GACHA_GACHACONFIRM_TICKETLACK_MAINTEXT, Text("GachaConfirmDlg/mainText"));
            host.Tap("GachaConfirmDlg/cancleBtn");
            host.Tap("GachaGet/backBtn");
            host.Wait(2);
            Assert.Null(host.Find("GachaGet"));

            // The sign-in is skipped and only the tile is tapped. The same refusal from the detail
            // page must still let its back button close GachaDetail, and only the first draw
            // reaches the history.
            ToGachaDetail(MONEY_GACHA, false);
            host.Tap("moneyGachaBtn");
            host.Tap("GachaConfirmDlg/gachaBtn");
            host.Wait(1);
            host.Tap("GachaConfirmDlg/cancleBtn");
            host.Tap("GachaDetail/backBtn");
            host.Wait(2);
            Assert.Null(host.Find("GachaDetail"));
            Assert.Single(player.player_gacha_history_list);
        }

        [Fact]
        public void WithTheStorageFullTheDrawnCardGoesToThePresentBox()
        {
            PlayerState player = Boot();
            // A limit of 0 leaves no room, so the drawn card goes to the present box instead of
            // the item list while the card screen still shows it.
            player.player_avatar_limit.avatar_material_limit_num = 0;
            int presents = player.present_box_list.Count;
            ToGachaDetail(MEDAL_GACHA);
            Draw("gachaFreeBtn");

            int drawn = player.player_gacha_history_list.Single().m_avatar_material_id;
            Assert.Equal(MasterData.GetMAvatarMaterial(drawn).title, Text("GachaGet/itemTitle"));
            // No item with any material id is in the list at all.
            Assert.DoesNotContain(player.player_item_list, i => i.m_avatar_material_id != 0);
            Assert.Equal(presents + 1, player.present_box_list.Count);
            // The newest present's reward points to the drawn material, and the client's present
            // count matches the server's.
            Assert.Equal(drawn, MasterData.GetRewardDetai(player.present_box_list.Last().m_reward_id).m_avatar_material_id);
            Assert.Equal(presents + 1, PlayerDataGetter.GetPresentBoxCount());
        }

        [Fact]
        public void ACardAlreadyOwnedHasNoNewMark()
        {
            PlayerState player = Boot();
            // Owns each of 4001 to 4005 once; the ids 9901 to 9905 come from 9900 + id % 100 (4003
            // gives 9903). The draw must land in this set for the drawn stack to reach 2 with no
            // new mark.
            foreach (int id in new[] { 4001, 4002, 4003, 4004, 4005 })
            {
                player.player_item_list.Add(new PlayerItem { id = 9900 + id % 100, m_avatar_material_id = id, item_type = 10, num = 1 });
            }
            ToGachaDetail(MEDAL_GACHA);
            Draw("gachaFreeBtn");

            int drawn = player.player_gacha_history_list.Single().m_avatar_material_id;
            Assert.NotNull(host.Find("GachaGet/itemTitle"));
            Assert.Null(host.Find("GachaGet/newGetImage"));
            Assert.Equal(2, player.player_item_list.Single(i => i.m_avatar_material_id == drawn).num);
        }

        [Fact]
        public void TheCollectionSheetShowsTheGroupsRareCardsLitWhereTheHistoryHasThem()
        {
            PlayerState player = Boot();
            // The history holds only 4002, so of the rare group 4002 is lit and 4003 stays grey;
            // the super rare cards 4004 and 4005 sit in their own grid.
            player.player_gacha_history_list.Add(new PlayerGachaHistoryInfo { id = 9901, m_avatar_material_id = 4002 });
            ToGachaDetail(MEDAL_GACHA);
            Assert.True(host.Tap("collectionBtn"));
            host.Wait(1);

            GachaCollectionSheet sheet = host.FindScript<GachaCollectionSheet>();
            // The rare grid is read from GachaCollectionSheetPart on the same object, the super
            // rare grid from the sheet itself.
            Assert.Equal(new[] { "GachaCollectionSheetItem4002", "GachaCollectionSheetItem4003" }, Names(sheet.GetComponent<GachaCollectionSheetPart>().rareGrid));
            Assert.Equal(new[] { "GachaCollectionSheetItem4004", "GachaCollectionSheetItem4005" }, Names(sheet.superRareGrid));
            // The tint of a card not in the history.
            Color grey = new Color(0.5f, 0.5f, 0.5f, 1);
            Assert.NotEqual(grey, host.Find("GachaCollectionSheetItem4002").GetComponent<GachaCollectionSheetItem>().itemBg.color);
            Assert.Equal(grey, host.Find("GachaCollectionSheetItem4003").GetComponent<GachaCollectionSheetItem>().itemBg.color);

            // Tapping a card opens its detail with title and head image even though it was never
            // drawn (4004 is not in the history).
            Assert.True(host.Tap("GachaCollectionSheetItem4004"));
            Assert.Equal("星のドレス", Text("GachaCollectionItemDetail/itemTitle"));
            Assert.NotNull(host.Find("GachaCollectionItemDetail/headImage"));
        }

        private PlayerState Boot()
        {
            // Register sets host to its throwaway host; this line replaces it with the host
            // Dispose will clean up.
            host = GameHost.Boot(Register());
            return Player();
        }

        private PlayerState Player()
        {
            // Single: each test's server holds exactly one registered player.
            return host.Server.State.players.Values.Single();
        }

        private static void Played(PlayerState player, int mGachaId)
        {
            player.player_gacha_info_list.Add(new PlayerGachaInfo { id = 9900, m_gacha_id = mGachaId });
        }

        // Signs in to MyPage, taps the gacha button and the gacha's tile (or the tile alone, on the gacha's list).
        private void ToGachaDetail(string gachaName, bool signIn = true)
        {
            if (signIn)
            {
                host.Tap("startButton");
                host.Wait(5);
                Assert.True(host.Tap("MyPage/gachaButton"));
                host.Wait(2);
            }
            GameObject thumb = null;
            // Scans every thumb in the list's grid and keeps the last one whose name text matches;
            // with no match thumb stays null.
            foreach (Transform t in host.FindScript<GachaTop>().grid.transform)
            {
                thumb = t.GetComponent<GachaThumb>().name.text == gachaName ? t.gameObject : thumb;
            }
            // Tapped through PointerInput on the object itself, as the thumb is found by its text
            // rather than by a path.
            PointerInput.Tap(thumb);
            host.Wait(1);
            Assert.Equal(gachaName, Text("GachaDetail/name"));
        }

        // The draw button, the confirm dialog's draw, the envelope, and the card.
        private void Draw(string button)
        {
            // Each step asserts that its button exists; the waits let the envelope and card
            // animations run before the next tap.
            Assert.True(host.Tap(button));
            Assert.True(host.Tap("GachaConfirmDlg/gachaBtn"));
            host.Wait(2);
            Assert.True(host.Tap("GachaAnim/button"));
            host.Wait(1.5f);
        }

        private static string[] Names(GameObject grid)
        {
            // Only children whose names carry the item prefix count, so other objects in the grid
            // are skipped; the order is the grid's child order.
            return Enumerable.Range(0, grid.transform.childCount).Select(i => grid.transform.GetChild(i).name)
                .Where(n => n.StartsWith("GachaCollectionSheetItem")).ToArray();
        }

        private string Text(string path)
        {
            return host.Find(path).GetComponent<Text>().text;
        }

        // A registered player's data folder: the prologue's first run to the name entry and on to MyPage.
        private string Register()
        {
            // Boots on a new data folder, runs the whole registration and disposes the host,
            // keeping only the folder for Boot.
            host = GameHost.Boot();
            Registration.Register(host);
            string dataDir = host.DataDir;
            host.Dispose();
            return dataDir;
        }
    }
}
