/*
 * Drives the game's UI through a booted host to check avatar dress-up, part selling, snapshot
 * saving and the album's replay screens. Every test reaches MyPage through ToMyPage, directly or
 * via ToAvatar. ToMyPage boots a new host for the shared registered player, lets the test's setup
 * lambda edit the server-side PlayerState before sign-in, and then taps start. The tests tap and
 * press UI paths by name, wait for screens to settle, and assert on both on-screen text and the
 * PlayerState they captured. Give, Wear and Snap build that state, using ids linked by fixed
 * offsets. Dispose restores the tutorial flag and deletes the host's data directory after each
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Language;
using Game.Common.PhotoMusicView;
using Game.Common.Sound;
using Game.Main.Album;
using Game.Main.Avatar;
using Game.Main.Battle;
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
    /// Dress-up, avatar snapshots and the album (J19-J21) from MyPage's avatar button and the side menu's album,
    /// against the server stand-in.
    /// </summary>
    public class AvatarTests : IDisposable, IClassFixture<RegisteredPlayer>
    {
        /// <summary>
        /// Comes from the class fixture, so every test in the class uses the same registered
        /// player, while each test boots its own host from it.
        /// </summary>
        private readonly RegisteredPlayer registered;
        /// <summary>
        /// Set by ToMyPage; Dispose relies on it.
        /// </summary>
        private GameHost host;
        /// <summary>
        /// The tutorial flag as it was before ToMyPage cleared it, so Dispose can put it back.
        /// </summary>
        private bool wasTutorialUser;

        public AvatarTests(RegisteredPlayer registeredPlayer)
        {
            registered = registeredPlayer;
        }

        public void Dispose()
        {
            TutorialController.getInstance().isTutorialUser = wasTutorialUser;
            host.Dispose();
            // Removes the host's data directory with everything in it, after the host is disposed.
            Directory.Delete(host.DataDir, true);
        }

        [Fact]
        public void J19_PartsChosenFromMyPageAreSavedAndWornOnTheNextVisit()
        {
            // Items 2001 and 2002 share item type 10, and 2003 has type 12, with created_at 1, 2
            // and 3.
            PlayerState player = ToAvatar(p => { Give(p, 2001, 10, 1, 1); Give(p, 2002, 10, 9, 2); Give(p, 2003, 12, 1, 3); });
            Assert.Equal("天城 翔スキル", Text("Avatar/charaSkillName"));
            Assert.Equal("475", Text("Avatar/yalePoint"));
            Assert.Equal("485", Text("Avatar/attackPoint"));

            host.Tap("avatarMakingThumb_2001");
            host.Tap("avatarMakingThumb_2003");
            Assert.True(host.Tap("Avatar/saveBtn"));
            host.Wait(1);

            Assert.Equal(LanguageJP.SAVE_COMPLETE, Text("ConfirmDlg/textField"));
            // Worn sorts by id, so the order in which the parts were tapped does not matter here.
            Assert.Equal(new[] { 2001, 2003 }, Worn(player));
            // Each layer path is paired with the sprite expected on it, index by index, so the
            // body and make layers show the two saved parts.
            Assert.Equal(new[] { "background001", "chara01_body2001", "chara01_face001", "chara01_make2003", "effect001", "logo001" },
                new[] { "avatarBackgroudLayer", "avatarMain/1600", "avatarMain/1700", "avatarMain/1800", "avatarMain/2000", "avatarMain/2100" }.Select(l => host.Find("Avatar/container/AvatarPhoto/" + l).GetComponent<Image>().sprite.name));
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Tap("Avatar/backBtn");
            host.Wait(2);
            host.Tap("MyPage/avatarButton");
            host.Wait(2);
            // The grid lists newest first, so 2003 (created_at 3) comes before 2001 (created_at
            // 1).
            Assert.Equal(new[] { 2003, 2001 }, Thumbs().Where(t => t.isUsing).Select(t => t.playerItem.m_avatar_material_id));
        }

        [Fact]
        public void J19_APartOfALayerTakenReplacesTheWornOneUntilReset()
        {
            // 2001 and 2002 are both type 10, so taking 2002 must drop the worn 2001.
            PlayerState player = ToAvatar(p => { Give(p, 2001, 10, 1, 1); Give(p, 2002, 10, 1, 2); Wear(p, 2001); });
            host.Tap("avatarMakingThumb_2002");
            Assert.Equal(new[] { 2002 }, Thumbs().Where(t => t.isUsing).Select(t => t.playerItem.m_avatar_material_id));

            host.Tap("Avatar/resetBtn");
            host.Wait(0.5f);

            Assert.Equal(new[] { 2001 }, Thumbs().Where(t => t.isUsing).Select(t => t.playerItem.m_avatar_material_id));
            // After a reset nothing differs from the saved state, so the save button is disabled
            // and the server still has only 2001 worn.
            Assert.False(host.Find("Avatar/saveBtn").GetComponent<Button>().enabled);
            Assert.Equal(new[] { 2001 }, Worn(player));
        }

        [Fact]
        public void J19_TheGridShowsACategoryAndSortsByTimeOrPointEitherWay()
        {
            ToAvatar(p => { Give(p, 2001, 10, 1, 1); Give(p, 2002, 10, 1, 2); Give(p, 2003, 12, 1, 3); Give(p, 2004, 16, 1, 4); });
            // The default order is created_at descending: 4, 3, 2, 1 gives 2004, 2003, 2002, 2001.
            Assert.Equal(new[] { 2004, 2003, 2002, 2001 }, Shown());
            Assert.Equal(new[] { 2001, 2002, 2003, 2004 }, Sorted("orderBtn"));
            // The second sort key gives an order that is not created_at order.
            Assert.Equal(new[] { 2002, 2003, 2004, 2001 }, Sorted("jpBtn"));
            // orderBtn reverses whichever key is active: the result is exactly the jpBtn order
            // backwards.
            Assert.Equal(new[] { 2001, 2004, 2003, 2002 }, Sorted("orderBtn"));

            // Only the type 16 part is in this tab, and the types 10 and 12 parts go to the card
            // tab, which keeps the reversed order.
            Assert.Equal(new[] { 2004 }, Sorted("Avatar/tabs/Scene_Btn"));
            Assert.Equal(new[] { 2001, 2003, 2002 }, Sorted("Avatar/tabs/Card_Btn"));
            Assert.Equal("ヘア", Text("subTabs/subTab3/label"));
            Assert.Null(host.Find("subTabs/subTab4"));
            Assert.Equal(new[] { 2003 }, Sorted("subTabs/subTab3"));
        }

        [Fact]
        public void J19_LeavingWithAnotherCharacterUnsavedAsksToSaveAndSavesIt()
        {
            PlayerState player = ToAvatar(p => { });
            host.Tap("Avatar/characterChangeBtn");
            Assert.Equal("柊 蓮スキル", Text("Avatar/charaSkillName"));

            host.Tap("Avatar/backBtn");
            Assert.True(host.Tap("AvatarSavePopup/saveBtn"));
            host.Wait(1);
            // Saving from the leave popup writes the switched character (id 2) into the current
            // group.
            Assert.Equal(2, player.CurrentGroup().selected_m_character_id);
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(2);

            Assert.Null(host.Find("Avatar"));
            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
        }

        [Fact]
        public void J19_ALongPressSellsPartsForTheMoneyShownBeforeAndAfter()
        {
            // 2002 has num 2, and the player starts with 1,000 money.
            PlayerState player = ToAvatar(p => { Give(p, 2001, 10, 1, 1); Give(p, 2002, 10, 2, 2); });
            Assert.True(host.Press("avatarMakingThumb_2002"));
            Assert.Equal("タキシード", Text("AvatarSellPopup/avatarDesc"));
            host.Tap("AvatarSellPopup/numberCounter/plusBtn");
            // Two copies cost 60, so each sells for 30.
            Assert.Equal("60", Text("AvatarSellPopup/price"));
            host.Tap("AvatarSellPopup/sellBtn");
            Assert.Equal("売却額：60エル", Text("AvatarSaveDlg/coin"));
            host.Tap("AvatarSaveDlg/okBtn");
            host.Wait(1);

            Assert.Equal("売却しました。\n所持エル：1,000 ⇒ 1,060", Text("AvatarSellCompletePopup/moneyChange"));
            Assert.Equal(1060, player.player.money);
            // Both copies of 2002 are gone, leaving one kind of item, which the package counter
            // shows as 1/100.
            Assert.Equal(new[] { 2001 }, Shown());
            Assert.Equal("所持枠 1/100", Text("AvatarEditPage/package"));
        }

        [Fact]
        public void J19_OfAWornPartOneIsKeptAndTheLastCannotBeSold()
        {
            // 2003 is worn with num 1, and 2002 is worn with num 2.
            PlayerState player = ToAvatar(p => { Give(p, 2002, 10, 2, 1); Give(p, 2003, 12, 1, 2); Wear(p, 2002); Wear(p, 2003); });
            host.Press("avatarMakingThumb_2003");
            // The last copy of a worn part shows the disabled button, and tapping sell then opens
            // no dialog.
            Assert.True(host.Find("AvatarSellPopup/diableBtn").activeSelf);
            host.Tap("AvatarSellPopup/sellBtn");
            Assert.Null(host.Find("AvatarSaveDlg"));
            host.Tap("AvatarSellPopup/closeBtn");

            host.Press("avatarMakingThumb_2002");
            // Tap returns false because the counter cannot go past 1 when one copy must stay worn.
            Assert.False(host.Tap("AvatarSellPopup/numberCounter/plusBtn"));
            host.Tap("AvatarSellPopup/sellBtn");
            host.Tap("AvatarSaveDlg/okBtn");
            host.Wait(1);

            Assert.Equal(1, player.player_item_list.Single(i => i.m_avatar_material_id == 2002).num);
            Assert.Equal(new[] { 2002, 2003 }, Worn(player));
            // One copy sold at 30 takes the money from 1,000 to 1,030.
            Assert.Equal(1030, player.player.money);
        }

        [Fact]
        public void J20_ASnapshotSavedIsShownInTheAlbumAndDeletedById()
        {
            PlayerState player = ToMyPage(p => { Give(p, 2002, 10, 1, 1); Wear(p, 2002); });
            SaveSnapshot();
            PlayerAlbumAvatarSave save = player.player_album_avatar_save_list.Single();
            // Only body 2002 came from the test's items, while the face, make and background ids
            // come from values the test never gave.
            Assert.Equal(new[] { 1, 1, 2002, 11, 21, 31 }, new[] { save.m_character_group_id, save.selected_m_character_id,
                save.character_1_body_m_avatar_material_id, save.character_1_face_m_avatar_material_id, save.character_1_making_m_avatar_material_id, save.background_m_avatar_material_id });

            ToAlbumDetail(1);
            host.Tap("Avatar_Btn");
            host.Wait(1);
            // With no limit set, the album shows a limit of 5.
            Assert.Equal("1/5", Text("Avatar_Page/JacetValueNum"));
            host.Tap("AvatarPicture_" + save.id + "/pictureBtn");
            host.Wait(0.5f);
            host.Tap("AvatarDlg/DeleteBtn");
            host.Tap("ConfirmDlg/container/YesBtn");
            host.Wait(1);

            Assert.Empty(player.player_album_avatar_save_list);
            Assert.Equal(LanguageJP.DELETE_CONFIRM_COMPLETE_DLG, Text("ConfirmDlg/textField"));
            Assert.Equal("0/5", Text("Avatar_Page/JacetValueNum"));
            Assert.Null(host.Find("AvatarPicture_" + save.id));
        }

        [Fact]
        public void J20_AFullAlbumRefusesASnapshotUntilASpaceItemWidensIt()
        {
            // The limit of 1 is already used by Snap's entry, and the item has id 1000 + 0 + 5003
            // = 6003.
            PlayerState player = ToMyPage(p => { p.player_avatar_limit.avatar_save_limit_num = 1; Snap(p); Give(p, 0, 113, 1, 1, 5003); });
            SaveSnapshot();
            Assert.Single(player.player_album_avatar_save_list);

            ToAlbumDetail(1);
            host.Tap("Avatar_Btn");
            host.Wait(1);
            // The count is wrapped in a red color tag when the album is full.
            Assert.Equal("<color=#ff0000>1</color>/1", Text("Avatar_Page/JacetValueNum"));
            host.Tap("Avatar_Page/SpreadBtn");
            Assert.Equal("保存枠 1 ⇒ 2", Text("ItemUseCommonDlg/valueChangeText"));
            host.Tap("ItemUseCommonDlg/useBtn");
            host.Wait(1);

            Assert.Equal(2, player.player_avatar_limit.avatar_save_limit_num);
            Assert.Equal("1/2", Text("Avatar_Page/JacetValueNum"));
        }

        [Fact]
        public void J21_ACgOfAChapterReadIsReplayedWithItsLinesAndVoice()
        {
            // Only scenario 1 is marked read, which unlocks the first entry of each album page.
            ToMyPage(p => p.read_scenario_list.Add(1));
            ToAlbumDetail(1);
            // Tap returns false because the second entry is still locked.
            Assert.False(host.Tap("Event_Page/grid/itemBase1/albumButton"));
            host.Tap("Event_Page/grid/itemBase0/albumButton");
            Assert.Equal("放課後の約束", Text("AlbumDetailConfirmDlg/albumLabel"));
            host.Tap("AlbumDetailConfirmDlg/readScenarioBtn");
            host.Wait(1.5f);

            Assert.Equal(new[] { "約束だからな。", "また明日、ここで会おう。" }, Lines());
            Assert.Contains(SoundPlayer.GetInstance().GetComponents<AudioSource>(), a => a.clip != null && a.clip.name == "cv001_cg2001" && a.isPlaying);
            // Each tap on the second thumb is followed by a wait so the view can settle; after two
            // taps one line remains.
            host.Tap("PhotoViewThumb#2/viewThumbButton");
            host.Wait(1);
            host.Tap("PhotoViewThumb#2/viewThumbButton");
            host.Wait(1);
            Assert.Equal(new[] { "約束だからな。" }, Lines());
        }

        [Fact]
        public void J21_AScenarioReadIsReplayedAndAVoiceScenarioAboveTheLevelStaysLocked()
        {
            ToMyPage(p => p.read_scenario_list.Add(1));
            ToAlbumDetail(1);
            host.Tap("Scenario_Btn");
            host.Wait(1);
            Assert.False(host.Tap("Scenario_Page/grid/itemBase1/albumButton"));
            host.Tap("Scenario_Page/grid/itemBase0/albumButton");
            Assert.Equal("翔編 第1話", Text("AlbumDetailConfirmDlg/content"));
            Replay("trunk/Chara01", "Chara01_01");

            // On the voice page the second entry needs level 3 and refuses the tap.
            host.Tap("VoiceScenario_Btn");
            host.Wait(1);
            Assert.Equal("Lv.3で解放", Text("VoiceScenario_Page/grid/itemBase1/openLevel"));
            Assert.False(host.Tap("VoiceScenario_Page/grid/itemBase1/albumButton"));
            host.Tap("VoiceScenario_Page/grid/itemBase0/albumButton");
            Replay("extra/Voice", "Voice_2001");
        }

        [Fact]
        public void J21_TheEndingCompleteSheetShowsTheShareReadAndSwitchesTeams()
        {
            ToMyPage(p => p.read_scenario_list.Add(1));
            ToAlbumDetail(1);
            host.Tap("AlbumDetail/jumpCompleteSheet");
            host.Wait(1);
            // One of the two chapters is read, giving 50%.
            Assert.Equal("50%", Text("EndingCompleteSheet/completeStatusObj/completeStatusPercentage"));
            EndingCompleteSheetThumb first = host.Find("CharacterEndSheet_Page/grid/itemBase0").GetComponentInChildren<EndingCompleteSheetThumb>();
            EndingCompleteSheetThumb second = host.Find("CharacterEndSheet_Page/grid/itemBase1").GetComponentInChildren<EndingCompleteSheetThumb>();
            Assert.Equal(new[] { "第1話", "第2話" }, new[] { first.title.text, second.title.text });
            Assert.Equal(new[] { false, true }, new[] { first.lockBg.activeSelf, second.lockBg.activeSelf });

            // After the switch the status object is removed, and the name changes to the team
            // page's label.
            host.Tap("EndingCompleteSheet/changeTeamBtn");
            host.Wait(1);

            Assert.Equal("月影芸能事務所", Text("tabs/CharacterCommon_Btn/label"));
            Assert.Equal("共通編", Text("EndingCompleteSheet/completeCharacterName"));
            Assert.Null(host.Find("EndingCompleteSheet/completeStatusObj"));
        }

        private string Text(string path)
        {
            // Throws if the path is missing or has no Text, which fails the test.
            return host.Find(path).GetComponent<Text>().text;
        }

        // The parts in the grid, in its order.
        private List<AvatarMakingThumb> Thumbs()
        {
            return host.Find("AvatarEditPage/grid").GetComponentsInChildren<AvatarMakingThumb>().ToList();
        }

        private IEnumerable<int> Shown()
        {
            return Thumbs().Select(t => t.playerItem.m_avatar_material_id);
        }

        private IEnumerable<int> Sorted(string toggle)
        {
            // The wait lets the grid rebuild before Shown reads it.
            host.Tap(toggle);
            host.Wait(0.5f);
            return Shown();
        }

        private static IEnumerable<int> Worn(PlayerState player)
        {
            // Maps each worn PlayerAvatar to its item through player_item_id; Single throws if two
            // items share an id.
            return player.player_avatar_list.Select(a => player.player_item_list.Single(i => i.id == a.player_item_id).m_avatar_material_id).OrderBy(id => id);
        }

        private List<string> Lines()
        {
            // Collects the text of every PhotoViewThumb in the scene, so the count of lines is
            // checked as well as their words.
            return UnityEngine.Object.FindObjectsOfType<PhotoViewThumb>().Select(t => t.textField.text).ToList();
        }

        // The album's read button plays the scenario file in the scenario scene, which closes at its end.
        private void Replay(string path, string label)
        {
            host.Tap("AlbumDetailConfirmDlg/readScenarioBtn");
            host.Wait(0.5f);
            // After 0.5 s the scenario scene must be up with the expected file and label, and
            // after a further 3 s it must have closed back to AlbumDetail.
            Assert.NotNull(GameObject.Find("Scenario"));
            Assert.Equal(path, Game.Scenario.ScenarioController.scenarioPath);
            Assert.Equal(label, Game.Scenario.ScenarioController.CurrentScenarioLabel);
            host.Wait(3);
            Assert.Null(GameObject.Find("Scenario"));
            Assert.NotNull(host.Find("AlbumDetail"));
        }

        // The game's snapshot request, as the event page's camera sends it.
        private void SaveSnapshot()
        {
            // The request runs once launch is set, and the wait gives it time to reach the server
            // state.
            new GameObject("Snapshot").AddComponent<BELAvatarsnapAddLogic>().launch = true;
            host.Wait(1);
        }

        private static void Give(PlayerState player, int mAvatarMaterialId, int itemType, int num, int createdAt, int mItemId = 0)
        {
            PlayerItem item = new PlayerItem();
            // The id is the material id plus the item id plus 1000, for example 2001 gives 3001,
            // which Wear relies on; two Gives with the same sum would clash.
            item.id = 1000 + mAvatarMaterialId + mItemId;
            item.m_avatar_material_id = mAvatarMaterialId;
            item.m_item_id = mItemId;
            item.item_type = itemType;
            item.num = num;
            item.created_at = createdAt;
            player.player_item_list.Add(item);
        }

        private static void Wear(PlayerState player, int mAvatarMaterialId)
        {
            // Links to 1000 + material id, which matches only items given with mItemId 0; the
            // avatar id is 9000 + material id, for example 11001.
            player.player_avatar_list.Add(new PlayerAvatar { id = 9000 + mAvatarMaterialId, player_item_id = 1000 + mAvatarMaterialId });
        }

        private static void Snap(PlayerState player)
        {
            // A saved snapshot with id 8000 in save slot 1, used to fill an album whose limit is
            // 1.
            player.player_album_avatar_save_list.Add(new PlayerAlbumAvatarSave { id = 8000, m_character_group_id = 1, save_index = 1, selected_m_character_id = 1,
                character_1_body_m_avatar_material_id = 1, character_1_face_m_avatar_material_id = 11, character_1_making_m_avatar_material_id = 21 });
        }

        private PlayerState ToAvatar(Action<PlayerState> setup)
        {
            PlayerState player = ToMyPage(setup);
            host.Tap("MyPage/avatarButton");
            host.Wait(2);
            return player;
        }

        // The side menu's album, then the character's page.
        private void ToAlbumDetail(int mCharacterId)
        {
            host.Tap("Header/sideMenu/menuBtn");
            host.Tap("sideMenu/menuList/albumBtn");
            host.Wait(1);
            // Picks the character by its figure sprite name, for example id 1 gives
            // characterselect_tmb_chara01; Single fails unless exactly one matches.
            PointerInput.Tap(UnityEngine.Object.FindObjectsOfType<AlbumCharacterItem>().Single(i => i.figure.sprite.name == "characterselect_tmb_chara0" + mCharacterId).gameObject);
            host.Wait(2);
        }

        // A registered player (its new story with the first character selected) who has finished the tutorial, signed in to MyPage.
        private PlayerState ToMyPage(Action<PlayerState> setup)
        {
            // Disposes the battle timer singleton before a new host boots.
            BattleSPTimer.GetInstance().Dispose();
            host = registered.Boot();
            // Stores every tutorial value so the game treats the tutorial as finished.
            PlayerPrefs.SetInt("TUTORIAL_VALUE", TutorialController.getInstance().GetAllTutorialValue());
            wasTutorialUser = TutorialController.getInstance().isTutorialUser;
            TutorialController.getInstance().isTutorialUser = false;
            PlayerState player = host.Server.State.players.Values.Single();
            // Runs before the start tap, so the sign-in loads the edited state; Single above
            // requires exactly one player.
            setup(player);
            host.Tap("startButton");
            host.Wait(5);
            Assert.NotNull(host.FindScript<Game.Main.MyPage.MyPage>());
            return player;
        }
    }
}
