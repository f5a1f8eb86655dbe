/*
 * Defines the data shapes for player, character group, event, album, ranking, shop and master-data
 * payloads, split across two namespaces: the event guest and event ranking records sit in
 * Game.Common.Api.Model, and the rest sit in Game.Api.Model.PlayerSignIn. Almost every type holds
 * only public fields. The few methods either pick one entry out of a field list or resolve an id
 * through the static MasterData lookups. Only PlayerCharacter.MCharacter,
 * PlayerCharacter.GetSkillPoint and CurrentPlayerCharacterGroupProgress.MChapterGroup call
 * MasterData, so their results depend on what MasterData holds when they are read.
 */
using System.Collections.Generic;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.Common.MasterEntities;
using Game.Common.GlobalData;
using Game.Common.Api.Model;

namespace Game.Api.Model.PlayerSignIn
{
#region Model

    /// <summary>
    /// Per-character progress record, used as the element type of
    /// PlayerCharacterGroup.player_character_list and GuestPlayer.player_character_list; it is the
    /// only type here marked [System.Serializable].
    /// </summary>
    [System.Serializable]
    public class PlayerCharacter : PlayerResponse
    {
        /// <summary>
        /// Key that the SelectedPlayerCharacter helpers match against selected_m_character_id, and
        /// the id that the MCharacter property passes to MasterData.GetMcharacter.
        /// </summary>
        public int m_character_id;
        public int experience_point;
        public int favor_point;
        public int get_fan_from_battle;
        public int got_favor_point;
        public int skill_point;
        public int level;
        public int body_m_avatar_material_id;
        public int face_m_avatar_material_id;
        public int making_m_avatar_material_id;

        /// <summary>
        /// Written on every read of MCharacter but never checked before a new lookup, so it only
        /// holds the most recent result.
        /// </summary>
        private MCharacter mCharacter = null;
        public MCharacter MCharacter
        {
            get
            {
                // Each access repeats the lookup with the current m_character_id, so a changed id
                // shows up at once, unlike the cached MChapterGroup further down.
                mCharacter = MasterData.GetMcharacter(m_character_id);
                return mCharacter;
            }
        }

        /// <summary>
        /// Derives the value from level alone through MasterData.GetSkillPoint; the stored
        /// skill_point field is not read, so the two can disagree.
        /// </summary>
        public int GetSkillPoint()
        {
            
            return MasterData.GetSkillPoint(level);
        }
        
    }

    /// <summary>
    /// Adds only player_item_id to whatever PlayerResponse supplies.
    /// </summary>
    public class PlayerAvatar : PlayerResponse
    {
        public int player_item_id;
    }

    /// <summary>
    /// Progress for one character group: battle counts, the group's characters, which character is
    /// selected, an ending status and the background, logo and effect material ids.
    /// </summary>
    public class PlayerCharacterGroup : PlayerResponse
    {
        public int m_character_group_id;
        public int battle_num;
        public int win_battle_num;
        public int selected_m_character_id;
        public bool is_reset;
        /// <summary>
        /// Must be non-null before SelectedPlayerCharacter runs, since a foreach over null throws
        /// NullReferenceException.
        /// </summary>
        public List<PlayerCharacter> player_character_list;
        /// <summary>
        /// Nested record with an ending id and an int updated_at.
        /// </summary>
        public PlayerCharacterGroupProgressEndingStatus player_character_group_progress_ending_status;
        public int background_m_avatar_material_id;
        public int logo_m_avatar_material_id;
        public int effect_m_avatar_material_id;

        /// <summary>
        /// Linear scan that returns the first character whose m_character_id equals
        /// selected_m_character_id, or null when nothing matches, including when the list is empty;
        /// with duplicate ids only the earliest counts, e.g. ids [3, 7, 7] with selection 7 return
        /// the element at index 1.
        /// </summary>
        public PlayerCharacter SelectedPlayerCharacter()
        {
            foreach (var player_character in this.player_character_list)
                if (player_character.m_character_id == this.selected_m_character_id)
                    return player_character;
            return null;
        }
    }

    /// <summary>
    /// Ending reached by a group; updated_at is an int, like the other time-like fields in this
    /// namespace.
    /// </summary>
    public class PlayerCharacterGroupProgressEndingStatus
    {
        public int m_ending_id;
        public int updated_at;
    }

    /// <summary>
    /// One saved look within a group, identified by m_character_group_id plus save_index; its
    /// character_1_* and background, logo and effect fields match the layout of
    /// OneselfVoteRankingInfo and EntryPlayer.
    /// </summary>
    public class PlayerAlbumAvatarSave : PlayerResponse
    {
        public int m_character_group_id;
        public int save_index;
        public int character_1_body_m_avatar_material_id;
        public int character_1_face_m_avatar_material_id;
        public int character_1_making_m_avatar_material_id;
        public int selected_m_character_id;
        public int background_m_avatar_material_id;
        public int logo_m_avatar_material_id;
        public int effect_m_avatar_material_id;
    }

    /// <summary>
    /// Pairs a character id with an album CG id.
    /// </summary>
    public class PlayerAlbumCGInfo : PlayerResponse
    {
        public int m_character_id;
        public int m_cg_id;
    }

    /// <summary>
    /// Player state for one event character; has_finished and is_current are ints, not bools like
    /// the flags on Player or GachaInfo, so callers test them as numbers.
    /// </summary>
    public class EventCharacter : PlayerResponse
    {
        public int m_event_character_id;
        public int battle_num;
        public int win_battle_num;
        public int fever_point_num;
        public int body_m_avatar_material_id;
        public int face_m_avatar_material_id;
        public int making_m_avatar_material_id;
        public int background_m_avatar_material_id;
        public int logo_m_avatar_material_id;
        public int effect_m_avatar_material_id;
        public int fever_end_at;
        public int has_finished;
        public int is_current;
        public int point;
        public int avatar_point;
    }

    public class PlayerAlbumScenarioInfo : PlayerResponse
    {
        public int m_character_id;
        public int m_album_scenario_id;
        public int m_album_scenario_detail_id;
    }

    public class PlayerAlbumVoiceScenarioInfo : PlayerResponse
    {
        public int m_album_voice_scenario_id;
    }

    /// <summary>
    /// Account-level record with name parts, three currency amounts, device and platform data,
    /// fever values and nested login info.
    /// </summary>
    public class Player : PlayerResponse
    {
        public string first_name;
        public string last_name;
        public int free_coin;
        public int coin;
        public int money;
        public int age_range;
        public int platform;
        public int to_next_exp;
        public int current_player_character_group_id;
        public string device_id;
        public int created_at;
        public int fever_end_at;
        public int fever_point_num;
        public int migration_code;
        public bool has_pw;
        public int debug_player;
        public PlayerLoginInfo player_login_info;
        public int timeDifference;

        /// <summary>
        /// Joins first_name and last_name with one space; C# string concatenation turns a null part
        /// into an empty string, so "A" with a null last_name yields "A " with a trailing space.
        /// </summary>
        public string Name()
        {
            return this.first_name + " " + this.last_name;
        }
    }

    /// <summary>
    /// Shop entry id with a purchase count num.
    /// </summary>
    public class PlayerBuyShopItemInfo : PlayerResponse
    {
        public int m_item_shop_id;
        public int num;
    }

#endregion
}

namespace Game.Common.Api.Model
{
    /// <summary>
    /// Lives in Game.Common.Api.Model and does not derive from PlayerResponse; carries an event
    /// character, its avatar material ids and both point and avatar_point.
    /// </summary>
    public class EventGuestPlayer
    {
        public int player_id;
        public string player_name;
        public int m_event_character_id;
        public int body_m_avatar_material_id;
        public int face_m_avatar_material_id;
        public int making_m_avatar_material_id;
        public int background_m_avatar_material_id;
        public int logo_m_avatar_material_id;
        public int effect_m_avatar_material_id;
        public int point;
        public int avatar_point;
    }

    /// <summary>
    /// Ranking row with the same avatar fields as EventGuestPlayer plus rank and total_point, but
    /// without avatar_point.
    /// </summary>
    public class EventRankingInfo
    {
        public int rank;
        public int total_point;
        public int player_id;
        public string player_name;
        public int m_event_character_id;
        public int body_m_avatar_material_id;
        public int face_m_avatar_material_id;
        public int making_m_avatar_material_id;
        public int background_m_avatar_material_id;
        public int logo_m_avatar_material_id;
        public int effect_m_avatar_material_id;
        public int point;
    }
}

namespace Game.Api.Model.PlayerSignIn
{
#region Model

    /// <summary>
    /// Player id and name bundled with that player's character, item, avatar and default-avatar
    /// lists; it does not derive from PlayerResponse.
    /// </summary>
    public class GuestPlayer
    {
        public int player_id;
        public string player_name;
        public int m_character_group_id;
        public int selected_m_character_id;
        public int experience_point;
        public List<PlayerCharacter> player_character_list;
        public List<PlayerItem> player_item_list;
        public List<PlayerAvatar> player_avatar_list;
        public List<PlayerDefaultAvatar> player_default_avatar_list;

        /// <summary>
        /// Same first-match lookup as PlayerCharacterGroup.SelectedPlayerCharacter; it returns null
        /// when nothing matches and needs player_character_list to be non-null.
        /// </summary>
        public PlayerCharacter SelectedPlayerCharacter()
        {
            foreach (var player_character in this.player_character_list)
                if (player_character.m_character_id == this.selected_m_character_id)
                    return player_character;
            return null;
        }
    }

    /// <summary>
    /// Only rank and total_point; EventRankingInfo is the fuller row that adds player and avatar
    /// details.
    /// </summary>
    public class OneselfEventRankingInfo
    {
        public int rank;
        public int total_point;
    }

    /// <summary>
    /// Adds rank and vote_num to the group and avatar layout shared with PlayerAlbumAvatarSave and
    /// EntryPlayer.
    /// </summary>
    public class OneselfVoteRankingInfo
    {
        public int rank;
        public int vote_num;
        public int m_character_group_id;
        public int character_1_body_m_avatar_material_id;
        public int character_1_face_m_avatar_material_id;
        public int character_1_making_m_avatar_material_id;
        public int selected_m_character_id;
        public int background_m_avatar_material_id;
        public int logo_m_avatar_material_id;
        public int effect_m_avatar_material_id;
    }

    /// <summary>
    /// Story position for the current group: chapter, scenario, check point, ending and chapter
    /// group ids, plus an int chapter_status.
    /// </summary>
    public class CurrentPlayerCharacterGroupProgress
    {
        public int m_chapter_id;
        public int m_scenario_id;
        public int chapter_status;
        public int m_check_point_id;
        public int m_ending_id;
        public int m_chapter_group_id;

        /// <summary>
        /// Cache behind MChapterGroup: once filled it is reused even if m_chapter_group_id changes
        /// later, while a null lookup leaves it empty so the next read queries MasterData again.
        /// </summary>
        private MChapterGroup mChapterGroup = null;
        public MChapterGroup MChapterGroup
        {
            get
            {
                if(mChapterGroup == null)
                {
                    mChapterGroup = MasterData.GetMChapterGroupByID(m_chapter_group_id);
                }
                return mChapterGroup;
            }
        }
    }

    /// <summary>
    /// Event-side position record keyed by event character and event chapter, with its status and
    /// ending type kept as ints.
    /// </summary>
    public class CurrentEventCharacterProgress
    {
        public int m_event_character_id;
        public int m_event_chapter_id;
        public int m_event_chapter_index;
        public int m_scenario_id;
        public int m_check_point_id;
        public int event_status;
        public int event_ending_type;
        public int chapter_status;
    }

    /// <summary>
    /// Monthly and overall experience totals, each paired with its own rank.
    /// </summary>
    public class CurrentGroupRankingInfo
    {
        public int month_experience_point;
        public int month_rank;
        public int total_experience_point;
        public int total_rank;
    }

    /// <summary>
    /// Adds player_id and player_name to the shared group and avatar layout.
    /// </summary>
    public class EntryPlayer
    {
        public int player_id;
        public string player_name;
        public int m_character_group_id;
        public int character_1_body_m_avatar_material_id;
        public int character_1_face_m_avatar_material_id;
        public int character_1_making_m_avatar_material_id;
        public int selected_m_character_id;
        public int background_m_avatar_material_id;
        public int logo_m_avatar_material_id;
        public int effect_m_avatar_material_id;
    }

    /// <summary>
    /// One character secret entry with fan and favor values, a material id, an int has_read flag
    /// and the scenario file path and name fields that CurrentScenarioInfo also uses.
    /// </summary>
    public class MCharacterSecretInfo
    {
        public int m_character_id;
        public int m_character_secret_id;
        public int secret_index;
        public int fan_num;
        public int favor_point;
        public int m_avatar_material_id;
        public int m_scenario_id;
        public string image_resource_name;
        public string title;
        public string description;
        public int has_read;
        public string utage_file_path;
        public string utage_file_name;
        public int scenario_type;
    }

    /// <summary>
    /// Reward entry tied to login_num, delivered through APIInfoData.login_bonus.
    /// </summary>
    public class LoginBonus
    {
        public int m_reward_id;
        public string reward_title;
        public int reward_level;
        public int reward_num;
        public int login_num;
        public string name;
        public string description;
        public string image_resource_name;
    }

    /// <summary>
    /// One list per master table, carried in BELResponse.MASTER_DATA; any list the payload leaves
    /// unset stays null, its C# default.
    /// </summary>
    public class MasterDataInfo
    {
        public List<MCharacter> m_character;
        public List<MCharacterGroup> m_character_group;
        public List<MReward> m_reward;
        public List<MRewardDetail> m_reward_detail;
        public List<MErrorMessage> m_error_message;
        public List<MPlayerName> m_player_name;
        public List<MItemShop> m_item_shop;
        public List<MItem> m_item;
        public List<MAvatarMaterialImage> m_avatar_material_image;
        public List<MAvatarMaterialRarity> m_avatar_material_rarity;
        public List<MAvatarMaterial> m_avatar_material;
        public List<MChapterGroup> m_chapter_group;
        public List<MChapter> m_chapter;
        public List<MCheckPointKeyMaterial> m_check_point_key_material;
        public List<MCheckPoint> m_check_point;
        public List<MScenarioChoiceDetail> m_scenario_choice_detail;
        public List<MScenarioChoice> m_scenario_choice;
        public List<MScenario> m_scenario;
        public List<MAlbumCharacter> m_album_character;
        public List<MAlbumScenario> m_album_scenario;
        public List<MAlbumScenarioDetail> m_album_scenario_detail;
        public List<MCG> m_cg;
        public List<MCGDetail> m_cg_detail;
        public List<MEnding> m_ending;
        public List<MLoginBonus> m_login_bonus;
        public List<MLoginBonusDetail> m_login_bonus_detail;
        public List<MProduct> m_product;
        public List<MGachaDeck> m_gacha_deck;
        public List<MNgWordClient> m_ng_word_client;
        public List<MSound> m_sound;
        public List<MEndingCondition> m_ending_condition;
        public List<MLoadingDescription> m_loading_description;
        public List<MBattleResultDescription> m_battle_result_description;

        //Big Event
        public List<MEvents> m_events;
        public List<MEventCheckPoint> m_event_check_point;
        public List<MEventCheckPointMaterial> m_event_check_point_material;
        public List<MEventCharacter> m_event_character;
        public List<MEventCharacterEntry> m_event_character_entry;
        public List<MEventChapter> m_event_chapter;
        public List<MEndingChapter> m_ending_chapter;
        public List<MEventEnding> m_event_ending;
        public List<MAlbumVoiceScenario> m_album_voice_scenario;
        public List<MEndingCompleteSheet> m_ending_complete_sheet;
        public List<MBattleBoss> m_battle_boss;
        public List<MCharacterLevel> m_character_level;
        public List<MItemShopCondition> m_item_shop_condition;
        public List<MItemShopDetail> m_item_shop_detail;
    }

    /// <summary>
    /// Named scalar settings such as limits, default counts, flags and two review URL strings;
    /// nothing in this type enforces the limits it holds.
    /// </summary>
    public class MParameter
    {
        public int INFORMATION_GET_COUNT;
        public int MAX_SP_VALUE;
        public int DEFAULT_TICKET_NUM;
        public int MAX_FAVOR_POINT;
        public int DEFAULT_MATERIAL_LIMIT_NUM;
        public int DEFAULT_AVATAR_SAVE_LIMIT_NUM;
        public int MAX_MATERIAL_LIMIT_NUM;
        public int MAX_AVATAR_SAVE_LIMIT_NUM;
        public int CURRENT_GROUP_ID_FOR_CHARGE;
        public int MAX_CHARACTER_GROUP_NUM;
        public string REVIEW_URL;
        public string REVIEW_URL2;
        public int SHOWCODE;
        public int MAX_LEVEL;
        public int SCENARIO_PREPARING_FLAG;
        public int ARATA_CLOSE_FLAG_TIME_DAY;
    }

    /// <summary>
    /// Notice entry with a start_at/end_at window, an order_no sort key and int-coded link and
    /// popup flags, next to a bool is_review.
    /// </summary>
    public class Information : PlayerResponse
    {
        public string title;
        public string url;
        public int start_at;
        public int end_at;
        public int information_type;
        public string image_resource_name;
        public int relation_data_id;
        public int is_external_links;
        public int is_display_popup;
        public bool is_review;
        public int order_no;
    }

    /// <summary>
    /// Per-player caps on avatar materials and saved avatars.
    /// </summary>
    public class PlayerAvatarLimit
    {
        public int avatar_material_limit_num;
        public int avatar_save_limit_num;
    }

    /// <summary>
    /// Groups a login bonus with a maintenance notice; MaintenanceInfo is also reused as
    /// BELAPIInfo.maintenance_info.
    /// </summary>
    public class APIInfoData
    {
        public LoginBonus login_bonus;
        public MaintenanceInfo maintenance_info;
    }

    public class MaintenanceInfo
    {
        public string title;
        public string description;
        public int start_at;
        public int end_at;
    }

    /// <summary>
    /// One gacha listing: price, start and end times, order, display text and the bool flags
    /// is_first_free, is_money_gacha and is_show_collection_sheet.
    /// </summary>
    public class GachaInfo : PlayerResponse
    {
        public int price;
        public int start_time;
        public int gacha_order;
        public string name;
        public string description;
        public string image_resource_name;
        public int end_time;
        public string url;
        public int gacha_scenario_count;
        public bool is_first_free;
        public bool is_money_gacha;
        public bool is_show_collection_sheet;
    }

    /// <summary>
    /// Carries only the album scenario detail id, unlike PlayerAlbumScenarioInfo, which also names
    /// the character and scenario.
    /// </summary>
    public class PlayerAlbumScenario : PlayerResponse
    {
        public int m_album_scenario_detail_id;
    }
#endregion
}
