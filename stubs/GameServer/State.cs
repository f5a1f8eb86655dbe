// Stand-in for the game's server: what it keeps (players by uuid, KPI reports, the resource version, the devices
// migrated away), saved as JSON in its state folder.
// A player is kept in the game's own model classes, the way the answers carry it.
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Api.Model.PlayerSignIn;

namespace GameServer
{
    public class State
    {
        public int last_id;
        public Dictionary<string, PlayerState> players = new Dictionary<string, PlayerState>();
        // KPI report hashes received, by device id
        public Dictionary<string, List<string>> kpi = new Dictionary<string, List<string>>();
        // store receipts already turned into coins
        public List<string> receipts = new List<string>();
        // the serial codes used; the entrants of each vote ranking with their votes
        public List<string> used_serial_codes = new List<string>();
        public Dictionary<int, List<VoteRanking>> vote_entries = new Dictionary<int, List<VoteRanking>>();
        // the resources' version (the asset bundles and the version file change with it, Resources.cs); the device
        // ids whose player has moved to another device (DEVICE_MIGRATION)
        public int resource_version;
        public List<string> migrated_devices = new List<string>();

        public int NewId()
        {
            return ++last_id;
        }

        public PlayerState FindByDevice(string deviceId)
        {
            return players.Values.FirstOrDefault(p => p.player.device_id == deviceId);
        }

        /// <summary>
        /// the player of a uuid; a device that has taken a player over (DEVICE_MIGRATION) comes with its device id
        /// and a new uuid, which the player is kept under from then on
        /// </summary>
        public PlayerState Find(string uuid, string deviceId)
        {
            PlayerState player = uuid == null ? null : players.GetValueOrDefault(uuid) ?? (string.IsNullOrEmpty(deviceId) ? null : FindByDevice(deviceId));
            if (player != null && player.uuid != uuid)
            {
                players.Remove(player.uuid);
                player.uuid = uuid;
                players[uuid] = player;
            }
            return player;
        }
    }

    public class PlayerState
    {
        public string uuid;
        public string access_token;
        public Player player;
        public List<PlayerCharacterGroup> player_character_group_list = new List<PlayerCharacterGroup>();
        // story progress, by player character group id
        public Dictionary<int, CurrentPlayerCharacterGroupProgress> progress = new Dictionary<int, CurrentPlayerCharacterGroupProgress>();
        public List<PlayerSave> player_save_list = new List<PlayerSave>();
        public List<PlayerItem> player_item_list = new List<PlayerItem>();
        public List<PlayerAvatar> player_avatar_list = new List<PlayerAvatar>();
        public List<PlayerDefaultAvatar> player_default_avatar_list = new List<PlayerDefaultAvatar>();
        public List<PresentBox> present_box_list = new List<PresentBox>();
        public List<PlayerAlbumCGInfo> player_album_cg_info_list = new List<PlayerAlbumCGInfo>();
        public List<PlayerAlbumScenarioInfo> player_album_scenario_info_list = new List<PlayerAlbumScenarioInfo>();
        public PlayerAvatarLimit player_avatar_limit;
        // the tutorial value the client last sent (UPDATE_TUTORIAL)
        public int tutorial_status;
        public PlayerLoginBonusInfo player_login_bonus_info = new PlayerLoginBonusInfo();
        // the avatar snapshots, the voice scenarios opened by level and the ending complete sheet entries read
        public List<PlayerAlbumAvatarSave> player_album_avatar_save_list = new List<PlayerAlbumAvatarSave>();
        public List<PlayerAlbumVoiceScenarioInfo> player_album_voice_scenario_info_list = new List<PlayerAlbumVoiceScenarioInfo>();
        public List<PlayerEndingCompleteSheetInfo> player_ending_complete_sheet_info_list = new List<PlayerEndingCompleteSheetInfo>();
        // the endings read, the character groups whose story was read to its end and reset, the secrets opened,
        // the story's scenario files read
        public List<PlayerEnding> player_ending_list = new List<PlayerEnding>();
        public List<int> player_cleared_m_character_group_id_list = new List<int>();
        public List<int> read_secret_list = new List<int>();
        public HashSet<int> read_scenario_list = new HashSet<int>();
        // the news whose review reward the player has received
        public List<int> review_rewarded_list = new List<int>();
        // shop items bought (for the once-only ones) and coin purchases verified
        public List<PlayerBuyShopItemInfo> player_buy_shop_item_info_list = new List<PlayerBuyShopItemInfo>();
        public List<PlayerPurchaseInfo> player_purchase_info = new List<PlayerPurchaseInfo>();
        // the gachas drawn (one row each) and every part drawn
        public List<PlayerGachaInfo> player_gacha_info_list = new List<PlayerGachaInfo>();
        public List<PlayerGachaHistoryInfo> player_gacha_history_list = new List<PlayerGachaHistoryInfo>();
        // the migration password (as the client sends it), the pre-registration reward received, the votes of the
        // day of the last vote; the month of the fan ranking and each story slot's fans when that month's began
        public string password;
        public bool serial_code_received;
        public int last_vote_at;
        public int votes_today;
        public int fan_month;
        public Dictionary<int, int> month_start_fans = new Dictionary<int, int>();
        // the events entered, by m_event_id (Api/Events.cs)
        public Dictionary<int, Api.PlayerEvent> events = new Dictionary<int, Api.PlayerEvent>();

        public PlayerCharacterGroup CurrentGroup()
        {
            return player_character_group_list.FirstOrDefault(g => g.id == player.current_player_character_group_id);
        }

        public CurrentPlayerCharacterGroupProgress CurrentProgress()
        {
            CurrentPlayerCharacterGroupProgress current;
            progress.TryGetValue(player.current_player_character_group_id, out current);
            return current;
        }

        public List<PlayerCharacter> Characters()
        {
            return player_character_group_list.SelectMany(g => g.player_character_list).ToList();
        }

        /// <summary>
        /// SP recovers one a minute up to the maximum; keep the recovered SP and when the next one started
        /// </summary>
        public void UpdateSp(int now, int maxSp)
        {
            PlayerLoginInfo info = player.player_login_info;
            int minutes = Math.Max(0, (now - info.recover_sp_start_at) / 60);
            info.sp = Math.Min(maxSp, info.sp + minutes);
            info.recover_sp_start_at = info.sp >= maxSp ? now : info.recover_sp_start_at + minutes * 60;
            info.to_sp_max_at = info.recover_sp_start_at + (maxSp - info.sp) * 60;
        }

        /// <summary>
        /// the free tickets come back each day
        /// </summary>
        public void UpdateFreeTickets(int now, int defaultTicketNum)
        {
            PlayerLoginInfo info = player.player_login_info;
            if (Clock.IsNewDay(info.last_get_ticket_at, now))
            {
                info.free_ticket_num = defaultTicketNum;
                info.last_get_ticket_at = now;
            }
        }

        /// <summary>
        /// everything the client keeps of the player (the sign-in's UPDATE_INFO)
        /// </summary>
        public UpdateInfoData UpdateInfo()
        {
            UpdateInfoData info = new UpdateInfoData();
            info.player = player;
            info.present_box_list = present_box_list;
            info.present_box_count = present_box_list.Count;
            info.information_list = new List<Information>();
            info.player_item_list = player_item_list;
            info.player_character_group_list = player_character_group_list;
            info.player_character_list = Characters();
            info.player_avatar_list = player_avatar_list;
            info.player_default_avatar_list = player_default_avatar_list;
            info.player_album_cg_info_list = player_album_cg_info_list;
            info.player_album_scenario_info_list = player_album_scenario_info_list;
            info.player_ending_list = player_ending_list;
            info.current_player_character_group_progress = CurrentProgress();
            info.player_save_list = player_save_list;
            info.player_avatar_limit = player_avatar_limit;
            info.player_login_bonus_info = player_login_bonus_info;
            info.player_buy_shop_item_info_list = player_buy_shop_item_info_list;
            info.player_album_avatar_save_list = player_album_avatar_save_list;
            info.player_album_voice_scenario_info_list = player_album_voice_scenario_info_list;
            info.player_ending_complete_sheet_info_list = player_ending_complete_sheet_info_list;
            info.player_cleared_m_character_group_id_list = player_cleared_m_character_group_id_list;
            info.player_gacha_info_list = player_gacha_info_list;
            info.player_gacha_history_list = player_gacha_history_list;
            return info;
        }
    }

    public static class Clock
    {
        public static DateTime Local(int timestamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime;
        }

        public static bool IsNewDay(int last, int now)
        {
            return Local(now).Date > Local(last).Date;
        }
    }
}
