// Stand-in for the game's server, gacha: the open gachas (m_gacha) and a draw from the gacha's deck
// (m_gacha_deck rows of the player's character group or of all groups) with its own random. A draw costs
// nothing the first time for a first-free gacha, else the gacha's price in money or in medals (item type 102);
// the part goes to the player's items, or to the present box while the parts fill the player's space.
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api;
using Game.Common.Api.Model;
using Newtonsoft.Json.Linq;

namespace GameServer.Api
{
    /// <summary>
    /// Serves the gacha list and single draws from in-memory player state. Pay takes the gacha from
    /// GachaList and keeps deck rows whose group is 0 or the player's current group. Charge runs
    /// only after the gacha and the deck are found, so a missing gacha or an empty deck costs
    /// nothing. A shared Random then picks one deck row, and the part of its first m_reward_detail
    /// row goes to the present box once Possession reaches the material limit.
    /// </summary>
    public static class Gacha
    {
        public const int MEDAL_ITEM_TYPE = 102;
        public const int DISPOSABLE_ITEM_TYPE = 100;
        private static readonly Random random = new Random();

        [Api(APIs.GACHA_LIST_GET)]
        public static object ListGet(Request request)
        {
            PlayerState player = request.NeedPlayer();
            BELResponse answer = request.Answer();
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.gacha_list = GachaList(request);
            answer.UPDATE_INFO.player_gacha_history_list = player.player_gacha_history_list;
            return answer;
        }

        [Api(APIs.GACHA_PAY)]
        public static object Pay(Request request)
        {
            PlayerState player = request.NeedPlayer();
            int mGachaId = request.Int("m_gacha_id");
            GachaInfo gacha = GachaList(request).FirstOrDefault(g => g.id == mGachaId);
            BELResponse answer = request.Answer();
            int groupId = player.CurrentGroup() == null ? 0 : player.CurrentGroup().m_character_group_id;
            List<JObject> deck = request.Master.Rows("m_gacha_deck").Where(d => Master.Int(d, "m_gacha_id") == mGachaId
                && (Master.Int(d, "m_character_group_id") == 0 || Master.Int(d, "m_character_group_id") == groupId)).ToList();
            if (gacha == null || deck.Count == 0 || !Charge(player, gacha))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }

            JObject card = deck[random.Next(deck.Count)];
            int mRewardId = Master.Int(card, "m_reward_id");
            JObject detail = request.Master.Rows("m_reward_detail").FirstOrDefault(d => Master.Int(d, "m_reward_id") == mRewardId);
            int mAvatarMaterialId = Master.Int(detail, "m_avatar_material_id");
            JObject material = request.Master.Row("m_avatar_material", mAvatarMaterialId);
            bool isNew = !player.player_item_list.Any(i => i.m_avatar_material_id == mAvatarMaterialId && i.num > 0);
            if (Possession(player) >= player.player_avatar_limit.avatar_material_limit_num)
            {
                Start.AddPresent(request, player, mRewardId, gacha.name, Master.Str(material, "title"));
            }
            else
            {
                Shop.AddMaterial(request, player, mAvatarMaterialId, 1);
            }

            if (!player.player_gacha_info_list.Any(g => g.m_gacha_id == mGachaId))
            {
                PlayerGachaInfo played = new PlayerGachaInfo();
                played.id = request.State.NewId();
                played.m_gacha_id = mGachaId;
                player.player_gacha_info_list.Add(played);
            }
            PlayerGachaHistoryInfo history = new PlayerGachaHistoryInfo();
            history.id = request.State.NewId();
            history.m_avatar_material_id = mAvatarMaterialId;
            player.player_gacha_history_list.Add(history);

            answer.API_INFO.m_avatar_material_id = mAvatarMaterialId;
            answer.API_INFO.is_new = isNew;
            JObject bonus = request.Master.Row("m_scenario", Master.Int(material, "m_bonus_scenario_id"));
            if (isNew && bonus != null)
            {
                answer.API_INFO.bonus_utage_file_path = Master.Str(bonus, "utage_file_path");
                answer.API_INFO.bonus_utage_file_name = Master.Str(bonus, "utage_file_name");
                answer.API_INFO.bonus_scenario_type = Master.Int(bonus, "scenario_type");
            }

            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player = player.player;
            answer.UPDATE_INFO.gacha_list = GachaList(request);
            answer.UPDATE_INFO.player_item_list = player.player_item_list;
            answer.UPDATE_INFO.present_box_list = player.present_box_list;
            answer.UPDATE_INFO.present_box_count = player.present_box_list.Count;
            answer.UPDATE_INFO.player_album_cg_info_list = player.player_album_cg_info_list;
            answer.UPDATE_INFO.player_album_scenario_info_list = player.player_album_scenario_info_list;
            answer.UPDATE_INFO.player_gacha_info_list = player.player_gacha_info_list;
            answer.UPDATE_INFO.player_gacha_history_list = player.player_gacha_history_list;
            return answer;
        }

        /// <summary>
        /// the gachas open now, in their order
        /// </summary>
        private static List<GachaInfo> GachaList(Request request)
        {
            return request.Master.Rows("m_gacha").Select(g => g.ToObject<GachaInfo>())
                .Where(g => g.start_time <= request.Now && (g.end_time == 0 || g.end_time > request.Now))
                .OrderBy(g => g.gacha_order).ToList();
        }

        /// <summary>
        /// the first draw of a first-free gacha is free; else its price in money or in medals
        /// </summary>
        private static bool Charge(PlayerState player, GachaInfo gacha)
        {
            if (gacha.is_first_free && !player.player_gacha_info_list.Any(g => g.m_gacha_id == gacha.id))
            {
                return true;
            }
            if (gacha.is_money_gacha)
            {
                if (player.player.money < gacha.price)
                {
                    return false;
                }
                player.player.money -= gacha.price;
                return true;
            }
            PlayerItem medal = player.player_item_list.FirstOrDefault(i => i.item_type == MEDAL_ITEM_TYPE && i.num >= gacha.price);
            if (medal == null)
            {
                return false;
            }
            medal.num -= gacha.price;
            return true;
        }

        /// <summary>
        /// the avatar parts the player holds, which fill the player's space
        /// </summary>
        private static int Possession(PlayerState player)
        {
            return player.player_item_list.Where(i => i.item_type <= DISPOSABLE_ITEM_TYPE && i.m_avatar_material_id != 0).Sum(i => i.num);
        }
    }
}
