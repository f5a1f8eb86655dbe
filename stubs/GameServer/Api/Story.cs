// Stand-in for the game's server, the story: the end of a scenario file (the next file, a choice, the end of a
// chapter with its checkpoint or the final one), choices, checkpoints (fans, a worn key avatar part), the
// ending, secret scenarios, favor items and the story slots (switch, reset, add).
using System.Collections.Generic;
using System.Linq;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.ConstDef;
using Newtonsoft.Json.Linq;

namespace GameServer.Api
{
    public static class Story
    {
        private const int FINAL_CHECK_POINT = -1;
        private const int FAVOR_ITEM_TYPE = 105;
        private const int NEW_STORY_ITEM_TYPE = 104;
        private const int TICKET_ITEM_TYPE = 100;

        /// <summary>
        /// a scenario file has been read (what it opens in the album opens now): its choice, the next file of the
        /// chapter, or the chapter's end (then the checkpoint after it, the final one after the chapter group's last
        /// chapter, the favor won)
        /// </summary>
        [Api(APIs.SCENARIO_END)]
        public static object ScenarioEnd(Request request)
        {
            PlayerState player = request.NeedPlayer();
            CurrentPlayerCharacterGroupProgress progress = player.CurrentProgress();
            Master master = request.Master;
            BELResponse answer = request.Answer();
            if (progress == null || progress.chapter_status != Start.CHAPTER_PLAYING || progress.m_scenario_id != request.Int("m_scenario_id"))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            player.read_scenario_list.Add(progress.m_scenario_id);
            Avatar.OpenAlbum(request, player);
            JObject scenario = master.Row("m_scenario", progress.m_scenario_id);
            List<ScenarioChoice> choices = Choices(master, progress.m_scenario_id);
            if (choices.Count > 0)
            {
                answer.API_INFO.scenario_choice_list = choices;
                answer.API_INFO.current_scenario_info = Start.ScenarioInfo(master, progress, scenario);
            }
            else if (Master.Int(scenario, "next_m_scenario_id") != 0)
            {
                progress.m_scenario_id = Master.Int(scenario, "next_m_scenario_id");
                answer.API_INFO.current_scenario_info = Start.ScenarioInfo(master, progress, master.Row("m_scenario", progress.m_scenario_id));
            }
            else
            {
                progress.chapter_status = 0;
                answer.API_INFO.is_last_chapter = true;
                List<PlayerCharacter> characters = player.CurrentGroup().player_character_list;
                answer.API_INFO.favor_up_point = characters.Sum(c => c.got_favor_point);
                answer.API_INFO.is_favor_up = answer.API_INFO.favor_up_point > 0;
                characters.ForEach(c => c.got_favor_point = 0);
                JObject checkPoint = master.Rows("m_check_point").FirstOrDefault(c => Master.Int(c, "m_chapter_id") == progress.m_chapter_id);
                if (checkPoint != null)
                {
                    progress.m_check_point_id = Master.Int(checkPoint, "id");
                }
                else if (Start.Chapters(master, progress.m_chapter_group_id).Last() == master.Row("m_chapter", progress.m_chapter_id))
                {
                    progress.m_check_point_id = FINAL_CHECK_POINT;
                }
                else
                {
                    NextChapter(master, progress);
                }
                answer.API_INFO.scenario_check_point = CheckPoint(master, progress.m_check_point_id);
            }
            answer.UPDATE_INFO = player.UpdateInfo();
            return answer;
        }

        /// <summary>
        /// a choice of the scenario being read: its favor goes to its character (none named: the chosen one) and
        /// the story goes on with its file
        /// </summary>
        [Api(APIs.SCENARIO_CHOICE)]
        public static object ScenarioChoice(Request request)
        {
            PlayerState player = request.NeedPlayer();
            CurrentPlayerCharacterGroupProgress progress = player.CurrentProgress();
            Master master = request.Master;
            ScenarioChoice choice = progress == null ? null : Choices(master, progress.m_scenario_id).FirstOrDefault(c => c.m_scenario_choice_detail_id == request.Int("m_scenario_choice_detail_id"));
            BELResponse answer = request.Answer();
            if (choice == null || progress.chapter_status != Start.CHAPTER_PLAYING)
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            PlayerCharacterGroup group = player.CurrentGroup();
            AddFavor(master, group.player_character_list.First(c => c.m_character_id == (choice.m_character_id_favor_up != 0 ? choice.m_character_id_favor_up : group.selected_m_character_id)), choice.favor_point);
            progress.m_scenario_id = choice.next_m_scenario_id;
            answer.API_INFO.current_scenario_info = Start.ScenarioInfo(master, progress, master.Row("m_scenario", progress.m_scenario_id));
            answer.UPDATE_INFO = Update(player);
            return answer;
        }

        /// <summary>
        /// the checkpoint reached is cleared: the fans of a fan checkpoint, or a key part of an avatar checkpoint
        /// worn (its favor goes to the chosen character)
        /// </summary>
        [Api(APIs.SCENARIO_CHECKPOINT)]
        public static object ScenarioCheckPoint(Request request)
        {
            PlayerState player = request.NeedPlayer();
            CurrentPlayerCharacterGroupProgress progress = player.CurrentProgress();
            Master master = request.Master;
            BELResponse answer = request.Answer();
            JObject checkPoint = master.Row("m_check_point", request.Int("m_check_point_id"));
            if (progress == null || checkPoint == null || progress.m_check_point_id != Master.Int(checkPoint, "id"))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            PlayerCharacter selected = player.CurrentGroup().SelectedPlayerCharacter();
            int fans = Master.Int(checkPoint, "experience_point");
            JObject key = KeyMaterials(master, progress.m_check_point_id).FirstOrDefault(k => Master.Int(k, "m_check_point_key_material_id") == request.Int("m_check_point_key_material_id"));
            if (fans > 0 ? selected.experience_point < fans : key == null || !Wears(player, Master.Int(key, "m_avatar_material_id")))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            selected.got_favor_point = 0;
            AddFavor(master, selected, Master.Int(key, "up_favor_point"));
            answer.API_INFO.favor_up_point = selected.got_favor_point;
            answer.API_INFO.is_favor_up = selected.got_favor_point > 0;
            selected.got_favor_point = 0;
            progress.m_check_point_id = 0;
            NextChapter(master, progress);
            answer.UPDATE_INFO = Update(player);
            answer.UPDATE_INFO.player_album_cg_info_list = player.player_album_cg_info_list;
            answer.UPDATE_INFO.player_album_scenario_info_list = player.player_album_scenario_info_list;
            return answer;
        }

        /// <summary>
        /// at the final checkpoint the ending begins: the special one when the chosen character's favor and fans
        /// meet the ending condition, else the good one. It always carries the secrets of the group's characters.
        /// </summary>
        [Api(APIs.SCENARIO_ENDING_START)]
        public static object ScenarioEndingStart(Request request)
        {
            PlayerState player = request.NeedPlayer();
            CurrentPlayerCharacterGroupProgress progress = player.CurrentProgress();
            Master master = request.Master;
            BELResponse answer = request.Answer();
            answer.UPDATE_INFO = Update(player);
            answer.UPDATE_INFO.m_character_secret_info_list = Secrets(request, player);
            answer.UPDATE_INFO.player_ending_list = player.player_ending_list;
            if (progress == null || progress.m_check_point_id != FINAL_CHECK_POINT)
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            PlayerCharacter selected = player.CurrentGroup().SelectedPlayerCharacter();
            JObject condition = master.Rows("m_ending_condition").First();
            bool special = selected.favor_point >= Master.Int(condition, "special_favor_point") && selected.experience_point >= Master.Int(condition, "special_experience_point");
            JObject ending = master.Rows("m_ending").FirstOrDefault(e => Master.Int(e, "m_chapter_group_id") == progress.m_chapter_group_id && (bool)e["is_special"] == special);
            if (ending == null)
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            progress.m_ending_id = Master.Int(ending, "id");
            JObject chapter = master.Rows("m_ending_chapter").Where(c => Master.Int(c, "m_ending_id") == progress.m_ending_id).OrderBy(c => Master.Int(c, "index")).First();
            answer.API_INFO.current_scenario_info = Start.ScenarioInfo(master, progress, master.Row("m_scenario", Master.Int(chapter, "m_scenario_id")));
            return answer;
        }

        /// <summary>
        /// the ending has been read (what it opens in the album opens now): the story of the slot is finished
        /// </summary>
        [Api(APIs.SCENARIO_ENDING_END)]
        public static object ScenarioEndingEnd(Request request)
        {
            PlayerState player = request.NeedPlayer();
            CurrentPlayerCharacterGroupProgress progress = player.CurrentProgress();
            BELResponse answer = request.Answer();
            if (progress == null || progress.m_ending_id <= 0)
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            PlayerCharacterGroup group = player.CurrentGroup();
            PlayerEnding ending = new PlayerEnding();
            ending.id = request.State.NewId();
            ending.m_character_id = group.selected_m_character_id;
            ending.m_ending_id = progress.m_ending_id;
            ending.player_character_group_id = group.id;
            player.player_ending_list.Add(ending);
            player.read_scenario_list.UnionWith(request.Master.Rows("m_ending_chapter")
                .Where(c => Master.Int(c, "m_ending_id") == ending.m_ending_id).Select(c => Master.Int(c, "m_scenario_id")));
            Avatar.OpenAlbum(request, player);
            progress.m_ending_id = Constants.FINISHED_M_ENDING_ID;
            progress.m_check_point_id = 0;
            foreach (PlayerSave save in player.player_save_list.Where(s => s.player_character_group_id == group.id))
            {
                save.m_ending_id = Constants.FINISHED_M_ENDING_ID;
            }
            answer.UPDATE_INFO = player.UpdateInfo();
            answer.UPDATE_INFO.m_character_secret_info_list = Secrets(request, player);
            return answer;
        }

        /// <summary>
        /// a secret opens when its condition is met: the ending condition's favor and fans for a fan secret,
        /// else its avatar part worn by its character
        /// </summary>
        [Api(APIs.SCENARIO_SECRET)]
        public static object ScenarioSecret(Request request)
        {
            PlayerState player = request.NeedPlayer();
            Master master = request.Master;
            JObject secret = master.Row("m_character_secret", request.Int("m_character_secret_id"));
            PlayerCharacter character = secret == null ? null : player.CurrentGroup().player_character_list.FirstOrDefault(c => c.m_character_id == Master.Int(secret, "m_character_id"));
            BELResponse answer = request.Answer();
            JObject condition = master.Rows("m_ending_condition").First();
            if (character == null || (Master.Int(secret, "fan_num") != 0
                ? character.favor_point < Master.Int(condition, "special_favor_point") || character.experience_point < Master.Int(condition, "special_experience_point")
                : !new[] { character.body_m_avatar_material_id, character.face_m_avatar_material_id, character.making_m_avatar_material_id }.Contains(Master.Int(secret, "m_avatar_material_id"))))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            if (!player.read_secret_list.Contains(Master.Int(secret, "id")))
            {
                player.read_secret_list.Add(Master.Int(secret, "id"));
            }
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.m_character_secret_info_list = Secrets(request, player);
            answer.UPDATE_INFO.player_album_cg_info_list = player.player_album_cg_info_list;
            answer.UPDATE_INFO.player_album_scenario_info_list = player.player_album_scenario_info_list;
            return answer;
        }

        /// <summary>
        /// a finished slot is read again from the beginning: it waits for a new group (is_reset), and its group
        /// counts as cleared
        /// </summary>
        [Api(APIs.SCENARIO_RESET)]
        public static object ScenarioReset(Request request)
        {
            PlayerState player = request.NeedPlayer();
            PlayerCharacterGroup group = player.player_character_group_list.FirstOrDefault(g => g.id == request.Int("player_character_group_id"));
            BELResponse answer = request.Answer();
            if (group == null || !player.player_save_list.Any(s => s.player_character_group_id == group.id && s.m_ending_id == Constants.FINISHED_M_ENDING_ID))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            group.is_reset = true;
            if (!player.player_cleared_m_character_group_id_list.Contains(group.m_character_group_id))
            {
                player.player_cleared_m_character_group_id_list.Add(group.m_character_group_id);
            }
            answer.UPDATE_INFO = player.UpdateInfo();
            return answer;
        }

        /// <summary>
        /// favor items raise the favor of a character of the current group, up to the maximum: the item's value is
        /// a share of 100 points each (as the favor dialog reads it)
        /// </summary>
        [Api(APIs.PLAYER_ADD_FAVOR)]
        public static object PlayerAddFavor(Request request)
        {
            PlayerState player = request.NeedPlayer();
            int num = request.Int("num");
            PlayerCharacter character = player.CurrentGroup().player_character_list.FirstOrDefault(c => c.id == request.Int("player_character_id"));
            PlayerItem item = player.player_item_list.FirstOrDefault(i => i.item_type == request.Int("item_type") && i.item_type == FAVOR_ITEM_TYPE);
            BELResponse answer = request.Answer();
            if (character == null || item == null || num <= 0 || item.num < num || character.favor_point >= request.Master.Parameter.MAX_FAVOR_POINT)
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            item.num -= num;
            AddFavor(request.Master, character, (int)System.Math.Round((double)request.Master.Row("m_item", item.m_item_id)["value"] * 100) * num);
            answer.API_INFO.value = character.favor_point;
            answer.UPDATE_INFO = Update(player);
            answer.UPDATE_INFO.player_item_list = player.player_item_list;
            answer.UPDATE_INFO.present_box_list = player.present_box_list;
            answer.UPDATE_INFO.present_box_count = player.present_box_list.Count;
            return answer;
        }

        [Api(APIs.CHARACTER_GROUP_SWITCH)]
        public static object CharacterGroupSwitch(Request request)
        {
            PlayerState player = request.NeedPlayer();
            PlayerCharacterGroup group = player.player_character_group_list.FirstOrDefault(g => g.id == request.Int("player_character_group_id"));
            BELResponse answer = request.Answer();
            if (group == null)
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            player.player.current_player_character_group_id = group.id;
            answer.UPDATE_INFO = Update(player);
            return answer;
        }

        /// <summary>
        /// a new-story item adds an empty story slot; the next group made takes it
        /// </summary>
        [Api(APIs.CHARACTER_GROUP_SPACE_ADD)]
        public static object CharacterGroupSpaceAdd(Request request)
        {
            PlayerState player = request.NeedPlayer();
            PlayerItem item = player.player_item_list.FirstOrDefault(i => i.item_type == request.Int("item_type") && i.item_type == NEW_STORY_ITEM_TYPE);
            BELResponse answer = request.Answer();
            if (item == null || item.num < 1 || player.player_save_list.Count >= request.Master.Parameter.MAX_CHARACTER_GROUP_NUM)
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            item.num--;
            PlayerSave save = new PlayerSave();
            save.id = request.State.NewId();
            save.save_index = player.player_save_list.Count + 1;
            player.player_save_list.Add(save);
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player_item_list = player.player_item_list;
            answer.UPDATE_INFO.player_save_list = player.player_save_list;
            return answer;
        }

        /// <summary>
        /// RECOVER with ticket items (kept in the login info): they become tickets for today
        /// </summary>
        public static bool RecoverTickets(Request request, PlayerState player, int num)
        {
            PlayerLoginInfo info = player.player.player_login_info;
            if (Master.Int(request.Master.Row("m_item", request.Int("m_item_id")), "item_type") != TICKET_ITEM_TYPE || num <= 0 || info.ticket_num < num)
            {
                return false;
            }
            info.ticket_num -= num;
            info.free_ticket_num += num;
            return true;
        }

        /// <summary>
        /// the checkpoint as the client shows it (-1: the final one)
        /// </summary>
        public static ScenarioCheckPoint CheckPoint(Master master, int mCheckPointId)
        {
            if (mCheckPointId == 0)
            {
                return null;
            }
            JObject row = master.Row("m_check_point", mCheckPointId);
            ScenarioCheckPoint checkPoint = new ScenarioCheckPoint();
            checkPoint.m_check_point_id = mCheckPointId;
            checkPoint.experience_point = Master.Int(row, "experience_point");
            checkPoint.description = Master.Str(row, "description");
            checkPoint.m_check_point_key_material_list = KeyMaterials(master, mCheckPointId).Select(k => k.ToObject<MCheckPointKeyMaterial>()).ToList();
            return checkPoint;
        }

        private static List<JObject> KeyMaterials(Master master, int mCheckPointId)
        {
            return master.Rows("m_check_point_key_material").Where(k => Master.Int(k, "m_check_point_id") == mCheckPointId).ToList();
        }

        private static List<ScenarioChoice> Choices(Master master, int mScenarioId)
        {
            JObject choice = master.Rows("m_scenario_choice").FirstOrDefault(c => Master.Int(c, "m_scenario_id") == mScenarioId);
            return master.Rows("m_scenario_choice_detail").Where(d => choice != null && Master.Int(d, "m_scenario_choice_id") == Master.Int(choice, "id"))
                .Select(d => { ScenarioChoice c = d.ToObject<ScenarioChoice>(); c.m_scenario_choice_detail_id = Master.Int(d, "id"); return c; }).ToList();
        }

        /// <summary>
        /// the chapter after the one read is the one to read next (a ticket begins it)
        /// </summary>
        private static void NextChapter(Master master, CurrentPlayerCharacterGroupProgress progress)
        {
            JObject read = master.Row("m_chapter", progress.m_chapter_id);
            progress.m_chapter_id = Master.Int(Start.Chapters(master, progress.m_chapter_group_id).FirstOrDefault(c => Master.Int(c, "chapter_index") > Master.Int(read, "chapter_index")), "id");
        }

        private static void AddFavor(Master master, PlayerCharacter character, int point)
        {
            int added = System.Math.Min(point, master.Parameter.MAX_FAVOR_POINT - character.favor_point);
            character.favor_point += added;
            character.got_favor_point += added;
        }

        private static bool Wears(PlayerState player, int mAvatarMaterialId)
        {
            return player.player_avatar_list.Any(a => player.player_item_list.Any(i => i.id == a.player_item_id && i.m_avatar_material_id == mAvatarMaterialId));
        }

        private static List<MCharacterSecretInfo> Secrets(Request request, PlayerState player)
        {
            List<int> characters = player.CurrentGroup().player_character_list.Select(c => c.m_character_id).ToList();
            List<MCharacterSecretInfo> secrets = new List<MCharacterSecretInfo>();
            foreach (JObject row in request.Master.Rows("m_character_secret").Where(s => characters.Contains(Master.Int(s, "m_character_id"))))
            {
                MCharacterSecretInfo secret = row.ToObject<MCharacterSecretInfo>();
                JObject scenario = request.Master.Row("m_scenario", secret.m_scenario_id);
                secret.m_character_secret_id = Master.Int(row, "id");
                secret.has_read = player.read_secret_list.Contains(secret.m_character_secret_id) ? 1 : 0;
                secret.utage_file_path = Master.Str(scenario, "utage_file_path");
                secret.utage_file_name = Master.Str(scenario, "utage_file_name");
                secret.scenario_type = Master.Int(scenario, "scenario_type");
                secrets.Add(secret);
            }
            return secrets;
        }

        private static UpdateInfoData Update(PlayerState player)
        {
            UpdateInfoData info = new UpdateInfoData();
            info.player = player.player;
            info.player_character_group_list = player.player_character_group_list;
            info.player_character_list = player.Characters();
            info.current_player_character_group_progress = player.CurrentProgress();
            return info;
        }
    }
}
