// Stand-in for the game's server, account, status and ranking: the name change, the migration code and password
// and the migration to another device, the serial codes of the pre-registration, the purchase history, the fan
// ranking (fans: the experience of a story slot's characters) and the vote rankings, over the players and the
// master's ranking players.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api;
using Game.Common.Api.Model;
using Newtonsoft.Json.Linq;

namespace GameServer.Api
{
    public static class Account
    {
        private const int NAME_MAX = 5;
        private const int PASSWORD_MIN = 6;
        private const int PASSWORD_MAX = 12;
        private const int MONTH_MODE = 0;
        private const int VOTE_MODE = 3;
        private const int RECEIVED = 1;
        private const int WRONG_CODE = 2;
        private const int EXPIRED_CODE = 3;
        private const int USED_CODE = 4;
        private const int ALREADY_RECEIVED = 5;

        /// <summary>
        /// a name of up to five letters each, without an NG word
        /// </summary>
        [Api(APIs.STATUS_CHANGENAME)]
        public static object ChangeName(Request request)
        {
            PlayerState player = request.NeedPlayer();
            string first = (request.Str("first_name") ?? string.Empty).Trim();
            string last = (request.Str("last_name") ?? string.Empty).Trim();
            BELResponse answer = request.Answer();
            if (first == string.Empty || last == string.Empty || first.Length > NAME_MAX || last.Length > NAME_MAX
                || request.Master.Rows("m_ng_word_client").Any(w => (first + last).Contains(Master.Str(w, "word"))))
            {
                answer.API_INFO.is_error = true;
            }
            else
            {
                player.player.first_name = first;
                player.player.last_name = last;
            }
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player = player.player;
            return answer;
        }

        /// <summary>
        /// the password (base64 of 6-12 letters, as the client sends it) that goes with the migration code
        /// </summary>
        [Api(APIs.DEVICE_PASSWD_UPDATE)]
        public static object PasswordUpdate(Request request)
        {
            PlayerState player = request.NeedPlayer();
            string password = request.Str("password");
            BELResponse answer = request.Answer();
            int length = Decode(password).Trim().Length;
            if (length < PASSWORD_MIN || length > PASSWORD_MAX)
            {
                answer.API_INFO.is_error = true;
            }
            else
            {
                player.password = password;
                player.player.has_pw = true;
            }
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player = player.player;
            return answer;
        }

        /// <summary>
        /// the player of the migration code and password moves to the asking device with its tutorial value: it
        /// gets a new device id (the old device is answered 208 from then on); the device's next uuid takes it over
        /// (State.Find)
        /// </summary>
        [Api(APIs.DEVICE_MIGRATION)]
        public static object Migration(Request request)
        {
            int code = request.Int("migration_code");
            string password = request.Str("password");
            PlayerState player = request.State.players.Values.FirstOrDefault(p => p.player.migration_code == code && p.password != null && p.password == password);
            BELResponse answer = request.Answer();
            if (player == null)
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            request.State.migrated_devices.Add(player.player.device_id);
            player.player.device_id = Guid.NewGuid().ToString("N");
            answer.API_INFO.device_id = player.player.device_id;
            answer.API_INFO.tutorial_status = player.tutorial_status;
            return answer;
        }

        /// <summary>
        /// a unique nine-digit migration code for a new player
        /// </summary>
        public static int NewMigrationCode(State state)
        {
            int code;
            do
            {
                code = Random.Shared.Next(100000000, 1000000000);
            }
            while (state.players.Values.Any(p => p.player.migration_code == code));
            return code;
        }

        /// <summary>
        /// a pre-registration code (serial_code rows): its reward goes to the present box, once a code and once a
        /// player; else why not (receive_status)
        /// </summary>
        [Api(APIs.SERIAL_CODE_RECEIVE)]
        public static object SerialCodeReceive(Request request)
        {
            PlayerState player = request.NeedPlayer();
            string code = (request.Str("serial_code") ?? string.Empty).Trim();
            JObject row = request.Master.Rows("serial_code").FirstOrDefault(r => Master.Str(r, "code") == code);
            BELResponse answer = request.Answer();
            if (row == null)
            {
                answer.API_INFO.receive_status = WRONG_CODE;
            }
            else if (Master.Int(row, "end_at") <= request.Now)
            {
                answer.API_INFO.receive_status = EXPIRED_CODE;
            }
            else if (request.State.used_serial_codes.Contains(code))
            {
                answer.API_INFO.receive_status = USED_CODE;
            }
            else if (player.serial_code_received)
            {
                answer.API_INFO.receive_status = ALREADY_RECEIVED;
            }
            else
            {
                request.State.used_serial_codes.Add(code);
                player.serial_code_received = true;
                Start.AddPresent(request, player, Master.Int(row, "m_reward_id"), Master.Str(row, "title"), Master.Str(row, "message"));
                answer.API_INFO.receive_status = RECEIVED;
                answer.UPDATE_INFO = new UpdateInfoData();
                answer.UPDATE_INFO.present_box_list = player.present_box_list;
                answer.UPDATE_INFO.present_box_count = player.present_box_list.Count;
            }
            return answer;
        }

        /// <summary>
        /// the coin purchases, newest first
        /// </summary>
        [Api(APIs.PURCHASE_HISTORY_GET)]
        public static object PurchaseHistory(Request request)
        {
            PlayerState player = request.NeedPlayer();
            BELResponse answer = request.Answer();
            answer.API_INFO.player_purchase_info = player.player_purchase_info.OrderByDescending(p => p.py_create_time).ToList();
            return answer;
        }

        /// <summary>
        /// the fan ranking of this month (mode 0) or in total (mode 1) at a page, both first pages (page 0), or a
        /// page of the vote ranking (mode 3); the player's own ranks and the vote ranking being held
        /// </summary>
        [Api(APIs.RANKING_RANKINGLIST)]
        public static object RankingList(Request request)
        {
            PlayerState player = request.NeedPlayer();
            int mode = request.Int("mode");
            int page = request.Int("page_no");
            BELResponse answer = request.Answer();
            answer.UPDATE_INFO = new UpdateInfoData();
            List<RankingInfo> month = FanRanking(request, true);
            List<RankingInfo> total = FanRanking(request, false);
            if (mode == MONTH_MODE || page == 0)
            {
                answer.UPDATE_INFO.current_month_ranking_list = Page(request, month, page);
                answer.UPDATE_INFO.current_month_ranking_page = Pages(request, month.Count);
            }
            if (mode != MONTH_MODE && mode != VOTE_MODE || page == 0)
            {
                answer.UPDATE_INFO.total_ranking_list = Page(request, total, page);
                answer.UPDATE_INFO.total_ranking_page = Pages(request, total.Count);
            }
            RankingInfo ownMonth = month.FirstOrDefault(r => r.player.id == player.player.id);
            RankingInfo ownTotal = total.FirstOrDefault(r => r.player.id == player.player.id);
            CurrentGroupRankingInfo own = new CurrentGroupRankingInfo();
            own.month_experience_point = player.CurrentGroup() == null ? 0 : MonthFans(request, player, player.CurrentGroup());
            own.month_rank = ownMonth == null ? 0 : ownMonth.rank;
            own.total_experience_point = player.CurrentGroup() == null ? 0 : Fans(player.CurrentGroup());
            own.total_rank = ownTotal == null ? 0 : ownTotal.rank;
            answer.UPDATE_INFO.current_group_ranking_info = own;
            JObject vote = CurrentVote(request);
            answer.UPDATE_INFO.vote_ranking_info = VoteInfo(request, vote);
            if (mode == VOTE_MODE && vote != null)
            {
                answer.UPDATE_INFO.vote_ranking_list = Page(request, VoteRanking(request, vote), page);
            }
            return answer;
        }

        /// <summary>
        /// the vote ranking being held: its entrants to vote for (not the player), its ranking (page pageNo), the
        /// player's own entry
        /// </summary>
        [Api(APIs.RANKING_VOTELIST)]
        public static object VoteList(Request request)
        {
            PlayerState player = request.NeedPlayer();
            JObject vote = CurrentVote(request);
            BELResponse answer = request.Answer();
            if (vote == null)
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            List<VoteRanking> ranking = VoteRanking(request, vote);
            VoteRanking self = ranking.FirstOrDefault(v => v.player_id == player.player.id);
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.vote_ranking_info = VoteInfo(request, vote);
            answer.UPDATE_INFO.entry_player_list = ranking.Where(v => v != self).Select(v => Json.Read<EntryPlayer>(Json.Write(v))).ToList();
            answer.UPDATE_INFO.vote_ranking_list = Page(request, ranking, request.Int("pageNo"));
            answer.UPDATE_INFO.vote_ranking_total_page = Pages(request, ranking.Count);
            answer.UPDATE_INFO.oneself_vote_ranking_info = self == null ? new OneselfVoteRankingInfo() : Json.Read<OneselfVoteRankingInfo>(Json.Write(self));
            return answer;
        }

        /// <summary>
        /// the player enters the vote ranking with the avatar sent, once, until its voting ends
        /// </summary>
        [Api(APIs.RANKING_VOTE_ENTRY)]
        public static object VoteEntry(Request request)
        {
            PlayerState player = request.NeedPlayer();
            JObject vote = CurrentVote(request);
            BELResponse answer = request.Answer();
            if (vote == null || Master.Int(vote, "id") != request.Int("m_ranking_id") || request.Now >= Master.Int(vote, "vote_end_at")
                || Entries(request, vote).Any(v => v.player_id == player.player.id))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            VoteRanking entry = Json.Read<VoteRanking>(request.Body.ToString());
            entry.player_id = player.player.id;
            entry.player_name = player.player.Name();
            entry.save_index = player.player_save_list.Where(s => s.player_character_group_id == player.player.current_player_character_group_id).Select(s => s.save_index).FirstOrDefault();
            Entries(request, vote).Add(entry);
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.vote_ranking_info = VoteInfo(request, vote);
            return answer;
        }

        /// <summary>
        /// a vote for an entrant (not oneself) while the voting is open; the first votes of a day earn money
        /// </summary>
        [Api(APIs.RANKING_DO_VOTE)]
        public static object DoVote(Request request)
        {
            PlayerState player = request.NeedPlayer();
            JObject vote = CurrentVote(request);
            int votePlayerId = request.Int("vote_player_id");
            VoteRanking entry = vote == null ? null : Entries(request, vote).FirstOrDefault(v => v.player_id == votePlayerId);
            BELResponse answer = request.Answer();
            if (entry == null || votePlayerId == player.player.id || Master.Int(vote, "id") != request.Int("m_ranking_id")
                || request.Now < Master.Int(vote, "vote_start_at") || request.Now >= Master.Int(vote, "vote_end_at"))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            entry.vote_num++;
            if (Clock.IsNewDay(player.last_vote_at, request.Now))
            {
                player.votes_today = 0;
            }
            player.last_vote_at = request.Now;
            player.votes_today++;
            JObject rules = (JObject)request.Master.Data["ranking"];
            if (player.votes_today <= Master.Int(rules, "vote_rewards_a_day"))
            {
                answer.API_INFO.get_money = Master.Int(rules, "vote_money");
                player.player.money += answer.API_INFO.get_money;
            }
            answer.API_INFO.reward_times_a_day = player.votes_today;
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player = player.player;
            return answer;
        }

        private static string Decode(string base64)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(base64 ?? string.Empty));
            }
            catch (FormatException)
            {
                return string.Empty;
            }
        }

        private static int Fans(PlayerCharacterGroup group)
        {
            return group.player_character_list.Sum(c => c.experience_point);
        }

        /// <summary>
        /// the fans won this month: the month's first count keeps each slot's fans (none for a player who came
        /// this month)
        /// </summary>
        private static int MonthFans(Request request, PlayerState player, PlayerCharacterGroup group)
        {
            int month = int.Parse(Clock.Local(request.Now).ToString("yyyyMM"));
            if (player.fan_month != month)
            {
                bool newcomer = int.Parse(Clock.Local(player.player.created_at).ToString("yyyyMM")) == month;
                player.fan_month = month;
                player.month_start_fans = player.player_character_group_list.ToDictionary(g => g.id, g => newcomer ? 0 : Fans(g));
            }
            int start;
            player.month_start_fans.TryGetValue(group.id, out start);
            return Fans(group) - start;
        }

        /// <summary>
        /// the players whose story slot has a chosen character and the master's ranking players, most fans first
        /// </summary>
        private static List<RankingInfo> FanRanking(Request request, bool month)
        {
            List<RankingInfo> rows = new List<RankingInfo>();
            foreach (PlayerState other in request.State.players.Values.Where(p => p.CurrentGroup() != null && p.CurrentGroup().SelectedPlayerCharacter() != null))
            {
                RankingInfo row = new RankingInfo();
                row.player = other.player;
                row.player_character_group = other.CurrentGroup();
                row.player_character_list = row.player_character_group.player_character_list;
                row.player_avatar_list = other.player_avatar_list;
                row.player_item_list = other.player_item_list;
                row.player_default_avatar_list = other.player_default_avatar_list;
                row.month_experience_point = MonthFans(request, other, row.player_character_group);
                row.total_experience_point = Fans(row.player_character_group);
                rows.Add(row);
            }
            foreach (JObject other in request.Master.Rows("ranking_player"))
            {
                RankingInfo row = new RankingInfo();
                row.player = new Player();
                row.player.id = Master.Int(other, "id");
                row.player.first_name = Master.Str(other, "first_name");
                row.player.last_name = Master.Str(other, "last_name");
                JObject mCharacter = request.Master.Row("m_character", Master.Int(other, "selected_m_character_id"));
                PlayerCharacter character = new PlayerCharacter();
                character.id = row.player.id;
                character.m_character_id = Master.Int(mCharacter, "id");
                character.level = Master.Int(other, "level");
                character.experience_point = Master.Int(other, "total_fans");
                character.body_m_avatar_material_id = Master.Int(mCharacter, "body_m_avatar_material_id");
                character.face_m_avatar_material_id = Master.Int(mCharacter, "face_m_avatar_material_id");
                character.making_m_avatar_material_id = Master.Int(mCharacter, "making_m_avatar_material_id");
                row.player_character_group = new PlayerCharacterGroup();
                row.player_character_group.id = row.player.id;
                row.player_character_group.m_character_group_id = Master.Int(mCharacter, "m_character_group_id");
                row.player_character_group.selected_m_character_id = character.m_character_id;
                row.player_character_group.player_character_list = new List<PlayerCharacter> { character };
                row.player_character_list = row.player_character_group.player_character_list;
                row.player_avatar_list = new List<PlayerAvatar>();
                row.player_item_list = new List<PlayerItem>();
                row.player_default_avatar_list = new List<PlayerDefaultAvatar>();
                row.month_experience_point = Master.Int(other, "month_fans");
                row.total_experience_point = character.experience_point;
                rows.Add(row);
            }
            rows = rows.OrderByDescending(r => month ? r.month_experience_point : r.total_experience_point).ToList();
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].rank = i + 1;
                rows[i].id = i + 1;
            }
            return rows;
        }

        private static List<T> Page<T>(Request request, List<T> rows, int page)
        {
            int size = Master.Int((JObject)request.Master.Data["ranking"], "page_size");
            return rows.Skip((Math.Max(page, 1) - 1) * size).Take(size).ToList();
        }

        private static int Pages(Request request, int count)
        {
            int size = Master.Int((JObject)request.Master.Data["ranking"], "page_size");
            return Math.Max(1, (count + size - 1) / size);
        }

        /// <summary>
        /// the vote ranking held now (vote_ranking rows)
        /// </summary>
        private static JObject CurrentVote(Request request)
        {
            return request.Master.Rows("vote_ranking").LastOrDefault(v => Master.Int(v, "start_at") <= request.Now && request.Now < Master.Int(v, "end_at"));
        }

        private static VoteRankingInfo VoteInfo(Request request, JObject vote)
        {
            if (vote == null)
            {
                return null;
            }
            VoteRankingInfo info = Json.Read<VoteRankingInfo>(vote.ToString());
            info.m_ranking_id = Master.Int(vote, "id");
            info.is_entry = Entries(request, vote).Any(v => v.player_id == request.Player.player.id) ? 1 : 0;
            return info;
        }

        /// <summary>
        /// the entrants of a vote ranking with their votes; the master's ranking players who enter are there from
        /// the start
        /// </summary>
        private static List<VoteRanking> Entries(Request request, JObject vote)
        {
            int id = Master.Int(vote, "id");
            List<VoteRanking> entries;
            if (!request.State.vote_entries.TryGetValue(id, out entries))
            {
                entries = new List<VoteRanking>();
                foreach (JObject other in request.Master.Rows("ranking_player").Where(r => Master.Int(r, "votes") > 0))
                {
                    JObject mCharacter = request.Master.Row("m_character", Master.Int(other, "selected_m_character_id"));
                    VoteRanking entry = new VoteRanking();
                    entry.player_id = Master.Int(other, "id");
                    entry.player_name = Master.Str(other, "first_name") + " " + Master.Str(other, "last_name");
                    entry.vote_num = Master.Int(other, "votes");
                    entry.m_character_group_id = Master.Int(mCharacter, "m_character_group_id");
                    entry.selected_m_character_id = Master.Int(mCharacter, "id");
                    entry.character_1_body_m_avatar_material_id = Master.Int(mCharacter, "body_m_avatar_material_id");
                    entry.character_1_face_m_avatar_material_id = Master.Int(mCharacter, "face_m_avatar_material_id");
                    entry.character_1_making_m_avatar_material_id = Master.Int(mCharacter, "making_m_avatar_material_id");
                    entries.Add(entry);
                }
                request.State.vote_entries[id] = entries;
            }
            return entries;
        }

        /// <summary>
        /// the entrants, most votes first, ranked
        /// </summary>
        private static List<VoteRanking> VoteRanking(Request request, JObject vote)
        {
            List<VoteRanking> ranking = Entries(request, vote).OrderByDescending(v => v.vote_num).ToList();
            for (int i = 0; i < ranking.Count; i++)
            {
                ranking[i].rank = i + 1;
            }
            return ranking;
        }
    }
}
