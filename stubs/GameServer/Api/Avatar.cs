// Stand-in for the game's server, dress-up and album: the parts worn (one part per layer), a part sold for money,
// the avatar snapshots of the album, and what the album has opened: the voice scenarios of the levels the
// characters have reached, and the CGs, album scenarios and ending complete sheet entries of the scenarios read
// (the master's m_cg rows link their scenario by m_scenario_id).
using System.Collections.Generic;
using System.Linq;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api;
using Game.Common.Api.Model;
using Newtonsoft.Json.Linq;

namespace GameServer.Api
{
    public static class Avatar
    {
        private const int BODY_ITEM_TYPE = 10;
        private const int FACE_ITEM_TYPE = 11;
        private const int MAKE_ITEM_TYPE = 12;
        private const int EFFECT_ITEM_TYPE = 14;
        private const int LOGO_ITEM_TYPE = 15;
        private const int BACKGROUND_ITEM_TYPE = 16;

        /// <summary>
        /// the parts the player wears from now on (no two on one layer) and the character who wears them: its body,
        /// face and hair are the parts worn of those kinds, else its own
        /// </summary>
        [Api(APIs.AVATAR_EDIT)]
        public static object Edit(Request request)
        {
            PlayerState player = request.NeedPlayer();
            PlayerCharacterGroup group = player.CurrentGroup();
            int mCharacterId = request.Int("m_character_id");
            List<PlayerItem> items = ((JArray)request.Body["player_item_ids"] ?? new JArray())
                .Select(id => player.player_item_list.FirstOrDefault(i => i.id == (int)id && i.m_avatar_material_id != 0 && i.num > 0)).ToList();
            List<int> layers = items.SelectMany(i => i == null ? new List<int>() : Layers(request.Master, i.m_avatar_material_id)).ToList();
            BELResponse answer = request.Answer();
            answer.UPDATE_INFO = Update(player);
            answer.UPDATE_INFO.player_character_group_list = player.player_character_group_list;
            answer.UPDATE_INFO.player_character_list = player.Characters();
            if (group == null || items.Contains(null) || layers.Count != layers.Distinct().Count() || !group.player_character_list.Any(c => c.m_character_id == mCharacterId))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            player.player_avatar_list.Clear();
            player.player_avatar_list.AddRange(items.Select(i => new PlayerAvatar { id = request.State.NewId(), player_item_id = i.id }));
            group.selected_m_character_id = mCharacterId;
            PlayerCharacter character = group.SelectedPlayerCharacter();
            JObject mCharacter = request.Master.Row("m_character", mCharacterId);
            character.body_m_avatar_material_id = Worn(player, BODY_ITEM_TYPE, Master.Int(mCharacter, "body_m_avatar_material_id"));
            character.face_m_avatar_material_id = Worn(player, FACE_ITEM_TYPE, Master.Int(mCharacter, "face_m_avatar_material_id"));
            character.making_m_avatar_material_id = Worn(player, MAKE_ITEM_TYPE, Master.Int(mCharacter, "making_m_avatar_material_id"));
            return answer;
        }

        /// <summary>
        /// parts sold at the master's price; of a part worn one is kept
        /// </summary>
        [Api(APIs.AVATAR_MATERIAL_SELL)]
        public static object MaterialSell(Request request)
        {
            PlayerState player = request.NeedPlayer();
            int num = request.Int("num");
            PlayerItem item = player.player_item_list.FirstOrDefault(i => i.id == request.Int("player_item_id") && i.m_avatar_material_id != 0);
            bool worn = item != null && player.player_avatar_list.Any(a => a.player_item_id == item.id);
            BELResponse answer = request.Answer();
            answer.UPDATE_INFO = Update(player);
            if (item == null || num <= 0 || num > item.num - (worn ? 1 : 0))
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            item.num -= num;
            player.player.money += num * Master.Int(request.Master.Row("m_avatar_material", item.m_avatar_material_id), "sell_price");
            if (item.num == 0)
            {
                player.player_item_list.Remove(item);
            }
            return answer;
        }

        /// <summary>
        /// the avatar as worn now goes to the album while it has room: in an event entered, its character's
        /// (m_character_group_id 0), else the chosen character's of the story slot
        /// </summary>
        [Api(APIs.AVATARSNAP_ADD)]
        public static object SnapAdd(Request request)
        {
            PlayerState player = request.NeedPlayer();
            PlayerCharacterGroup group = player.CurrentGroup();
            PlayerCharacter character = group == null ? null : group.SelectedPlayerCharacter();
            List<PlayerAlbumAvatarSave> saves = player.player_album_avatar_save_list;
            PlayerEvent entered = player.events.GetValueOrDefault(request.Int("m_event_id"));
            EventCharacter eventCharacter = entered == null ? null : entered.event_character_list.OrderByDescending(c => c.is_current).FirstOrDefault();
            BELResponse answer = request.Answer();
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player_album_avatar_save_list = saves;
            if ((character == null && eventCharacter == null) || saves.Count >= player.player_avatar_limit.avatar_save_limit_num)
            {
                answer.API_INFO.is_error = true;
                return answer;
            }
            PlayerAlbumAvatarSave save = new PlayerAlbumAvatarSave();
            save.id = request.State.NewId();
            save.save_index = saves.Count == 0 ? 1 : saves.Max(s => s.save_index) + 1;
            saves.Add(save);
            if (eventCharacter != null)
            {
                save.selected_m_character_id = eventCharacter.m_event_character_id;
                save.character_1_body_m_avatar_material_id = eventCharacter.body_m_avatar_material_id;
                save.character_1_face_m_avatar_material_id = eventCharacter.face_m_avatar_material_id;
                save.character_1_making_m_avatar_material_id = eventCharacter.making_m_avatar_material_id;
                save.background_m_avatar_material_id = eventCharacter.background_m_avatar_material_id;
                save.logo_m_avatar_material_id = eventCharacter.logo_m_avatar_material_id;
                save.effect_m_avatar_material_id = eventCharacter.effect_m_avatar_material_id;
                return answer;
            }
            save.m_character_group_id = group.m_character_group_id;
            save.selected_m_character_id = character.m_character_id;
            save.character_1_body_m_avatar_material_id = Worn(player, BODY_ITEM_TYPE, character.body_m_avatar_material_id);
            save.character_1_face_m_avatar_material_id = Worn(player, FACE_ITEM_TYPE, character.face_m_avatar_material_id);
            save.character_1_making_m_avatar_material_id = Worn(player, MAKE_ITEM_TYPE, character.making_m_avatar_material_id);
            save.background_m_avatar_material_id = Worn(player, BACKGROUND_ITEM_TYPE, group.background_m_avatar_material_id);
            save.logo_m_avatar_material_id = Worn(player, LOGO_ITEM_TYPE, group.logo_m_avatar_material_id);
            save.effect_m_avatar_material_id = Worn(player, EFFECT_ITEM_TYPE, group.effect_m_avatar_material_id);
            return answer;
        }

        [Api(APIs.AVATARSNAP_DEL)]
        public static object SnapDel(Request request)
        {
            PlayerState player = request.NeedPlayer();
            BELResponse answer = request.Answer();
            answer.API_INFO.is_error = player.player_album_avatar_save_list.RemoveAll(s => s.id == request.Int("id")) == 0;
            answer.UPDATE_INFO = new UpdateInfoData();
            answer.UPDATE_INFO.player_album_avatar_save_list = player.player_album_avatar_save_list;
            return answer;
        }

        /// <summary>
        /// at sign-in and as the story and levels go on: the voice scenarios whose level a character has reached,
        /// and the CGs, album scenarios and ending complete sheet entries of the scenarios read
        /// </summary>
        public static void OpenAlbum(Request request, PlayerState player)
        {
            Master master = request.Master;
            foreach (JObject voice in master.Rows("m_album_voice_scenario").Where(v => player.Characters().Any(c => c.m_character_id == Master.Int(v, "m_character_id") && c.level >= Master.Int(v, "level"))))
            {
                if (!player.player_album_voice_scenario_info_list.Any(v => v.m_album_voice_scenario_id == Master.Int(voice, "id")))
                {
                    player.player_album_voice_scenario_info_list.Add(new PlayerAlbumVoiceScenarioInfo { id = request.State.NewId(), m_album_voice_scenario_id = Master.Int(voice, "id") });
                }
            }
            HashSet<int> read = player.read_scenario_list;
            foreach (JObject cg in master.Rows("m_cg").Where(c => read.Contains(Master.Int(c, "m_scenario_id")) && !player.player_album_cg_info_list.Any(i => i.m_cg_id == Master.Int(c, "id"))))
            {
                player.player_album_cg_info_list.Add(new PlayerAlbumCGInfo { id = request.State.NewId(), m_cg_id = Master.Int(cg, "id"), m_character_id = Master.Int(cg, "m_character_id") });
            }
            foreach (JObject detail in master.Rows("m_album_scenario_detail").Where(d => read.Contains(Master.Int(d, "m_scenario_id")) && !player.player_album_scenario_info_list.Any(i => i.m_album_scenario_detail_id == Master.Int(d, "id"))))
            {
                PlayerAlbumScenarioInfo info = new PlayerAlbumScenarioInfo();
                info.id = request.State.NewId();
                info.m_album_scenario_id = Master.Int(detail, "m_album_scenario_id");
                info.m_album_scenario_detail_id = Master.Int(detail, "id");
                info.m_character_id = Master.Int(master.Rows("m_album_character").FirstOrDefault(c => Master.Int(c, "m_album_scenario_id") == info.m_album_scenario_id), "m_character_id");
                player.player_album_scenario_info_list.Add(info);
            }
            foreach (JObject sheet in master.Rows("m_ending_complete_sheet").Where(s => read.Contains(Master.Int(s, "m_scenario_id")) && !player.player_ending_complete_sheet_info_list.Any(i => i.m_ending_complete_sheet_id == Master.Int(s, "id"))))
            {
                player.player_ending_complete_sheet_info_list.Add(new PlayerEndingCompleteSheetInfo { id = request.State.NewId(), m_ending_complete_sheet_id = Master.Int(sheet, "id") });
            }
        }

        private static List<int> Layers(Master master, int mAvatarMaterialId)
        {
            string layers = Master.Str(master.Row("m_avatar_material", mAvatarMaterialId), "layer_index");
            return string.IsNullOrEmpty(layers) ? new List<int>() : layers.Split(',').Select(int.Parse).ToList();
        }

        // the part of this type worn, else the character's or the slot's own
        private static int Worn(PlayerState player, int itemType, int own)
        {
            PlayerItem item = player.player_item_list.FirstOrDefault(i => i.item_type == itemType && player.player_avatar_list.Any(a => a.player_item_id == i.id));
            return item == null ? own : item.m_avatar_material_id;
        }

        private static UpdateInfoData Update(PlayerState player)
        {
            UpdateInfoData info = new UpdateInfoData();
            info.player = player.player;
            info.player_item_list = player.player_item_list;
            info.player_avatar_list = player.player_avatar_list;
            return info;
        }
    }
}
