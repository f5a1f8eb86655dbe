// Stand-in for the game's server, start and registration: system info, master data, registration (auth),
// sign-in (daily login bonus, free tickets, SP), character group creation, character select and the start
// of a chapter.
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
    /// Handles registration, sign-in and story progress against in-memory state. Auth finds or
    /// registers a player by uuid. SignIn uses request.Player when it is set, else finds the player
    /// by device id; it grants a new day's login bonus, which goes to the present box through
    /// AddPresent, and refreshes SP, free tickets and the access token. CharacterGroupCreate builds
    /// a group with its progress and save slot. ScenarioCharacterSelect and ScenarioStart move that
    /// progress to a chapter through ChapterGroup, Chapters and StartChapter.
    /// </summary>
    public static class Start
    {
        public const int PRESENT_DAYS = 30;
        public const int CHAPTER_PLAYING = 1;
        private const int BACKGROUND_ITEM_TYPE = 16;
        private const int LOGO_ITEM_TYPE = 15;
        private const int EFFECT_ITEM_TYPE = 14;

        [Api(APIs.UPDATE_SYSTEM_INFO)]
        public static object UpdateSystemInfo(Request request)
        {
            return request.Answer();
        }

        [Api(APIs.UPDATE_MASTER_DATA)]
        public static object UpdateMasterData(Request request)
        {
            BELResponse answer = request.Answer();
            answer.MASTER_DATA = request.Master.Info;
            return answer;
        }

        /// <summary>
        /// registration: the uuid gets a player and a device id
        /// </summary>
        [Api(APIs.PLAYER_AUTH)]
        public static object Auth(Request request)
        {
            string uuid = request.Str("uuid") ?? request.Uuid;
            if (string.IsNullOrEmpty(uuid))
            {
                throw new ApiError(400, "no uuid");
            }
            PlayerState player;
            if (!request.State.players.TryGetValue(uuid, out player))
            {
                player = Register(request, uuid);
            }
            request.Player = player;
            BELResponse answer = request.Answer();
            answer.API_INFO.device_id = player.player.device_id;
            return answer;
        }

        [Api(APIs.PLAYER_SIGNIN)]
        public static object SignIn(Request request)
        {
            PlayerState player = request.Player ?? request.State.FindByDevice(request.Str("device_id") ?? request.DeviceId);
            if (player == null)
            {
                throw new ApiError(404, "no player for uuid " + request.Uuid);
            }
            request.Player = player;
            MParameter parameter = request.Master.Parameter;
            PlayerLoginInfo loginInfo = player.player.player_login_info;

            PlayerSignInResponse answer = new PlayerSignInResponse();
            answer.API_INFO = new APIInfoData();
            if (loginInfo.last_login_at == 0 || Clock.IsNewDay(loginInfo.last_login_at, request.Now))
            {
                answer.API_INFO.login_bonus = LoginBonus(request, player);
            }
            loginInfo.last_login_at = request.Now;
            player.UpdateSp(request.Now, parameter.MAX_SP_VALUE);
            player.UpdateFreeTickets(request.Now, parameter.DEFAULT_TICKET_NUM);
            player.access_token = Guid.NewGuid().ToString("N");
            Avatar.OpenAlbum(request, player);
            answer.UPDATE_INFO = player.UpdateInfo();
            answer.UPDATE_INFO.information_list = MyPage.Informations(request);
            return answer;
        }

        /// <summary>
        /// a new story: the group's characters (its first one selected, as the game always has one), its progress
        /// (the group's common part, no route chosen yet) and its save slot; it becomes the current one
        /// </summary>
        [Api(APIs.CHARACTER_GROUP_CREATE)]
        public static object CharacterGroupCreate(Request request)
        {
            PlayerState player = request.NeedPlayer();
            Master master = request.Master;
            int mCharacterGroupId = request.Int("m_character_group_id");
            BELResponse answer = request.Answer();
            if (master.Row("m_character_group", mCharacterGroupId) == null)
            {
                answer.API_INFO.is_error = true;
                return answer;
            }

            PlayerCharacterGroup group = new PlayerCharacterGroup();
            group.id = request.State.NewId();
            group.m_character_group_id = mCharacterGroupId;
            group.player_character_list = new List<PlayerCharacter>();
            foreach (JObject character in master.Rows("m_character").Where(c => Master.Int(c, "m_character_group_id") == mCharacterGroupId))
            {
                PlayerCharacter playerCharacter = new PlayerCharacter();
                playerCharacter.id = request.State.NewId();
                playerCharacter.m_character_id = Master.Int(character, "id");
                playerCharacter.level = 1;
                playerCharacter.skill_point = Master.Int(master.Rows("m_character_level").FirstOrDefault(l => Master.Int(l, "level") == 1), "skill_point");
                playerCharacter.body_m_avatar_material_id = Master.Int(character, "body_m_avatar_material_id");
                playerCharacter.face_m_avatar_material_id = Master.Int(character, "face_m_avatar_material_id");
                playerCharacter.making_m_avatar_material_id = Master.Int(character, "making_m_avatar_material_id");
                group.player_character_list.Add(playerCharacter);
            }
            group.selected_m_character_id = group.player_character_list.Select(c => c.m_character_id).FirstOrDefault();
            group.background_m_avatar_material_id = DefaultAvatar(request, player, BACKGROUND_ITEM_TYPE);
            group.logo_m_avatar_material_id = DefaultAvatar(request, player, LOGO_ITEM_TYPE);
            group.effect_m_avatar_material_id = DefaultAvatar(request, player, EFFECT_ITEM_TYPE);
            player.player_character_group_list.Add(group);

            CurrentPlayerCharacterGroupProgress progress = new CurrentPlayerCharacterGroupProgress();
            progress.m_chapter_group_id = Master.Int(ChapterGroup(master, mCharacterGroupId, 0), "id");
            player.progress[group.id] = progress;

            // the slot of a group that was reset, or an empty slot, else a new one
            PlayerCharacterGroup reset = player.player_character_group_list.FirstOrDefault(g => g.is_reset);
            PlayerSave save = player.player_save_list.FirstOrDefault(s => s.player_character_group_id == (reset == null ? 0 : reset.id));
            if (reset != null)
            {
                player.player_character_group_list.Remove(reset);
                player.progress.Remove(reset.id);
            }
            if (save == null)
            {
                save = new PlayerSave();
                save.id = request.State.NewId();
                save.save_index = player.player_save_list.Count + 1;
                player.player_save_list.Add(save);
            }
            save.player_character_group_id = group.id;
            save.m_chapter_group_id = progress.m_chapter_group_id;
            save.chapter_group_index = 1;
            save.m_ending_id = 0;
            player.player.current_player_character_group_id = group.id;

            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player = player.player;
            answer.UPDATE_INFO.player_character_group_list = player.player_character_group_list;
            answer.UPDATE_INFO.player_character_list = player.Characters();
            answer.UPDATE_INFO.player_save_list = player.player_save_list;
            answer.UPDATE_INFO.current_player_character_group_progress = progress;
            return answer;
        }

        /// <summary>
        /// the character of the current group is chosen: its story begins with the first chapter of its first
        /// chapter group
        /// </summary>
        [Api(APIs.SCENARIO_CHARACTER_SELECT)]
        public static object ScenarioCharacterSelect(Request request)
        {
            PlayerState player = request.NeedPlayer();
            PlayerCharacterGroup group = player.CurrentGroup();
            int mCharacterId = request.Int("m_character_id");
            BELResponse answer = request.Answer();
            if (group == null || !group.player_character_list.Any(c => c.m_character_id == mCharacterId))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            group.selected_m_character_id = mCharacterId;

            CurrentPlayerCharacterGroupProgress progress = player.CurrentProgress();
            JObject chapterGroup = ChapterGroup(request.Master, group.m_character_group_id, mCharacterId);
            progress.m_chapter_group_id = Master.Int(chapterGroup, "id");
            foreach (PlayerSave save in player.player_save_list.Where(s => s.player_character_group_id == group.id))
            {
                save.m_chapter_group_id = progress.m_chapter_group_id;
                save.chapter_group_index = Master.Int(chapterGroup, "chapter_group_index");
            }
            answer.API_INFO.current_scenario_info = StartChapter(request, progress, Chapters(request.Master, progress.m_chapter_group_id).FirstOrDefault());

            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player = player.player;
            answer.UPDATE_INFO.player_character_group_list = player.player_character_group_list;
            answer.UPDATE_INFO.player_character_list = player.Characters();
            answer.UPDATE_INFO.current_player_character_group_progress = progress;
            answer.UPDATE_INFO.player_album_cg_info_list = player.player_album_cg_info_list;
            answer.UPDATE_INFO.player_album_scenario_info_list = player.player_album_scenario_info_list;
            return answer;
        }

        /// <summary>
        /// the story button: the character select while the chapter group is the common one (no route chosen),
        /// the chapter being read, or the next chapter (for a ticket: a free one first)
        /// </summary>
        [Api(APIs.SCENARIO_START)]
        public static object ScenarioStart(Request request)
        {
            PlayerState player = request.NeedPlayer();
            PlayerCharacterGroup group = player.CurrentGroup();
            CurrentPlayerCharacterGroupProgress progress = player.CurrentProgress();
            BELResponse answer = request.Answer();
            if (group == null || progress == null)
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            if (Master.Int(request.Master.Row("m_chapter_group", progress.m_chapter_group_id), "m_character_id") == 0)
            {
                answer.API_INFO.is_character_select = true;
            }
            else if (progress.chapter_status == CHAPTER_PLAYING)
            {
                answer.API_INFO.current_scenario_info = ScenarioInfo(request.Master, progress, request.Master.Row("m_scenario", progress.m_scenario_id));
            }
            else if (progress.m_check_point_id != 0)
            {
                answer.API_INFO.scenario_check_point = Story.CheckPoint(request.Master, progress.m_check_point_id);
            }
            else
            {
                List<JObject> chapters = Chapters(request.Master, progress.m_chapter_group_id);
                JObject chapter = progress.m_ending_id != 0 ? null : progress.m_chapter_id == 0 ? chapters.FirstOrDefault() : request.Master.Row("m_chapter", progress.m_chapter_id);
                if (chapter != null && request.Bool("is_consume_ticket") && !UseTicket(player))
                {
                    answer.API_INFO.is_error = true;
                }
                else
                {
                    answer.API_INFO.current_scenario_info = StartChapter(request, progress, chapter);
                }
            }
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player = player.player;
            answer.UPDATE_INFO.current_player_character_group_progress = progress;
            return answer;
        }

        public static PlayerState Register(Request request, string uuid)
        {
            Master master = request.Master;
            MParameter parameter = master.Parameter;
            JObject newPlayer = master.NewPlayer;
            PlayerState state = new PlayerState();
            state.uuid = uuid;
            state.access_token = Guid.NewGuid().ToString("N");

            Player player = new Player();
            player.id = request.State.NewId();
            player.device_id = Guid.NewGuid().ToString("N");
            player.migration_code = Account.NewMigrationCode(request.State);
            player.first_name = DefaultName(master, 1, player.id);
            player.last_name = DefaultName(master, 2, player.id);
            player.money = Master.Int(newPlayer, "money");
            player.free_coin = Master.Int(newPlayer, "free_coin");
            player.coin = Master.Int(newPlayer, "coin");
            player.created_at = request.Now;
            player.player_login_info = new PlayerLoginInfo();
            player.player_login_info.sp = parameter.MAX_SP_VALUE;
            player.player_login_info.recover_sp_start_at = request.Now;
            player.player_login_info.to_sp_max_at = request.Now;
            player.player_login_info.ticket_num = Master.Int(newPlayer, "ticket_num");
            player.player_login_info.free_ticket_num = parameter.DEFAULT_TICKET_NUM;
            player.player_login_info.last_get_ticket_at = request.Now;
            state.player = player;

            foreach (JObject item in newPlayer["items"])
            {
                AddItem(request, state, Master.Int(item, "m_item_id"), Master.Int(item, "num"));
            }
            foreach (JToken materialId in newPlayer["default_avatar"])
            {
                PlayerDefaultAvatar avatar = new PlayerDefaultAvatar();
                avatar.id = request.State.NewId();
                avatar.m_avatar_material_id = (int)materialId;
                state.player_default_avatar_list.Add(avatar);
            }
            state.player_avatar_limit = new PlayerAvatarLimit();
            state.player_avatar_limit.avatar_material_limit_num = parameter.DEFAULT_MATERIAL_LIMIT_NUM;
            state.player_avatar_limit.avatar_save_limit_num = parameter.DEFAULT_AVATAR_SAVE_LIMIT_NUM;
            request.State.players[uuid] = state;
            return state;
        }

        public static void AddItem(Request request, PlayerState player, int mItemId, int num)
        {
            PlayerItem item = player.player_item_list.FirstOrDefault(i => i.m_item_id == mItemId);
            if (item == null)
            {
                item = new PlayerItem();
                item.id = request.State.NewId();
                item.m_item_id = mItemId;
                item.item_type = Master.Int(request.Master.Row("m_item", mItemId), "item_type");
                item.created_at = request.Now;
                player.player_item_list.Add(item);
            }
            item.num += num;
        }

        public static PresentBox AddPresent(Request request, PlayerState player, int mRewardId, string title, string body)
        {
            JObject reward = request.Master.Row("m_reward", mRewardId);
            PresentBox present = new PresentBox();
            present.id = request.State.NewId();
            present.title = title;
            present.body = body;
            present.created_at = request.Now;
            present.end_at = request.Now + PRESENT_DAYS * 24 * 60 * 60;
            present.m_reward_id = mRewardId;
            present.name = Master.Str(reward, "name");
            present.image_resource_name = Master.Str(reward, "image_resource_name");
            present.num = Master.Int(reward, "num_for_show");
            player.present_box_list.Add(present);
            return present;
        }

        /// <summary>
        /// the first sign-in of a day counts a login of the month's login bonus; that day's reward goes to the
        /// present box
        /// </summary>
        private static LoginBonus LoginBonus(Request request, PlayerState player)
        {
            Master master = request.Master;
            JObject loginBonus = master.Rows("m_login_bonus").LastOrDefault(b => Master.Int(b, "start_at") <= request.Now);
            if (loginBonus == null)
            {
                return null;
            }
            PlayerLoginBonusInfo info = player.player_login_bonus_info;
            int id = Master.Int(loginBonus, "id");
            if (info.m_login_bonus_id != id || Clock.Local(info.last_logined_at).ToString("yyyyMM") != Clock.Local(request.Now).ToString("yyyyMM"))
            {
                info.m_login_bonus_id = id;
                info.month_logined_times = 0;
            }
            info.month_logined_times++;
            info.last_logined_at = request.Now;

            JObject detail = master.Rows("m_login_bonus_detail").FirstOrDefault(d => Master.Int(d, "m_login_bonus_id") == id && Master.Int(d, "login_num") == info.month_logined_times);
            if (detail == null)
            {
                return null;
            }
            PresentBox present = AddPresent(request, player, Master.Int(detail, "m_reward_id"), Master.Str(detail, "reward_title"), Master.Str(detail, "reward_message"));
            LoginBonus bonus = new LoginBonus();
            bonus.m_reward_id = present.m_reward_id;
            bonus.reward_title = present.title;
            bonus.reward_num = present.num;
            bonus.login_num = info.month_logined_times;
            bonus.name = present.name;
            bonus.description = Master.Str(master.Row("m_reward", present.m_reward_id), "description");
            bonus.image_resource_name = present.image_resource_name;
            return bonus;
        }

        private static bool UseTicket(PlayerState player)
        {
            PlayerLoginInfo info = player.player.player_login_info;
            if (info.free_ticket_num > 0)
            {
                info.free_ticket_num--;
                return true;
            }
            if (info.ticket_num > 0)
            {
                info.ticket_num--;
                return true;
            }
            return false;
        }

        public static JObject ChapterGroup(Master master, int mCharacterGroupId, int mCharacterId, int chapterGroupIndex = 1)
        {
            return master.Rows("m_chapter_group").FirstOrDefault(g => Master.Int(g, "m_character_group_id") == mCharacterGroupId
                && Master.Int(g, "m_character_id") == mCharacterId && Master.Int(g, "chapter_group_index") == chapterGroupIndex);
        }

        public static List<JObject> Chapters(Master master, int mChapterGroupId)
        {
            return master.Rows("m_chapter").Where(c => Master.Int(c, "m_chapter_group_id") == mChapterGroupId).OrderBy(c => Master.Int(c, "chapter_index")).ToList();
        }

        /// <summary>
        /// the chapter begins with its first scenario
        /// </summary>
        public static CurrentScenarioInfo StartChapter(Request request, CurrentPlayerCharacterGroupProgress progress, JObject chapter)
        {
            if (chapter == null)
            {
                return null;
            }
            int mChapterId = Master.Int(chapter, "id");
            JObject scenario = request.Master.Rows("m_scenario").Where(s => Master.Int(s, "m_chapter_id") == mChapterId).OrderBy(s => Master.Int(s, "id")).FirstOrDefault();
            progress.m_chapter_id = mChapterId;
            progress.m_scenario_id = Master.Int(scenario, "id");
            progress.m_check_point_id = 0;
            progress.chapter_status = CHAPTER_PLAYING;
            return ScenarioInfo(request.Master, progress, scenario);
        }

        public static CurrentScenarioInfo ScenarioInfo(Master master, CurrentPlayerCharacterGroupProgress progress, JObject scenario)
        {
            if (scenario == null)
            {
                return null;
            }
            CurrentScenarioInfo info = new CurrentScenarioInfo();
            info.m_scenario_id = Master.Int(scenario, "id");
            info.m_chapter_group_id = progress.m_chapter_group_id;
            info.m_chapter_id = Master.Int(scenario, "m_chapter_id");
            info.utage_file_path = Master.Str(scenario, "utage_file_path");
            info.utage_file_name = Master.Str(scenario, "utage_file_name");
            info.scenario_type = Master.Int(scenario, "scenario_type");
            info.next_m_scenario_id = Master.Int(scenario, "next_m_scenario_id");
            return info;
        }

        private static int DefaultAvatar(Request request, PlayerState player, int itemType)
        {
            PlayerDefaultAvatar avatar = player.player_default_avatar_list.FirstOrDefault(a => Master.Int(request.Master.Row("m_avatar_material", a.m_avatar_material_id), "item_type") == itemType);
            return avatar == null ? 0 : avatar.m_avatar_material_id;
        }

        /// <summary>
        /// a new player is named from the master's player names (name_type 1 first names, 2 last names)
        /// </summary>
        private static string DefaultName(Master master, int nameType, int playerId)
        {
            List<JObject> names = master.Rows("m_player_name").Where(n => Master.Int(n, "name_type") == nameType).ToList();
            return names.Count == 0 ? string.Empty : Master.Str(names[(playerId - 1) % names.Count], "name");
        }
    }
}
