/*
 * Each test builds its own host through ToMyPage: it boots, registers, disposes, then boots again
 * from the same data directory with every tutorial marked done. It then applies setup to the
 * server's only player, optionally lists a store product, starts, and lands on MyPage. ToShop and
 * ToItemList build on ToMyPage by opening the shop and the item list. Tests check header text, the
 * server's PlayerState and Store's pending purchases. Dispose uses host and wasTutorialUser, both
 * set in ToMyPage, so every test must call one of these helpers.
 */
using System;
using System.IO;
using System.Linq;
using Billing;
using Game.Api.Model.PlayerSignIn;
using Game.Common.MasterEntities;
using Game.Common.Language;
using Game.Main.Battle;
using Game.Main.Shop;
using Game.Tutorial;
using GameServer;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shop, coin purchases and own items (J24-J26) from the header's shop and coin buttons, against the
    /// server stand-in and the store stand-in.
    /// </summary>
    public class ShopTests : IDisposable
    {
        private GameHost host;
        /// <summary>
        /// Captured in ToMyPage just before the flag is forced to false, rather than at
        /// construction.
        /// </summary>
        private bool wasTutorialUser;

        public void Dispose()
        {
            TutorialController.getInstance().isTutorialUser = wasTutorialUser;
            host.Dispose();
            Directory.Delete(host.DataDir, true);
        }

        [Fact]
        public void J24_AnItemIsBoughtInTheQuantityChosenWithCoinsAndOffersItsUse()
        {
            // Setting coin to 100 makes 150 coins in the header. Buying two of the item at 20 each
            // (cost 40) gives 150 - 40 = 110.
            PlayerState player = ToShop(p => p.player.coin = 100);
            host.Tap("itemBuyBtn");
            host.Tap("ShopItemDlg/Others_Btn");
            host.Wait(1);

            TapThumb("経験値アップ");
            // The plus button raises the quantity to 2, so the cost shows twice the single price.
            Assert.True(host.Tap("ShopOthersBuyConfirm/numberCounter/plusBtn"));
            Assert.Equal("40", Text("ShopOthersBuyConfirm/cost"));
            host.Tap("ShopOthersBuyConfirm/buyConfirmBtn");
            host.Wait(1);

            // The success dialog offers to use the item at once.
            Assert.Equal(LanguageJP.SHOP_ITEMBUY_NOW_USE, Text("ShopBuySuccessDlg/buttonText"));
            Assert.Equal("110", Text("Header/coinNum"));
            Assert.Equal(2, player.player_item_list.Single(i => i.m_item_id == 5001).num);
            // Free coins are spent first: free coins end at 10 and paid coins stay at 100.
            Assert.Equal(new[] { 10, 100 }, new[] { player.player.free_coin, player.player.coin });
        }

        [Fact]
        public void J24_ATicketBoughtCountsInTheHeader()
        {
            PlayerState player = ToShop(p => { });
            host.Tap("ticketBuyBtn");
            host.Wait(1);
            TapThumb("シナリオチケット");
            host.Tap("ShopOthersBuyConfirm/buyConfirmBtn");
            host.Wait(1);

            Assert.Equal(LanguageJP.SHOP_ITEMBUY_BUYFINISH_MAINTEXT, Text("ConfirmDlg/textField"));
            // The ticket shows in the header, and the coins drop from the starting 50 to 40.
            Assert.Equal("1", Text("Header/ticketNum"));
            Assert.Equal("40", Text("Header/coinNum"));
            Assert.Equal(1, player.player.player_login_info.ticket_num);
        }

        [Fact]
        public void J24_ItemsSoldForMoneyShowAndAreBoughtAtTheirMoneyPrice()
        {
            PlayerState player = ToShop(p =>
            {
                // Makes three shop rows money-only at 100 + id % 10, so 5003 costs 103, 5007 costs
                // 107 and 5008 costs 108. Both the loaded master entities and the server's master
                // rows are edited so client and server agree.
                foreach (MItemShop row in host.Server.Master.Info.m_item_shop.Where(s => s.id == 5003 || s.id == 5007 || s.id == 5008))
                {
                    row.coin_price = 0;
                    row.money_price = 100 + row.id % 10;
                    host.Server.Master.Row("m_item_shop", row.id)["coin_price"] = 0;
                    host.Server.Master.Row("m_item_shop", row.id)["money_price"] = row.money_price;
                }
            });
            host.Tap("itemBuyBtn");
            host.Tap("ShopItemDlg/Others_Btn");
            host.Wait(1);
            // Each shop thumb shows the money price in place of coins.
            Assert.Equal("103", Thumb("経験値アップ").itemPriceText.text);
            host.Tap("ShopItemDlg/closeBtn");
            host.Tap("limitBuyBtn");
            host.Wait(1);
            Assert.Equal("108", Thumb("SPドリンク3本セット").itemPriceText.text);
            host.Tap("LimitedItemBuy/closeBtn");
            host.Tap("ticketBuyBtn");
            host.Wait(1);
            Assert.Equal("107", Thumb("シナリオチケット").itemPriceText.text);

            TapThumb("シナリオチケット");
            Assert.Equal("107", Text("ShopOthersBuyConfirm/cost"));
            host.Tap("ShopOthersBuyConfirm/buyConfirmBtn");
            host.Wait(1);
            Assert.Equal(1, player.player.player_login_info.ticket_num);
            // Money drops 1000 - 107 = 893, and the header coins stay at 50.
            Assert.Equal(893, player.player.money);
            Assert.Equal("50", Text("Header/coinNum"));
        }

        [Fact]
        public void J24_ALimitedItemIsSoldOnlyOnce()
        {
            PlayerState player = ToShop(p => { });
            host.Tap("limitBuyBtn");
            host.Wait(1);
            TapThumb("SPドリンク3本セット");
            host.Tap("ShopOthersBuyConfirm/buyConfirmBtn");
            host.Wait(1);
            Assert.Equal(LanguageJP.SHOP_ITEMBUY_NOW_USE, Text("ShopBuySuccessDlg/buttonText"));
            // After the purchase, item 2 is held four times.
            Assert.Equal(4, player.player_item_list.Single(i => i.m_item_id == 2).num);
            host.Tap("ShopBuySuccessDlg/closeBtn");

            // The same limited set is tried a second time and must be refused.
            TapThumb("SPドリンク3本セット");
            host.Tap("ShopOthersBuyConfirm/buyConfirmBtn");
            host.Wait(1);

            Assert.Equal(LanguageJP.SHOP_ITEMBUY_ERROR_MAINTEXT, Text("ConfirmDlg/textField"));
            // Coins fall from 50 to 35 once only, and the item count is unchanged, so the refused
            // attempt charged nothing.
            Assert.Equal("35", Text("Header/coinNum"));
            Assert.Equal(4, player.player_item_list.Single(i => i.m_item_id == 2).num);
        }

        [Fact]
        public void J24_AGachaMedalBoughtLeadsToTheGacha()
        {
            PlayerState player = ToShop(p => { });
            host.Tap("itemBuyBtn");
            host.Tap("ShopItemDlg/GachaMedal_Btn");
            host.Wait(1);
            TapThumb("ガチャメダル");
            host.Tap("ShopOthersBuyConfirm/buyConfirmBtn");
            host.Wait(1);
            // The medal lands as item 3. The success dialog then leads to the gacha with the shop
            // dialog closed.
            Assert.Equal(1, player.player_item_list.Single(i => i.m_item_id == 3).num);

            Assert.True(host.Tap("ShopAvatarGachaBuySuccessDlg/goToGachaBtn"));
            host.Wait(2);

            Assert.Null(host.Find("ShopItemDlg"));
            Assert.NotNull(host.FindScript<Game.Main.Gacha.GachaTop>());
        }

        [Fact]
        public void J24_AnAvatarPartTriedOnShowsTheStatChangeAndIsBoughtWithCoins()
        {
            // 100 paid coins on top of the usual 50. The dress costs 30, so the header ends at
            // 120.
            PlayerState player = ToShop(p => p.player.coin = 100);
            host.Tap("avatarBuyBtn");
            host.Wait(1);
            host.Tap("ShopAvatarDlg/tabs/Card_Btn");
            host.Wait(1);
            Assert.Equal("衣装", Text("Shop_Avatar/subTabs/Body/label"));
            host.Tap("Shop_Avatar/subTabs/Body");
            host.Wait(1);
            Assert.Equal("パーティドレス", Text("ShopAvatarThumb/itemNameText"));

            TapThumb("パーティドレス");
            host.Tap("ShopAvatarBuyConfirm/tryOnBtn");
            // Trying the part on shows its stat change before buying.
            Assert.Equal("(+40)", Text("TryOnDlg/yellChange"));
            host.Tap("TryOnDlg/coinBuyConfirmBtn");
            // The confirmation text is built from the price (30) and the coin currency name.
            Assert.Equal(string.Format(LanguageJP.CONFIRM_PAY_TYPE, 30, LanguageJP.SHOP_MONEY_COIN), Text("ShopSellCurrencyConfirm/confirmationPayTypeText"));
            host.Tap("ShopSellCurrencyConfirm/buyConfirmBtn");
            host.Wait(1);

            // An avatar purchase's success dialog leads to the avatar screen, not to the gacha.
            Assert.NotNull(host.Find("ShopAvatarGachaBuySuccessDlg/goToAvatarBtn"));
            Assert.Null(host.Find("ShopAvatarGachaBuySuccessDlg/goToGachaBtn"));
            Assert.Equal("120", Text("Header/coinNum"));
            Assert.Equal(1, player.player_item_list.Single(i => i.m_avatar_material_id == 5001).num);
        }

        [Fact]
        public void J24_AnAvatarPartIsBoughtWithMoney()
        {
            PlayerState player = ToShop(p => { });
            host.Tap("avatarBuyBtn");
            host.Wait(1);
            TapThumb("月夜のドレス");
            host.Tap("ShopAvatarBuyConfirm/moneyBuyConfirmBtn");
            host.Tap("ShopSellCurrencyConfirm/buyConfirmBtn");
            host.Wait(1);

            // Money falls from 1000 to 500. Coins are not used.
            Assert.Equal("500", Text("Header/moneyNum"));
            Assert.Equal(1, player.player_item_list.Single(i => i.m_avatar_material_id == 1002).num);
        }

        [Fact]
        public void AnAvatarPartTriedOnIsBoughtWithExactlyItsPriceInCoins()
        {
            // 30 paid and 0 free coins, exactly the dress's price. The purchase must still go
            // through and leave 0 coins.
            PlayerState player = ToShop(p => { p.player.free_coin = 0; p.player.coin = 30; });
            host.Tap("avatarBuyBtn");
            host.Wait(1);
            TapThumb("パーティドレス");
            host.Tap("ShopAvatarBuyConfirm/tryOnBtn");
            Assert.True(host.Tap("TryOnDlg/coinBuyConfirmBtn"));
            host.Tap("ShopSellCurrencyConfirm/buyConfirmBtn");
            host.Wait(1);

            Assert.Equal(0, player.player.coin);
            Assert.Equal(1, player.player_item_list.Single(i => i.m_avatar_material_id == 5001).num);
        }

        [Fact]
        public void NotEnoughCoinsShutTheBuyButtonsAnAvatarPartTakingPaidCoinsOnly()
        {
            // 40 coins in all, 20 free and 20 paid.
            ToShop(p => { p.player.free_coin = 20; p.player.coin = 20; });
            host.Tap("itemBuyBtn");
            host.Tap("ShopItemDlg/Others_Btn");
            host.Wait(1);
            TapThumb("魔法のしおり");
            // This item costs more than 40, so its buy tap is refused and the notActive cover is
            // shown. The exp item at 20 is affordable.
            Assert.False(host.Tap("ShopOthersBuyConfirm/buyConfirmBtn"));
            Assert.NotNull(host.Find("ShopOthersBuyConfirm/notActive"));
            host.Tap("ShopOthersBuyConfirm/closeBtn");
            TapThumb("経験値アップ");
            Assert.Null(host.Find("ShopOthersBuyConfirm/notActive"));
            host.Tap("ShopOthersBuyConfirm/closeBtn");
            host.Tap("ShopItemDlg/closeBtn");

            host.Tap("avatarBuyBtn");
            host.Wait(1);
            TapThumb("パーティドレス");

            Assert.Equal("パーティドレス", Text("ShopAvatarBuyConfirm/itemName"));
            // The dress costs 30 and only 20 paid coins are held. The coin button is shut although
            // 40 coins are held in total, while the money button still works.
            Assert.False(host.Tap("ShopAvatarBuyConfirm/coinBuyConfirmBtn"));
            Assert.NotNull(host.Find("ShopAvatarBuyConfirm/coinNotActive"));
            Assert.True(host.Tap("ShopAvatarBuyConfirm/moneyBuyConfirmBtn"));
        }

        [Fact]
        public void J25_TheAgeIsAskedBeforeTheFirstChargeAndTheUnpaidStoreAddsNoCoin()
        {
            // No product is added to Store, so the store charges nothing.
            PlayerState player = ToMyPage(p => { });
            host.Tap("Header/coinBuyBtn");
            host.Wait(1);
            TapThumb("コイン100枚");
            // Answering the age question before the first charge stores age_range 3 and closes the
            // question.
            host.Tap("AgeConfirmMenu/olderBtn");
            host.Wait(1);

            Assert.Equal(3, player.player.age_range);
            Assert.Null(host.Find("AgeConfirmMenu"));
            // Coins stay at 50, with no purchase record and no pending store purchase.
            Assert.Equal("50", Text("Header/coinNum"));
            Assert.Empty(player.player_purchase_info);
            Assert.Empty(Store.QueryPurchases());
        }

        [Fact]
        public void J25_AnUnderAgeChargeOverTheMonthlyLimitIsRefused()
        {
            // An under-age player (age_range 1) with a 500-coin product at 6000, which is over the
            // monthly limit.
            PlayerState player = ToMyPage(p => p.player.age_range = 1, "coin_500", 6000);
            host.Tap("Header/coinBuyBtn");
            host.Wait(1);
            TapThumb("コイン500枚");
            host.Wait(1);

            // The refusal dialog appears before any charge, and neither coins nor records change.
            Assert.Equal(LanguageJP.SHOP_COIN_OVER_TITLE, Text("ConfirmDlg/title"));
            Assert.Equal("50", Text("Header/coinNum"));
            Assert.Empty(Store.QueryPurchases());
            Assert.Empty(player.player_purchase_info);
        }

        [Fact]
        public void J25_APaidStoreAddsTheCoinsOnceVerifiedByTheServerAndReportsThePayment()
        {
            // A 100-coin product at 1200. The current KPI report count is taken before buying.
            PlayerState player = ToMyPage(p => p.player.age_range = 2, "coin_100", 1200);
            int kpiReports = host.Server.State.kpi.Values.Sum(h => h.Count);
            host.Tap("Header/coinBuyBtn");
            host.Wait(1);
            TapThumb("コイン100枚");
            host.Wait(1);

            // Coins go from 50 to 150 only after the server verifies the payment. The purchase
            // record holds 1200.
            Assert.Equal("150", Text("Header/coinNum"));
            Assert.Equal(100, player.player.coin);
            Assert.Equal(1200, player.player_purchase_info.Single().py_money);
            // The server's verification consumes the store purchase, leaving nothing pending. The
            // KPI count grows, showing the payment was reported.
            Assert.Empty(Store.QueryPurchases());
            Assert.True(host.Server.State.kpi.Values.Sum(h => h.Count) > kpiReports);
        }

        [Fact]
        public void J25_APaymentTheServerMissedIsVerifiedOnMyPage()
        {
            PlayerState player = ToMyPage(p => p.player.age_range = 3, "coin_100", 1200);
            host.Tap("Header/coinBuyBtn");
            host.Wait(1);
            // The server goes offline only after the coin page has loaded, so only the purchase
            // call misses it.
            host.Server.Offline = true;
            TapThumb("コイン100枚");
            host.Wait(1);
            // The store keeps the unverified purchase pending, and no coins are added.
            Assert.Single(Store.QueryPurchases());
            Assert.Equal(0, player.player.coin);

            host.Server.Offline = false;
            host.Tap("CoinBuy/closeBtn");
            // With the server back, leaving for the shop and returning to MyPage makes MyPage
            // verify the pending purchase. The header then shows 150 and nothing stays pending.
            host.Tap("Header/sideMenu/menuBtn");
            host.Tap("sideMenu/menuList/shopBtn");
            host.Wait(1);
            host.Tap("Header/sideMenu/menuBtn");
            host.Tap("sideMenu/menuList/myPageBtn");
            host.Wait(2);

            Assert.Equal("150", Text("Header/coinNum"));
            Assert.Empty(Store.QueryPurchases());
        }

        [Fact]
        public void J26_AnSpItemFromTheItemListRecoversTheSpInTheChosenCount()
        {
            // Starts SP at 20, with the recovery timer from now.
            PlayerState player = ToItemList(p => SetSp(p, 20));
            Use("SPドリンク");
            Assert.Equal("2", Text("ItemUseCommonDlg/ownCountValue"));
            // The right arrow raises the use count, so SP goes from 20 to the 100 maximum.
            host.Tap("ItemUseCommonDlg/rightArrow");
            Assert.Equal("SP 20 ⇒ 100", Text("ItemUseCommonDlg/valueChangeText"));
            host.Tap("ItemUseCommonDlg/useBtn");
            host.Wait(1);

            Assert.Equal(LanguageJP.ITEM_USE_USERSUCCEED_COMMON_TITLE, Text("ConfirmDlg/title"));
            Assert.Equal("100/100", Text("Header/spNum"));
            // Using every drink leaves a count of 0 and removes its thumb from the list.
            Assert.Equal(0, player.player_item_list.Single(i => i.m_item_id == 2).num);
            Assert.DoesNotContain(Thumbs(), t => t.title.text == "SPドリンク");
        }

        [Fact]
        public void J26_AnExpItemRaisesTheLevel()
        {
            // Gives one exp item. Using it adds 100 fans and raises character 1 to level 2,
            // opening the level-up dialog.
            PlayerState player = ToItemList(p => Give(p, 5001, 106, 1));
            Use("経験値アップ");
            Assert.Equal("ファン数 0 ⇒ 100", Text("EXPUseDlg/ItemUseCommonDlg/valueChangeText"));
            host.Tap("ItemUseCommonDlg/useBtn");
            host.Wait(1);

            Assert.NotNull(host.Find("LevelUpDlg"));
            Assert.Equal(2, player.CurrentGroup().player_character_list.Single(c => c.m_character_id == 1).level);
        }

        [Fact]
        public void J26_SpaceItemsRaiseThePartAndSnapshotLimits()
        {
            // Gives two material-space items and one save-space item.
            PlayerState player = ToItemList(p => { Give(p, 5002, 103, 2); Give(p, 5003, 113, 1); });
            Use("素材枠拡張");
            host.Tap("ItemUseCommonDlg/rightArrow");
            // After the right arrow the dialog shows the material limit going from 100 to 120.
            Assert.Equal("所持枠 100 ⇒ 120", Text("ItemUseCommonDlg/valueChangeText"));
            host.Tap("ItemUseCommonDlg/useBtn");
            host.Wait(1);
            host.Tap("ConfirmDlg/container/YesBtn");
            Use("保存枠拡張");
            host.Tap("ItemUseCommonDlg/useBtn");
            host.Wait(1);

            Assert.Equal(120, player.player_avatar_limit.avatar_material_limit_num);
            Assert.Equal(6, player.player_avatar_limit.avatar_save_limit_num);
            // Once both are used up only the SP drink's thumb remains.
            Assert.Equal(new[] { "SPドリンク" }, Thumbs().Select(t => t.title.text));
        }

        [Fact]
        public void ASpaceItemOfSeveralOwnedIsUsedUpToTheMaximum()
        {
            // Three owned with the limit at 280. Using them with the count raised must stop at
            // 300.
            PlayerState player = ToItemList(p => { Give(p, 5002, 103, 3); p.player_avatar_limit.avatar_material_limit_num = 280; });
            Use("素材枠拡張");
            Assert.True(host.Tap("ItemUseCommonDlg/rightArrow"));
            Assert.True(host.Tap("ItemUseCommonDlg/useBtn"));
            host.Wait(1);

            Assert.Equal(300, player.player_avatar_limit.avatar_material_limit_num);
        }

        [Fact]
        public void J26_EachItemOpensTheDialogOfItsType()
        {
            ToItemList(p => { Give(p, 5005, 105, 1); Give(p, 5004, 104, 1); Give(p, 3, 102, 1); });
            // Each item type opens its own dialog: the favor item opens FavorUpItemDlg and the
            // story item opens MemoryUseDlg.
            Use("好感度アップ");
            Assert.NotNull(host.FindScript<Game.Main.StoryPage.FavorUpItemDlg>());
            host.Tap("FavorUpItemDlg/CancelBtn");
            Use("魔法のしおり");
            Assert.NotNull(host.Find("MemoryUseDlg/ItemUseCommonDlg"));
            host.Tap("ItemUseCommonDlg/closeBtn");

            // The gacha medal's detail button cannot be tapped from the list.
            Assert.False(host.Tap(Thumbs().Single(t => t.title.text == "ガチャメダル").transform.parent.name + "/ItemThumb/detailBtn"));
        }

        [Fact]
        public void J26_TheNewStoryItemAddsAScenarioSlotThroughTheGroupSelect()
        {
            PlayerState player = ToItemList(p => Give(p, 5004, 104, 1));
            // Using the story item leads through a group select to a second character group.
            Use("魔法のしおり");
            host.Tap("ItemUseCommonDlg/useBtn");
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(5);
            host.Tap("CharacterGroupItem2");
            host.Wait(2);
            host.Tap("CharacterGroupSelectDetail/okBtn");
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(10);

            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
            // The player now has groups 1 and 2, a second save, and the story item count at 0.
            Assert.Equal(new[] { 1, 2 }, player.player_character_group_list.Select(g => g.m_character_group_id));
            Assert.Equal(2, player.player_save_list.Count);
            Assert.Equal(0, player.player_item_list.Single(i => i.m_item_id == 5004).num);
        }

        private string Text(string path)
        {
            // If nothing is found at the path, this throws a null reference.
            return host.Find(path).GetComponent<Text>().text;
        }

        private ItemBuyThumbCommon Thumb(string name)
        {
            // Searches all loaded thumbs. Single requires exactly one thumb with that name on
            // screen.
            return UnityEngine.Object.FindObjectsOfType<ItemBuyThumbCommon>().Single(t => t.itemNameText.text == name);
        }

        // Taps the buy button of the shop's thumb with this name.
        private void TapThumb(string name)
        {
            ItemBuyThumbCommon thumb = Thumb(name);
            // The path is built from the thumb's parent and its own object name, ending at its buy
            // button.
            Assert.True(host.Tap(thumb.transform.parent.name + "/" + thumb.name + "/itemBuyButton"));
        }

        private Game.Main.Item.ItemThumb[] Thumbs()
        {
            // Every item-list thumb loaded in the scene.
            return UnityEngine.Object.FindObjectsOfType<Game.Main.Item.ItemThumb>();
        }

        // Taps the item's use button in the item list.
        private void Use(string itemName)
        {
            // Single requires exactly one thumb titled itemName. Its detail button is the one that
            // opens the use dialog.
            Assert.True(host.Tap(Thumbs().Single(t => t.title.text == itemName).transform.parent.name + "/ItemThumb/detailBtn"));
        }

        private static void Give(PlayerState player, int mItemId, int itemType, int num)
        {
            // The row id is derived from the master id, for example 5001 gives 95001.
            player.player_item_list.Add(new PlayerItem { id = 90000 + mItemId, m_item_id = mItemId, item_type = itemType, num = num });
        }

        private static void SetSp(PlayerState player, int sp)
        {
            PlayerLoginInfo info = player.player.player_login_info;
            info.sp = sp;
            // Starts the recovery timer at the current local time so the SP reads as set when the
            // page loads.
            info.recover_sp_start_at = Game.Util.DateTimeUtil.GetCurrentLocalTimeStamp();
        }

        // The item list, opened from the success dialog of an SP drink bought in the item shop.
        private PlayerState ToItemList(Action<PlayerState> setup)
        {
            // Buys one SP drink and opens the item list from its success dialog. The drink
            // therefore also appears in the list.
            PlayerState player = ToShop(setup);
            host.Tap("itemBuyBtn");
            host.Wait(1);
            TapThumb("SPドリンク");
            host.Tap("ShopOthersBuyConfirm/buyConfirmBtn");
            host.Wait(1);
            Assert.True(host.Tap("ShopBuySuccessDlg/itemListBtn"));
            host.Wait(1);
            return player;
        }

        private PlayerState ToShop(Action<PlayerState> setup)
        {
            PlayerState player = ToMyPage(setup);
            host.Tap("Header/sideMenu/menuBtn");
            // Assert.True checks that the shop entry was tappable in the side menu.
            Assert.True(host.Tap("sideMenu/menuList/shopBtn"));
            host.Wait(1);
            return player;
        }

        // A registered player who has chosen a character and finished the tutorial, signed in to MyPage.
        private PlayerState ToMyPage(Action<PlayerState> setup, string productOnSale = null, int price = 0)
        {
            // Registers on a first host, then disposes it and keeps its data directory for the
            // second boot.
            host = GameHost.Boot();
            Registration.Register(host);
            string dataDir = host.DataDir;
            host.Dispose();

            // The battle SP timer singleton is disposed between the two hosts.
            BattleSPTimer.GetInstance().Dispose();
            host = GameHost.Boot(dataDir);
            // Stores every tutorial bit so the second boot counts all tutorials as done.
            PlayerPrefs.SetInt("TUTORIAL_VALUE", TutorialController.getInstance().GetAllTutorialValue());
            wasTutorialUser = TutorialController.getInstance().isTutorialUser;
            TutorialController.getInstance().isTutorialUser = false;
            PlayerState player = host.Server.State.players.Values.Single();
            // setup runs before the start tap, so sign-in loads the changed state.
            setup(player);
            if (productOnSale != null)
            {
                // Lists a product in Store at the given price in JPY for the coin tests.
                Store.AddProduct(productOnSale, price, "JPY");
            }
            host.Tap("startButton");
            host.Wait(5);
            // The helper fails here unless sign-in reached MyPage.
            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
            return player;
        }
    }
}
