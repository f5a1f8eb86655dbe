// Stand-in for the game's server, events: the event info and entry (an event character; the event's items go to
// the present box on the first entry), the event character's dress-up, the event battle (the two avatars' points,
// SP spent, event points, money, fever), the ranking of the players by their event points, and the event story
// (chapters, the point, avatar and final checkpoints, the ending chosen by the dress worn at the final one).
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
    /// a player's part in an event: the event characters entered (one current), the story progress of each, the
    /// points won in the event
    /// </summary>
    public class PlayerEvent
    {
        public List<EventCharacter> event_character_list = new List<EventCharacter>();
        public Dictionary<int, CurrentEventCharacterProgress> progress = new Dictionary<int, CurrentEventCharacterProgress>();
        public int total_point;
    }

    public static class Events
    {
        // API_INFO.event_status (0: the event is open and entered)
        public const int EVENT_CLOSED = 1;
        public const int EVENT_NOT_ENTERED = 2;
        // the progress's event_status: the chapters, the ending's chapters, all read, at the final checkpoint
        public const int STORY = 0;
        public const int ENDING = 1;
        public const int FINISHED = 2;
        public const int FINAL_CHECK = 9;
        private const int PLAYING = 1;

        [Api(APIs.EVENT_INFO)]
        public static object Info(Request request)
        {
            PlayerState player = request.NeedPlayer();
            BELResponse answer = request.Answer();
            if (Entered(request, player, answer) != null)
            {
                answer.UPDATE_INFO = Update(request, player);
            }
            return answer;
        }

        /// <summary>
        /// the character chosen becomes the current one; a character whose story was read starts it again from no
        /// points (the event's points stay)
        /// </summary>
        [Api(APIs.EVENT_ENTRY)]
        public static object Entry(Request request)
        {
            PlayerState player = request.NeedPlayer();
            Master master = request.Master;
            int eventId = request.Int("m_event_id");
            int mEventCharacterId = request.Int("m_event_character_id");
            BELResponse answer = request.Answer();
            answer.UPDATE_INFO = new UpdateInfoData();
            if (!Open(request, eventId))
            {
                answer.API_INFO.event_status = EVENT_CLOSED;
                return answer;
            }
            if (!master.Rows("m_event_character_entry").Any(e => Master.Int(e, "m_event_id") == eventId && Master.Int(e, "m_event_character_id") == mEventCharacterId))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            PlayerEvent entry;
            if (!player.events.TryGetValue(eventId, out entry))
            {
                entry = player.events[eventId] = new PlayerEvent();
                JObject mEvent = master.Row("m_events", eventId);
                if (Master.Int(mEvent, "entry_m_reward_id") != 0)
                {
                    Start.AddPresent(request, player, Master.Int(mEvent, "entry_m_reward_id"), "イベント参加特典", Master.Str(mEvent, "title"));
                }
            }
            EventCharacter character = entry.event_character_list.FirstOrDefault(c => c.m_event_character_id == mEventCharacterId);
            if (character == null)
            {
                character = Wear(master, new EventCharacter { id = request.State.NewId(), m_event_character_id = mEventCharacterId }, new int[0]);
                entry.event_character_list.Add(character);
            }
            if (character.has_finished == 1 || !entry.progress.ContainsKey(mEventCharacterId))
            {
                character.has_finished = 0;
                character.point = 0;
                entry.progress[mEventCharacterId] = new CurrentEventCharacterProgress { m_event_character_id = mEventCharacterId, m_event_chapter_index = 1 };
            }
            entry.event_character_list.ForEach(c => c.is_current = c == character ? 1 : 0);
            answer.UPDATE_INFO = Update(request, player);
            return answer;
        }

        /// <summary>
        /// the current event character wears the parts sent: each its character's own or a part the player has, on
        /// its layer
        /// </summary>
        [Api(APIs.EVENT_AVATAR_EDIT)]
        public static object AvatarEdit(Request request)
        {
            PlayerState player = request.NeedPlayer();
            BELResponse answer = request.Answer();
            PlayerEvent entry = Entered(request, player, answer);
            if (entry == null)
            {
                return answer;
            }
            EventCharacter character = entry.event_character_list.FirstOrDefault(c => c.id == request.Int("event_character_id"));
            string[] slots = { "body", "face", "making", "background", "logo", "effect" };
            int[] types = { 10, 11, 12, 16, 15, 14 };
            int[] parts = slots.Select(s => request.Int(s + "_m_avatar_material_id")).ToArray();
            int[] own = character == null ? null : Parts(Wear(request.Master, new EventCharacter { m_event_character_id = character.m_event_character_id }, new int[0]));
            if (own == null || Enumerable.Range(0, parts.Length).Any(i => parts[i] != 0 && (Master.Int(request.Master.Row("m_avatar_material", parts[i]), "item_type") != types[i]
                || parts[i] != own[i] && !player.player_item_list.Any(item => item.m_avatar_material_id == parts[i] && item.num > 0))))
            {
                answer.is_error = answer.API_INFO.is_error = true;
            }
            else
            {
                Wear(request.Master, character, parts);
            }
            answer.UPDATE_INFO = Update(request, player);
            return answer;
        }

        /// <summary>
        /// the opponents: the other players in the event, then the master's event guests, from the one after the
        /// last battled
        /// </summary>
        [Api(APIs.EVENT_BATTLE_GUEST)]
        public static object BattleGuest(Request request)
        {
            PlayerState player = request.NeedPlayer();
            BELResponse answer = request.Answer();
            PlayerEvent entry = Entered(request, player, answer);
            if (entry == null)
            {
                return answer;
            }
            List<EventGuestPlayer> guests = Guests(request, player);
            int skip = guests.Count == 0 ? 0 : Current(entry).battle_num % guests.Count;
            answer.UPDATE_INFO = Update(request, player);
            answer.UPDATE_INFO.event_guest_player_list = guests.Skip(skip).Concat(guests.Take(skip)).Take(Master.Int(Rules(request), "guest_num")).ToList();
            return answer;
        }

        /// <summary>
        /// a battle with an opponent for SP: the higher avatar points win (a draw goes to the player), the event
        /// points and money won count double in a fever, which some wins in a row start
        /// </summary>
        [Api(APIs.EVENT_BATTLE_PK)]
        public static object BattlePk(Request request)
        {
            PlayerState player = request.NeedPlayer();
            JObject rules = Rules(request);
            BELResponse answer = request.Answer();
            PlayerEvent entry = Entered(request, player, answer);
            if (entry == null)
            {
                return answer;
            }
            EventCharacter character = Current(entry);
            EventGuestPlayer guest = Guests(request, player).FirstOrDefault(g => g.player_id == request.Int("guest_player_id"));
            player.UpdateSp(request.Now, request.Master.Parameter.MAX_SP_VALUE);
            if (guest == null || player.player.player_login_info.sp < Master.Int(rules, "sp"))
            {
                answer.is_error = answer.API_INFO.is_error = true;
                answer.UPDATE_INFO = Update(request, player);
                return answer;
            }
            Battle.AddSp(request, player, -Master.Int(rules, "sp"));

            bool win = character.avatar_point >= guest.avatar_point;
            bool fever = character.fever_end_at > request.Now;
            int times = fever ? Master.Int(rules, "fever_times") : 1;
            int point = Master.Int(rules, win ? "win_point" : "lose_point");
            answer.API_INFO.is_win = win;
            answer.API_INFO.add_point = point * times;
            answer.API_INFO.up_point = point * (times - 1);
            answer.API_INFO.add_money = Master.Int(rules, win ? "win_money" : "lose_money") * times;
            character.battle_num++;
            character.point += answer.API_INFO.add_point;
            entry.total_point += answer.API_INFO.add_point;
            player.player.money += (int)answer.API_INFO.add_money;
            if (win)
            {
                character.win_battle_num++;
                character.fever_point_num++;
                if (!fever && character.fever_point_num >= Master.Int(rules, "fever_wins"))
                {
                    character.fever_end_at = request.Now + Master.Int(rules, "fever_seconds");
                    character.fever_point_num = 0;
                    answer.API_INFO.is_first_fever = true;
                }
            }
            else
            {
                character.fever_point_num = 0;
            }
            answer.UPDATE_INFO = Update(request, player);
            return answer;
        }

        /// <summary>
        /// the players of the event (and the master's guests) by their event points, a page at a time; an event
        /// that has ended keeps its ranking
        /// </summary>
        [Api(APIs.EVENT_RANKING)]
        public static object Ranking(Request request)
        {
            PlayerState player = request.NeedPlayer();
            int eventId = request.Int("m_event_id");
            int size = Master.Int(Rules(request), "page_size");
            int page = Math.Max(1, request.Int("pageNo"));
            List<EventRankingInfo> ranking = Ranking(request, eventId);
            BELResponse answer = request.Answer();
            answer.UPDATE_INFO = player.events.ContainsKey(eventId) ? Update(request, player, eventId) : new UpdateInfoData();
            answer.UPDATE_INFO.event_ranking_total_page = (ranking.Count + size - 1) / size;
            answer.UPDATE_INFO.event_ranking_list = ranking.Skip((page - 1) * size).Take(size).ToList();
            return answer;
        }

        /// <summary>
        /// the event story of the current character: the chapter being read, the checkpoint reached (at the final
        /// one, the dress worn of its choices starts its ending), or the next chapter
        /// </summary>
        [Api(APIs.SCENARIO_EVENTS_START)]
        public static object ScenarioStart(Request request)
        {
            PlayerState player = request.NeedPlayer();
            Master master = request.Master;
            BELResponse answer = request.Answer();
            PlayerEvent entry = Entered(request, player, answer);
            if (entry == null)
            {
                return answer;
            }
            EventCharacter character = Current(entry);
            CurrentEventCharacterProgress progress = entry.progress[character.m_event_character_id];
            JObject material = master.Row("m_event_check_point_material", request.Int("m_event_check_point_material_id"));
            if (progress.chapter_status == PLAYING)
            {
                answer.API_INFO.current_scenario_info = ScenarioInfo(master, progress.m_scenario_id);
            }
            else if (progress.event_status == FINAL_CHECK && Master.Int(material, "m_event_check_point_id") == progress.m_check_point_id && Wears(character, material))
            {
                progress.event_status = ENDING;
                progress.event_ending_type = Master.Int(material, "ending_type");
                progress.m_event_chapter_index = 1;
                progress.m_check_point_id = 0;
                answer.API_INFO.current_scenario_info = Play(request, progress);
            }
            else if (progress.m_check_point_id != 0)
            {
                answer.API_INFO.event_scenario_check_point = CheckPoint(master, progress.m_check_point_id);
            }
            else
            {
                answer.API_INFO.current_scenario_info = Play(request, progress);
            }
            answer.UPDATE_INFO = Update(request, player);
            return answer;
        }

        /// <summary>
        /// a chapter read: its bonus goes to the present box; then its checkpoint, the next chapter, or (the last
        /// chapter of the ending) the story's end
        /// </summary>
        [Api(APIs.SCENARIO_EVENTS_END)]
        public static object ScenarioEnd(Request request)
        {
            PlayerState player = request.NeedPlayer();
            Master master = request.Master;
            BELResponse answer = request.Answer();
            PlayerEvent entry = Entered(request, player, answer);
            if (entry == null)
            {
                return answer;
            }
            EventCharacter character = Current(entry);
            CurrentEventCharacterProgress progress = entry.progress[character.m_event_character_id];
            if (progress.chapter_status != PLAYING || request.Int("m_scenario_id") != progress.m_scenario_id)
            {
                answer.API_INFO.is_error = true;
                answer.UPDATE_INFO = Update(request, player);
                return answer;
            }
            JObject chapter = Chapter(request, progress);
            progress.chapter_status = 0;
            progress.m_event_chapter_index++;
            if (Master.Int(chapter, "m_reward_id") != 0)
            {
                PresentBox present = Start.AddPresent(request, player, Master.Int(chapter, "m_reward_id"), "チャプターボーナス", Master.Str(chapter, "title"));
                JObject reward = master.Row("m_reward", present.m_reward_id);
                answer.API_INFO.chapter_bonus_item_list = new List<EventChapterBonusItem>
                {
                    new EventChapterBonusItem { m_reward_id = present.m_reward_id, name = present.name, description = Master.Str(reward, "description"), image_resource_name = present.image_resource_name }
                };
            }
            if (progress.event_status == ENDING && Chapter(request, progress) == null)
            {
                progress.m_event_chapter_index--;
                progress.event_status = FINISHED;
                character.has_finished = 1;
            }
            else if (progress.event_status == STORY && Master.Int(chapter, "m_event_check_point_id") != 0)
            {
                progress.m_check_point_id = Master.Int(chapter, "m_event_check_point_id");
                progress.event_status = (bool)master.Row("m_event_check_point", progress.m_check_point_id)["is_final"] ? FINAL_CHECK : STORY;
                answer.API_INFO.event_scenario_check_point = CheckPoint(master, progress.m_check_point_id);
            }
            answer.UPDATE_INFO = Update(request, player);
            answer.UPDATE_INFO.present_box_list = player.present_box_list;
            answer.UPDATE_INFO.present_box_count = player.present_box_list.Count;
            return answer;
        }

        /// <summary>
        /// a checkpoint passed: the points it needs, or (an avatar checkpoint) one of its dresses worn
        /// </summary>
        [Api(APIs.SCENARIO_EVENTS_CHECKPOINT)]
        public static object ScenarioCheckpoint(Request request)
        {
            PlayerState player = request.NeedPlayer();
            Master master = request.Master;
            BELResponse answer = request.Answer();
            PlayerEvent entry = Entered(request, player, answer);
            if (entry == null)
            {
                return answer;
            }
            EventCharacter character = Current(entry);
            CurrentEventCharacterProgress progress = entry.progress[character.m_event_character_id];
            JObject checkPoint = master.Row("m_event_check_point", progress.m_check_point_id);
            JObject material = master.Row("m_event_check_point_material", request.Int("m_event_check_point_material_id"));
            int point = Master.Int(checkPoint, "point");
            bool passed = checkPoint != null && progress.event_status == STORY && request.Int("m_event_check_point_id") == progress.m_check_point_id
                && (point > 0 ? character.point >= point : Master.Int(material, "m_event_check_point_id") == progress.m_check_point_id && Wears(character, material));
            if (passed)
            {
                progress.m_check_point_id = 0;
            }
            answer.API_INFO.is_error = !passed;
            answer.UPDATE_INFO = Update(request, player);
            answer.UPDATE_INFO.player_album_cg_info_list = player.player_album_cg_info_list;
            answer.UPDATE_INFO.player_album_scenario_info_list = player.player_album_scenario_info_list;
            return answer;
        }

        // the player's entry in the request's event; none (and the answer says why) while the event is closed or
        // the player has not entered it
        private static PlayerEvent Entered(Request request, PlayerState player, BELResponse answer)
        {
            int eventId = request.Int("m_event_id");
            PlayerEvent entry;
            if (!Open(request, eventId))
            {
                answer.API_INFO.event_status = EVENT_CLOSED;
            }
            else if (!player.events.TryGetValue(eventId, out entry) || Current(entry) == null)
            {
                answer.API_INFO.event_status = EVENT_NOT_ENTERED;
            }
            else
            {
                return entry;
            }
            answer.UPDATE_INFO = new UpdateInfoData();
            return null;
        }

        private static bool Open(Request request, int eventId)
        {
            JObject row = request.Master.Row("m_events", eventId);
            DateTime now = Clock.Local(request.Now);
            return row != null && DateTime.Parse(Master.Str(row, "start_at")) <= now && now <= DateTime.Parse(Master.Str(row, "end_at"));
        }

        private static JObject Rules(Request request)
        {
            return (JObject)request.Master.Data["event_rules"];
        }

        private static EventCharacter Current(PlayerEvent entry)
        {
            return entry.event_character_list.FirstOrDefault(c => c.is_current == 1);
        }

        private static UpdateInfoData Update(Request request, PlayerState player, int eventId = 0)
        {
            eventId = eventId == 0 ? request.Int("m_event_id") : eventId;
            PlayerEvent entry = player.events[eventId];
            EventCharacter character = Current(entry);
            UpdateInfoData info = new UpdateInfoData();
            info.player = player.player;
            info.event_character_list = entry.event_character_list;
            info.current_event_character_progress = character == null ? null : entry.progress[character.m_event_character_id];
            EventRankingInfo own = Ranking(request, eventId).First(r => r.player_id == player.player.id);
            info.oneself_event_ranking_info = new OneselfEventRankingInfo { rank = own.rank, total_point = own.total_point };
            return info;
        }

        /// <summary>
        /// the character dressed in its own body, face and hair, then in the parts given (each on its layer);
        /// its avatar points are those of the six parts
        /// </summary>
        private static EventCharacter Wear(Master master, EventCharacter character, IEnumerable<int> parts)
        {
            JObject own = master.Row("m_event_character", character.m_event_character_id);
            character.body_m_avatar_material_id = Master.Int(own, "body_m_avatar_material_id");
            character.face_m_avatar_material_id = Master.Int(own, "face_m_avatar_material_id");
            character.making_m_avatar_material_id = Master.Int(own, "making_m_avatar_material_id");
            character.background_m_avatar_material_id = character.logo_m_avatar_material_id = character.effect_m_avatar_material_id = 0;
            foreach (int id in parts.Where(id => id != 0))
            {
                switch (Master.Int(master.Row("m_avatar_material", id), "item_type"))
                {
                    case 10: character.body_m_avatar_material_id = id; break;
                    case 11: character.face_m_avatar_material_id = id; break;
                    case 12: character.making_m_avatar_material_id = id; break;
                    case 14: character.effect_m_avatar_material_id = id; break;
                    case 15: character.logo_m_avatar_material_id = id; break;
                    case 16: character.background_m_avatar_material_id = id; break;
                }
            }
            character.avatar_point = Parts(character).Sum(id => Master.Int(master.Row("m_avatar_material", id), "avatar_point"));
            return character;
        }

        private static int[] Parts(EventCharacter c)
        {
            return new[] { c.body_m_avatar_material_id, c.face_m_avatar_material_id, c.making_m_avatar_material_id, c.background_m_avatar_material_id, c.logo_m_avatar_material_id, c.effect_m_avatar_material_id };
        }

        private static bool Wears(EventCharacter c, JObject material)
        {
            int id = Master.Int(material, "m_avatar_material_id");
            return id != 0 && (c.body_m_avatar_material_id == id || c.face_m_avatar_material_id == id || c.making_m_avatar_material_id == id);
        }

        /// <summary>
        /// everyone in the event: the players who entered (their current characters, their event points), then the
        /// master's event guests
        /// </summary>
        private static List<(int id, string name, EventCharacter character, int total)> Entrants(Request request, int eventId)
        {
            List<(int, string, EventCharacter, int)> entrants = request.State.players.Values.Where(p => p.events.ContainsKey(eventId) && Current(p.events[eventId]) != null)
                .Select(p => (p.player.id, p.player.first_name + " " + p.player.last_name, Current(p.events[eventId]), p.events[eventId].total_point)).ToList();
            foreach (JObject row in request.Master.Rows("event_guest"))
            {
                EventCharacter character = new EventCharacter { m_event_character_id = Master.Int(row, "m_event_character_id"), point = Master.Int(row, "point") };
                entrants.Add((Master.Int(row, "id"), Master.Str(row, "name"), Wear(request.Master, character, row["avatars"].Select(t => (int)t)), character.point));
            }
            return entrants;
        }

        private static List<EventGuestPlayer> Guests(Request request, PlayerState self)
        {
            return Entrants(request, request.Int("m_event_id")).Where(e => e.id != self.player.id).Select(e =>
            {
                EventGuestPlayer guest = Json.Read<EventGuestPlayer>(Json.Write(e.character));
                guest.player_id = e.id;
                guest.player_name = e.name;
                return guest;
            }).ToList();
        }

        private static List<EventRankingInfo> Ranking(Request request, int eventId)
        {
            List<EventRankingInfo> ranking = Entrants(request, eventId).OrderByDescending(e => e.total).Select(e =>
            {
                EventRankingInfo row = Json.Read<EventRankingInfo>(Json.Write(e.character));
                row.player_id = e.id;
                row.player_name = e.name;
                row.total_point = e.total;
                return row;
            }).ToList();
            for (int i = 0; i < ranking.Count; i++)
            {
                ranking[i].rank = i + 1;
            }
            return ranking;
        }

        // the chapter (or, in the ending, the ending's chapter) at the progress's index
        private static JObject Chapter(Request request, CurrentEventCharacterProgress progress)
        {
            int eventId = request.Int("m_event_id");
            bool ending = progress.event_status == ENDING;
            return request.Master.Rows(ending ? "m_event_ending" : "m_event_chapter").FirstOrDefault(c => Master.Int(c, "m_event_id") == eventId
                && Master.Int(c, "m_event_character_id") == progress.m_event_character_id && Master.Int(c, "chapter_index") == progress.m_event_chapter_index
                && (!ending || Master.Int(c, "ending_type") == progress.event_ending_type));
        }

        private static CurrentScenarioInfo Play(Request request, CurrentEventCharacterProgress progress)
        {
            JObject chapter = Chapter(request, progress);
            if (chapter == null)
            {
                return null;
            }
            progress.m_event_chapter_id = progress.event_status == ENDING ? 0 : Master.Int(chapter, "id");
            progress.m_scenario_id = Master.Int(chapter, "m_scenario_id");
            progress.chapter_status = PLAYING;
            return ScenarioInfo(request.Master, progress.m_scenario_id);
        }

        private static CurrentScenarioInfo ScenarioInfo(Master master, int mScenarioId)
        {
            JObject scenario = master.Row("m_scenario", mScenarioId);
            CurrentScenarioInfo info = new CurrentScenarioInfo();
            info.m_scenario_id = mScenarioId;
            info.utage_file_path = Master.Str(scenario, "utage_file_path");
            info.utage_file_name = Master.Str(scenario, "utage_file_name");
            info.scenario_type = Master.Int(scenario, "scenario_type");
            return info;
        }

        private static ScenarioEventsCheckPoint CheckPoint(Master master, int id)
        {
            JObject row = master.Row("m_event_check_point", id);
            ScenarioEventsCheckPoint checkPoint = new ScenarioEventsCheckPoint();
            checkPoint.m_event_check_point_id = id;
            checkPoint.point = Master.Int(row, "point");
            checkPoint.description = Master.Str(row, "description");
            checkPoint.m_check_point_key_material_list = master.Rows("m_event_check_point_material").Where(m => Master.Int(m, "m_event_check_point_id") == id)
                .Select(m => new MEventsCheckPointKeyMaterial { m_event_check_point_material_id = Master.Int(m, "id"), m_avatar_material_id = Master.Int(m, "m_avatar_material_id") }).ToList();
            return checkPoint;
        }
    }
}
