// Stand-in for the game's server, battle and SP: the opponents (other players and the master's battle guests,
// a boss after every few wins), the battle (the two avatars' points, SP spent, exp and levels, money, fever,
// a drop to the present box) and RECOVER (SP and EXP items owned; ticket items through Story).
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.ConstDef;
using Newtonsoft.Json.Linq;

namespace GameServer.Api
{
    public static class Battle
    {
        private const int SP_ITEM_TYPE = 101;
        private const int EXP_ITEM_TYPE = 106;

        [Api(APIs.GUEST_PLAYER_FETCH)]
        public static object GuestPlayerFetch(Request request)
        {
            PlayerState player = request.NeedPlayer();
            PlayerCharacterGroup group = player.CurrentGroup();
            JObject rules = (JObject)request.Master.Data["battle"];
            List<GuestPlayer> guests = Guests(request, player);
            int skip = guests.Count == 0 ? 0 : group.battle_num % guests.Count;
            BELResponse answer = request.Answer();
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.guest_player_list = guests.Skip(skip).Concat(guests.Take(skip)).Take(Master.Int(rules, "guest_num")).ToList();
            List<JObject> bosses = request.Master.Rows("m_battle_boss");
            int bossWins = Master.Int(rules, "boss_wins");
            if (bosses.Count > 0 && group.win_battle_num > 0 && group.win_battle_num % bossWins == 0)
            {
                answer.API_INFO.m_battle_boss_id = Master.Int(bosses[(group.win_battle_num / bossWins - 1) % bosses.Count], "id");
            }
            return answer;
        }

        /// <summary>
        /// a battle with a guest or a boss (neither: the tutorial's first battle): the higher attack wins, a draw
        /// goes to the player
        /// </summary>
        [Api(APIs.BATTLE_PK)]
        public static object BattlePk(Request request)
        {
            PlayerState player = request.NeedPlayer();
            Player p = player.player;
            JObject rules = (JObject)request.Master.Data["battle"];
            BELResponse answer = request.Answer();
            GuestPlayer guest = Guests(request, player).FirstOrDefault(g => g.player_id == request.Int("guest_player_id"));
            JObject boss = request.Master.Row("m_battle_boss", request.Int("boss_id"));
            player.UpdateSp(request.Now, request.Master.Parameter.MAX_SP_VALUE);
            if (p.player_login_info.sp < Master.Int(rules, "sp") || (guest == null && request.Int("guest_player_id") != 0))
            {
                answer.is_error = answer.API_INFO.is_error = true;
                answer.UPDATE_INFO = Update(request, player);
                return answer;
            }
            AddSp(request, player, -Master.Int(rules, "sp"));

            int opponent = guest != null ? Attack(request, guest.player_item_list, guest.SelectedPlayerCharacter()) : Master.Int(boss, "attack_point");
            bool win = Attack(request, player.player_item_list, Selected(player)) >= opponent;
            bool fever = p.fever_end_at > request.Now;
            int times = fever ? 2 : 1;
            PlayerCharacterGroup group = player.CurrentGroup();
            group.battle_num++;
            answer.API_INFO.is_win = win;
            answer.API_INFO.selected_character_add_exp = Master.Int(rules, win ? "win_exp" : "lose_exp") * times;
            answer.API_INFO.add_money = Master.Int(rules, win ? "win_money" : "lose_money") * times;
            answer.API_INFO.level_up_details = AddExp(request, Selected(player), answer.API_INFO.selected_character_add_exp);
            p.money += (int)answer.API_INFO.add_money;
            if (win)
            {
                group.win_battle_num++;
                p.fever_point_num++;
                if (!fever && p.fever_point_num >= Master.Int(rules, "fever_wins"))
                {
                    p.fever_end_at = request.Now + Master.Int(rules, "fever_seconds");
                    p.fever_point_num = 0;
                    answer.API_INFO.is_first_fever = true;
                }
                int drop = guest != null ? Master.Int(request.Master.Row("battle_guest", guest.player_id), "drop_m_reward_id") : Master.Int(boss, "drop_m_reward_id");
                if (drop != 0)
                {
                    Start.AddPresent(request, player, drop, "バトル報酬", "バトルで手に入れました");
                    answer.API_INFO.drop_m_reward_id = drop;
                }
            }
            else
            {
                p.fever_point_num = 0;
            }
            answer.UPDATE_INFO = Update(request, player);
            answer.UPDATE_INFO.present_box_list = player.present_box_list;
            answer.UPDATE_INFO.present_box_count = player.present_box_list.Count;
            return answer;
        }

        /// <summary>
        /// items used: SP items give their value in SP (up to the maximum), EXP items their value in exp to the
        /// selected character; ticket items become tickets (Story.RecoverTickets)
        /// </summary>
        [Api(APIs.RECOVER)]
        public static object Recover(Request request)
        {
            PlayerState player = request.NeedPlayer();
            int num = request.Int("num");
            PlayerItem item = player.player_item_list.FirstOrDefault(i => i.m_item_id == request.Int("m_item_id"));
            int value = Master.Int(request.Master.Row("m_item", request.Int("m_item_id")), "value") * num;
            BELResponse answer = request.Answer();
            if (Story.RecoverTickets(request, player, num))
            {
                answer.UPDATE_INFO = Update(request, player);
                answer.UPDATE_INFO.player_item_list = player.player_item_list;
                return answer;
            }
            if (item == null || num <= 0 || item.num < num || (item.item_type != SP_ITEM_TYPE && item.item_type != EXP_ITEM_TYPE))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            item.num -= num;
            if (item.item_type == SP_ITEM_TYPE)
            {
                AddSp(request, player, value);
            }
            else
            {
                answer.API_INFO.level_up_details = AddExp(request, Selected(player), value);
            }
            answer.UPDATE_INFO = Update(request, player);
            answer.UPDATE_INFO.player_item_list = player.player_item_list;
            return answer;
        }

        /// <summary>
        /// the other players with a chosen character, then the master's battle guests
        /// </summary>
        private static List<GuestPlayer> Guests(Request request, PlayerState self)
        {
            Master master = request.Master;
            List<GuestPlayer> guests = new List<GuestPlayer>();
            foreach (PlayerState other in request.State.players.Values.Where(o => o != self && o.CurrentGroup() != null && Selected(o) != null))
            {
                GuestPlayer guest = new GuestPlayer();
                guest.player_id = other.player.id;
                guest.player_name = other.player.Name();
                guest.m_character_group_id = other.CurrentGroup().m_character_group_id;
                guest.selected_m_character_id = other.CurrentGroup().selected_m_character_id;
                guest.experience_point = Selected(other).experience_point;
                guest.player_character_list = other.CurrentGroup().player_character_list;
                guest.player_item_list = other.player_item_list;
                guest.player_avatar_list = other.player_avatar_list;
                guest.player_default_avatar_list = other.player_default_avatar_list;
                guests.Add(guest);
            }
            foreach (JObject row in master.Rows("battle_guest"))
            {
                GuestPlayer guest = new GuestPlayer();
                guest.player_id = Master.Int(row, "id");
                guest.player_name = Master.Str(row, "name");
                guest.m_character_group_id = Master.Int(row, "m_character_group_id");
                guest.selected_m_character_id = Master.Int(row, "selected_m_character_id");
                guest.experience_point = Master.Int(row, "experience_point");
                JObject mCharacter = master.Row("m_character", guest.selected_m_character_id);
                PlayerCharacter character = new PlayerCharacter();
                character.id = guest.player_id;
                character.m_character_id = guest.selected_m_character_id;
                character.level = Master.Int(row, "level");
                character.experience_point = guest.experience_point;
                character.skill_point = SkillPoint(master, character.level);
                character.body_m_avatar_material_id = Master.Int(mCharacter, "body_m_avatar_material_id");
                character.face_m_avatar_material_id = Master.Int(mCharacter, "face_m_avatar_material_id");
                character.making_m_avatar_material_id = Master.Int(mCharacter, "making_m_avatar_material_id");
                guest.player_character_list = new List<PlayerCharacter> { character };
                guest.player_item_list = new List<PlayerItem>();
                guest.player_avatar_list = new List<PlayerAvatar>();
                foreach (JToken materialId in row["avatars"])
                {
                    PlayerItem item = new PlayerItem();
                    item.id = guest.player_id * 100 + guest.player_item_list.Count + 1;
                    item.m_avatar_material_id = (int)materialId;
                    item.item_type = Master.Int(master.Row("m_avatar_material", item.m_avatar_material_id), "item_type");
                    item.num = 1;
                    guest.player_item_list.Add(item);
                    PlayerAvatar avatar = new PlayerAvatar();
                    avatar.id = item.id;
                    avatar.player_item_id = item.id;
                    guest.player_avatar_list.Add(avatar);
                }
                guest.player_default_avatar_list = master.NewPlayer["default_avatar"].Select(id => new PlayerDefaultAvatar { id = guest.player_id * 100 + (int)id, m_avatar_material_id = (int)id }).ToList();
                guests.Add(guest);
            }
            return guests;
        }

        /// <summary>
        /// the attack, as the client shows it: the points of the best avatar parts owned (up to the equipment
        /// maximum) and the character's skill point
        /// </summary>
        private static int Attack(Request request, List<PlayerItem> items, PlayerCharacter character)
        {
            int count = 0;
            int points = 0;
            foreach (PlayerItem item in items.Where(i => i.m_avatar_material_id != 0)
                .OrderByDescending(i => Master.Int(request.Master.Row("m_avatar_material", i.m_avatar_material_id), "avatar_point")))
            {
                int num = Math.Min(item.num, Constants.AVATAR_MAX_EQUIPMENT_NUM - count);
                points += num * Master.Int(request.Master.Row("m_avatar_material", item.m_avatar_material_id), "avatar_point");
                count += num;
            }
            return points + (character == null ? 0 : SkillPoint(request.Master, character.level));
        }

        private static PlayerCharacter Selected(PlayerState player)
        {
            PlayerCharacterGroup group = player.CurrentGroup();
            return group.player_character_list.FirstOrDefault(c => c.m_character_id == group.selected_m_character_id);
        }

        /// <summary>
        /// exp to the character; its level is the highest whose need_experience it has (up to MAX_LEVEL)
        /// </summary>
        public static LevelUpDetails AddExp(Request request, PlayerCharacter character, int exp)
        {
            LevelUpDetails details = new LevelUpDetails();
            if (character == null)
            {
                return details;
            }
            details.before_level = character.level;
            character.experience_point += exp;
            character.level = request.Master.Rows("m_character_level")
                .Where(l => Master.Int(l, "need_experience") <= character.experience_point && Master.Int(l, "level") <= request.Master.Parameter.MAX_LEVEL)
                .Select(l => Master.Int(l, "level")).DefaultIfEmpty(character.level).Max();
            character.skill_point = SkillPoint(request.Master, character.level);
            details.after_level = character.level;
            return details;
        }

        /// <summary>
        /// SP changed by delta (after what the clock gave back), up to the maximum; once full the recovery waits
        /// </summary>
        public static void AddSp(Request request, PlayerState player, int delta)
        {
            int maxSp = request.Master.Parameter.MAX_SP_VALUE;
            PlayerLoginInfo info = player.player.player_login_info;
            player.UpdateSp(request.Now, maxSp);
            info.sp = Math.Min(maxSp, info.sp + delta);
            if (info.sp >= maxSp)
            {
                info.recover_sp_start_at = request.Now;
            }
            info.to_sp_max_at = info.recover_sp_start_at + (maxSp - info.sp) * 60;
        }

        private static int SkillPoint(Master master, int level)
        {
            return Master.Int(master.Rows("m_character_level").FirstOrDefault(l => Master.Int(l, "level") == level), "skill_point");
        }

        private static UpdateInfoData Update(Request request, PlayerState player)
        {
            Avatar.OpenAlbum(request, player);
            UpdateInfoData info = new UpdateInfoData();
            info.player = player.player;
            info.player_character_group_list = player.player_character_group_list;
            info.player_character_list = player.Characters();
            info.player_album_voice_scenario_info_list = player.player_album_voice_scenario_info_list;
            return info;
        }
    }
}
