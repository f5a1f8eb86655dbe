// Stand-in for the game's server, shop, coins and own items: buying from the shop (coins or money, the
// once-only items), the age range and its monthly charge limit, the store receipts verified into coins, the
// space items and the slot reset that a new-story item starts.
using System;
using System.Linq;
using System.Text;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api;
using Game.Common.Api.Model;
using Newtonsoft.Json.Linq;

namespace GameServer.Api
{
    public static class Shop
    {
        private const int MATERIAL_SPACE_ITEM_TYPE = 103;
        private const int NEW_STORY_ITEM_TYPE = 104;
        private const int SNAP_SPACE_ITEM_TYPE = 113;
        private const int ADULT = 3;
        private const int RECEIPT_OK = 1;
        private const int RECEIPT_INVALID = 3;
        private const int RESTART_TICKET_NUM = 5;

        /// <summary>
        /// num times the shop row: paid in coins (free coins first) or money, its items (add_num each) and avatar
        /// parts given; a once-only row is sold once
        /// </summary>
        [Api(APIs.SHOP_BUY_ITEM)]
        public static object BuyItem(Request request)
        {
            PlayerState player = request.NeedPlayer();
            Player p = player.player;
            int shopId = request.Int("m_item_shop_id");
            int num = request.Int("num");
            JObject shop = request.Master.Row("m_item_shop", shopId);
            bool payCoin = request.Bool("is_pay_coin");
            int price = Master.Int(shop, payCoin ? "coin_price" : "money_price") * num;
            PlayerBuyShopItemInfo bought = player.player_buy_shop_item_info_list.FirstOrDefault(b => b.m_item_shop_id == shopId);
            BELResponse answer = request.Answer();
            if (shop == null || num <= 0 || price <= 0 || (payCoin ? p.free_coin + p.coin : p.money) < price
                || ((bool?)shop["is_once_buy"] == true && (bought != null || num > 1)))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            if (payCoin)
            {
                int free = Math.Min(p.free_coin, price);
                p.free_coin -= free;
                p.coin -= price - free;
            }
            else
            {
                p.money -= price;
            }
            foreach (JObject detail in request.Master.Rows("m_item_shop_detail").Where(d => Master.Int(d, "m_item_shop_id") == shopId))
            {
                MyPage.Give(request, player, detail, num * Master.Int(shop, "add_num"));
            }
            if (bought == null)
            {
                bought = new PlayerBuyShopItemInfo();
                bought.id = request.State.NewId();
                bought.m_item_shop_id = shopId;
                player.player_buy_shop_item_info_list.Add(bought);
            }
            bought.num += num;

            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player = p;
            answer.UPDATE_INFO.player_item_list = player.player_item_list;
            answer.UPDATE_INFO.present_box_list = player.present_box_list;
            answer.UPDATE_INFO.present_box_count = player.present_box_list.Count;
            answer.UPDATE_INFO.player_album_scenario_info_list = player.player_album_scenario_info_list;
            answer.UPDATE_INFO.player_buy_shop_item_info_list = player.player_buy_shop_item_info_list;
            return answer;
        }

        /// <summary>
        /// the age range the player gives before a first charge: 1 under 16, 2 from 16 to 19, 3 twenty and over
        /// </summary>
        [Api(APIs.PLAYER_AGE_CHECK)]
        public static object AgeCheck(Request request)
        {
            PlayerState player = request.NeedPlayer();
            int ageRange = request.Int("age_range");
            BELResponse answer = request.Answer();
            if (ageRange < 1 || ageRange > ADULT)
            {
                answer.API_INFO.is_error = true;
            }
            else
            {
                player.player.age_range = ageRange;
            }
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player = player.player;
            return answer;
        }

        /// <summary>
        /// an under-age player may charge up to the monthly limit of the age range (yen charged this month)
        /// </summary>
        [Api(APIs.CHECK_CHARGE_LIMIT)]
        public static object CheckChargeLimit(Request request)
        {
            PlayerState player = request.NeedPlayer();
            JObject limit = request.Master.Rows("charge_limit").FirstOrDefault(l => Master.Int(l, "age_range") == player.player.age_range);
            string month = Clock.Local(request.Now).ToString("yyyyMM");
            double charged = player.player_purchase_info.Where(c => Clock.Local(c.py_create_time).ToString("yyyyMM") == month).Sum(c => c.py_money);
            BELResponse answer = request.Answer();
            answer.API_INFO.can_charge = player.player.age_range == ADULT
                || (player.player.age_range > 0 && charged + request.Int("price") <= Master.Int(limit, "monthly_jpy"));
            return answer;
        }

        /// <summary>
        /// a store receipt (the purchase token the store gave, base64) of a product on sale gives its coins once;
        /// another product or a receipt already used is refused for good
        /// </summary>
        [Api(APIs.CHARGE_VERIFY)]
        public static object ChargeVerify(Request request)
        {
            PlayerState player = request.NeedPlayer();
            BELResponse answer = request.Answer();
            answer.API_INFO.receipt_status = RECEIPT_INVALID;
            JObject receipt = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(request.Str("signed_data"))));
            JObject product = request.Master.Rows("m_product").FirstOrDefault(r => Master.Str(r, "product_id") == Master.Str(receipt, "productId"));
            if (product != null && !request.State.receipts.Contains(request.Str("signed_data")))
            {
                request.State.receipts.Add(request.Str("signed_data"));
                player.player.coin += Master.Int(product, "coin");
                PlayerPurchaseInfo purchase = new PlayerPurchaseInfo();
                purchase.py_money = Master.Int(product, "jpy_amount");
                purchase.coin = Master.Int(product, "coin");
                purchase.py_create_time = request.Now;
                player.player_purchase_info.Add(purchase);
                answer.API_INFO.receipt_status = RECEIPT_OK;
            }
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player = player.player;
            return answer;
        }

        /// <summary>
        /// space items used: the avatar part space (103) or the snapshot space (113) grows by the item's value
        /// each, up to its maximum
        /// </summary>
        [Api(APIs.ITEM_SPACE_ADD)]
        public static object SpaceAdd(Request request)
        {
            PlayerState player = request.NeedPlayer();
            int itemType = request.Int("item_type");
            int num = request.Int("num");
            PlayerItem item = player.player_item_list.FirstOrDefault(i => i.item_type == itemType && i.m_item_id != 0);
            PlayerAvatarLimit limit = player.player_avatar_limit;
            int add = Master.Int(item == null ? null : request.Master.Row("m_item", item.m_item_id), "value") * num;
            int now = itemType == MATERIAL_SPACE_ITEM_TYPE ? limit.avatar_material_limit_num : limit.avatar_save_limit_num;
            int max = itemType == MATERIAL_SPACE_ITEM_TYPE ? request.Master.Parameter.MAX_MATERIAL_LIMIT_NUM : request.Master.Parameter.MAX_AVATAR_SAVE_LIMIT_NUM;
            BELResponse answer = request.Answer();
            if (item == null || num <= 0 || item.num < num || (itemType != MATERIAL_SPACE_ITEM_TYPE && itemType != SNAP_SPACE_ITEM_TYPE) || now + add > max)
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            item.num -= num;
            if (itemType == MATERIAL_SPACE_ITEM_TYPE)
            {
                limit.avatar_material_limit_num += add;
            }
            else
            {
                limit.avatar_save_limit_num += add;
            }
            answer.API_INFO.value = now + add;
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player_item_list = player.player_item_list;
            answer.UPDATE_INFO.player_avatar_limit = limit;
            return answer;
        }

        /// <summary>
        /// a story slot to begin anew: with a new-story item (used up here) the next group made takes a new slot;
        /// without, the slot itself waits for a new group (is_reset) and the player gets the scenario tickets that
        /// MyPage's restart dialog promises
        /// </summary>
        [Api(APIs.CHARACTER_GROUP_RESET)]
        public static object CharacterGroupReset(Request request)
        {
            PlayerState player = request.NeedPlayer();
            PlayerCharacterGroup group = player.player_character_group_list.FirstOrDefault(g => g.id == request.Int("player_character_group_id"));
            PlayerItem item = player.player_item_list.FirstOrDefault(i => i.item_type == NEW_STORY_ITEM_TYPE && i.num > 0);
            bool useItem = request.Bool("is_use_item");
            BELResponse answer = request.Answer();
            if (group == null || (useItem && item == null))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            if (useItem)
            {
                item.num--;
            }
            else
            {
                group.is_reset = true;
                player.player.player_login_info.ticket_num += RESTART_TICKET_NUM;
            }
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player = player.player;
            answer.UPDATE_INFO.player_character_group_list = player.player_character_group_list;
            answer.UPDATE_INFO.player_character_list = player.Characters();
            answer.UPDATE_INFO.player_item_list = player.player_item_list;
            answer.UPDATE_INFO.current_player_character_group_progress = player.CurrentProgress();
            return answer;
        }

        public static void AddMaterial(Request request, PlayerState player, int mAvatarMaterialId, int num)
        {
            PlayerItem item = player.player_item_list.FirstOrDefault(i => i.m_avatar_material_id == mAvatarMaterialId);
            if (item == null)
            {
                item = new PlayerItem();
                item.id = request.State.NewId();
                item.m_avatar_material_id = mAvatarMaterialId;
                item.item_type = Master.Int(request.Master.Row("m_avatar_material", mAvatarMaterialId), "item_type");
                item.created_at = request.Now;
                player.player_item_list.Add(item);
            }
            item.num += num;
        }
    }
}
