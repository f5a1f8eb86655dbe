/*
 * Unit checks of the client's data layer, run without a host. They cover the orderings
 * SortPlayerItemList gives PlayerItem and BELPlayerItem lists. They also cover how
 * PlayerDataSetter merges update lists into the static player data that PlayerDataGetter reads.
 * Inputs are built with LitJson from small JSON strings, so their keys must match the model
 * fields. Tests that read static state (master data, PlayerData) set it up themselves first.
 */
using System;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Manager;
using LitJson;
using Xunit;

namespace Game.Tests
{
    public class DataLayerTests
    {
        [Fact]
        public void PlayerItemsByCreateTimeGoNewestFirstOrOldestFirstThenByMaterial()
        {
            // Two items share created_at 100, so the tie-break by material shows.
            List<PlayerItem> items = JsonMapper.ToObject<List<PlayerItem>>("[" +
                "{\"id\":1,\"m_avatar_material_id\":5,\"created_at\":100}," +
                "{\"id\":2,\"m_avatar_material_id\":3,\"created_at\":200}," +
                "{\"id\":3,\"m_avatar_material_id\":4,\"created_at\":100}]");

            // With true, newest first: 200 (material 3), then the two at 100 by material, 4 and 5;
            // with false, oldest first: 4 and 5, then 3.
            Assert.Equal(new[] { 3, 4, 5 }, SortPlayerItemList.SortPlayerItem(items, SortType.CreateTime, true).ConvertAll(a => a.m_avatar_material_id));
            Assert.Equal(new[] { 4, 5, 3 }, SortPlayerItemList.SortPlayerItem(items, SortType.CreateTime, false).ConvertAll(a => a.m_avatar_material_id));
        }

        [Fact]
        public void PlayerItemsByPointFollowTheMasterMaterialsPointThenMaterial()
        {
            // Points come from master data by material id: 1 and 3 have 30, 4 has 20 and 2 has 10.
            MasterDataManager.SetData(JsonMapper.ToObject<MasterDataInfo>("{\"m_avatar_material\":[" +
                "{\"id\":1,\"avatar_point\":30},{\"id\":2,\"avatar_point\":10}," +
                "{\"id\":3,\"avatar_point\":30},{\"id\":4,\"avatar_point\":20}]}"));
            List<PlayerItem> items = JsonMapper.ToObject<List<PlayerItem>>(
                "[{\"m_avatar_material_id\":3},{\"m_avatar_material_id\":1},{\"m_avatar_material_id\":2},{\"m_avatar_material_id\":4}]");

            // Ascending gives 10 (2), 20 (4), then 30 for 1 and 3 by material; descending still
            // breaks the tie ascending, 1 before 3.
            Assert.Equal(new[] { 2, 4, 1, 3 }, SortPlayerItemList.SortPlayerItem(items, SortType.Point, true).ConvertAll(a => a.m_avatar_material_id));
            Assert.Equal(new[] { 1, 3, 4, 2 }, SortPlayerItemList.SortPlayerItem(items, SortType.Point, false).ConvertAll(a => a.m_avatar_material_id));
        }

        [Fact]
        public void FormatPlayerItemKeepsTheCategoryOrSubCategoryItemsSorted()
        {
            // In this data, item types 10 and 11 make up the Card items (ids 1, 5 and 3); 16 is
            // Background and 101 falls in neither.
            List<PlayerItem> items = JsonMapper.ToObject<List<PlayerItem>>("[" +
                "{\"id\":1,\"item_type\":10,\"created_at\":100}," +
                "{\"id\":2,\"item_type\":16,\"created_at\":500}," +
                "{\"id\":3,\"item_type\":11,\"created_at\":300}," +
                "{\"id\":4,\"item_type\":101,\"created_at\":400}," +
                "{\"id\":5,\"item_type\":10,\"created_at\":200}," +
                "{\"id\":6,\"item_type\":16,\"created_at\":600}]");

            // Card without a sort type goes newest first: 300 (id 3), 200 (id 5), 100 (id 1).
            Assert.Equal(new[] { 3, 5, 1 }, SortPlayerItemList.FormatPlayerItem(items, AvatarCategory.Card).ConvertAll(a => a.id));
            // Body keeps only type 10, and the false flag sorts it oldest first: 100 (id 1), then
            // 200 (id 5).
            Assert.Equal(new[] { 1, 5 }, SortPlayerItemList.FormatPlayerItem(items, AvatarCategory.Card, AvatarSubCategory.Body, SortType.CreateTime, false).ConvertAll(a => a.id));
            // Background holds the two type 16 items, newest first: 600 (id 6), then 500 (id 2).
            Assert.Equal(new[] { 6, 2 }, SortPlayerItemList.FormatPlayerItem(items, AvatarSubCategory.Background).ConvertAll(a => a.id));
        }

        [Fact]
        public void BELPlayerItemsGoOldestFirstByTimeAndHighestFirstByPoint()
        {
            // BELPlayerItem takes its points from its own avatarMaterial instead of master data.
            List<BELPlayerItem> items = new List<BELPlayerItem>();
            int[] createdAt = { 300, 100, 200 };
            int[] points = { 20, 10, 30 };
            for (int i = 0; i < 3; i++)
            {
                items.Add(new BELPlayerItem { id = i + 1, created_at = createdAt[i], avatarMaterial = new MAvatarMaterial { avatar_point = points[i] } });
            }

            // Oldest first gives 100 (id 2), 200 (id 3), 300 (id 1); Default orders the same way;
            // Point goes highest first: 30, 20, 10.
            Assert.Equal(new[] { 2, 3, 1 }, SortPlayerItemList.SortPlayerItem(items, SortType.CreateTime).ConvertAll(a => a.id));
            Assert.Equal(new[] { 2, 3, 1 }, SortPlayerItemList.SortPlayerItem(items, SortType.Default).ConvertAll(a => a.id));
            Assert.Equal(new[] { 3, 1, 2 }, SortPlayerItemList.SortPlayerItem(items, SortType.Point).ConvertAll(a => a.id));
        }

        [Fact]
        public void UpdateInfoListsReplaceTheirDictionaryByIdAndWhatItLacksIsKept()
        {
            // Init seeds player 8 with money 50, present box 9 and item 1.
            PlayerData.Init(JsonMapper.ToObject<PlayerSignInResponse>("{\"UPDATE_INFO\":{\"player\":{\"id\":8,\"money\":50}," +
                "\"present_box_list\":[{\"id\":9}],\"player_item_list\":[{\"id\":1,\"num\":1}]}}"));

            UpdateInfoData update = JsonMapper.ToObject<UpdateInfoData>(
                "{\"player_item_list\":[{\"id\":4,\"num\":2},{\"id\":2,\"num\":7}]}");
            // The update holds only player_item_list, so its other lists and player are unset, and
            // the setters must leave the old values.
            PlayerDataSetter.SetPlayer(update.player);
            PlayerDataSetter.SetPresentBoxDictionary(update.present_box_list);
            PlayerDataSetter.SetPlayerItemDictionary(update.player_item_list);

            Dictionary<int, PlayerItem> items = PlayerDataGetter.GetPlayerItemDictionary();
            // Item 1 is gone because the list replaces the dictionary rather than merging into it;
            // SortedSet fixes the key order for the comparison.
            Assert.Equal(new[] { 2, 4 }, new SortedSet<int>(items.Keys));
            Assert.Equal(7, items[2].num);
            Assert.Equal(new[] { 9 }, PlayerDataGetter.GetPresentBoxDictionary().Keys);
            Assert.Equal(50, PlayerDataGetter.GetPlayer().money);
        }

        [Fact]
        public void UpdateInfoListsWithoutIdAreKeyedByTheirOrder()
        {
            // A fresh response object, so the guest dictionary starts without data from earlier
            // tests.
            PlayerData.playerSignInResponseData = new PlayerSignInResponseData();
            UpdateInfoData update = JsonMapper.ToObject<UpdateInfoData>(
                "{\"guest_player_list\":[{\"player_id\":50},{\"player_id\":20}]}");

            // Guests carry no id, so their keys are 0 and 1 in list order, not player_id.
            PlayerDataSetter.SetGuestPlayerDictionary(update.guest_player_list);

            Dictionary<int, GuestPlayer> guests = PlayerDataGetter.GetGuestPlayerList();
            Assert.Equal(2, guests.Count);
            Assert.Equal(50, guests[0].player_id);
            Assert.Equal(20, guests[1].player_id);
        }

        [Fact]
        public void SetPlayerRefillsTheFreeTicketsOnlyOnANewDay()
        {
            // Noon local time on a set day, so four hours earlier stays on the same local day and
            // 24 hours earlier is the day before.
            int noon = (int)new DateTimeOffset(new DateTime(2024, 5, 10, 12, 0, 0, DateTimeKind.Local)).ToUnixTimeSeconds();
            // DEFAULT_TICKET_NUM 3 is the count a refill gives.
            PlayerData.Init(JsonMapper.ToObject<PlayerSignInResponse>("{\"SYSTEM_INFO\":{\"current_time\":" + noon +
                ",\"m_parameter\":{\"DEFAULT_TICKET_NUM\":3}},\"UPDATE_INFO\":{\"player\":{\"id\":8}}}"));
            string update = "{\"player\":{\"id\":8,\"player_login_info\":{\"free_ticket_num\":0,\"last_get_ticket_at\":LAST}}}";

            // The last ticket was four hours back on the same day, so the 0 tickets stay.
            PlayerDataSetter.SetPlayer(JsonMapper.ToObject<UpdateInfoData>(update.Replace("LAST", (noon - 4 * 3600).ToString())).player);
            Assert.Equal(0, PlayerDataGetter.GetPlayer().player_login_info.free_ticket_num);

            // The last ticket was a day back, so SetPlayer refills to 3.
            PlayerDataSetter.SetPlayer(JsonMapper.ToObject<UpdateInfoData>(update.Replace("LAST", (noon - 24 * 3600).ToString())).player);
            Assert.Equal(3, PlayerDataGetter.GetPlayer().player_login_info.free_ticket_num);
        }
    }
}
