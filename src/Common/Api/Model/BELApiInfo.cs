/*
 * Defines BELAPIInfo, a wide result record whose fields cover errors, purchases, battles, level
 * ups, gacha and bonus rewards, scenario flow and event check points, plus the small records it
 * points to. Fields a payload leaves unset keep their C# defaults: false, 0 or null. Scenario data
 * runs through CurrentScenarioInfo, a list of ScenarioChoice entries, and either
 * ScenarioCheckPoint or ScenarioEventsCheckPoint. Their key-material lists use
 * MCheckPointKeyMaterial and MEventsCheckPointKeyMaterial respectively.
 */
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.MasterEntities;

/// <summary>
///   BEL api information.
///   For big event list
/// </summary>
namespace Game.Common.Api.Model
{
    #region BEL data

    public class BELAPIInfo
    {
        // Adding API Info
        public int event_status;
        public bool is_error;
        public bool can_charge;
        public int receipt_status;

        public string device_id;
        public int value;
        public int ok_count, ng_count;

        public LevelUpDetails level_up_details;
        public int drop_m_reward_id;

        public int m_battle_boss_id;

        public bool is_win;

        public int selected_character_add_exp;

        // Gacha & Bonus
        public int m_avatar_material_id; // for gacha x0
        public bool is_new;

        public bool is_scenario_end;

        public string gacha_utage_file_name;
        public string gacha_utage_file_path;
        public int gacha_scenario_type;

        public string bonus_utage_file_name;
        public string bonus_utage_file_path;
        public int bonus_scenario_type;
        /// <summary>
        /// add_money is the only double in this record; every other money and point amount is an
        /// int.
        /// </summary>
        public double add_money;
        public int add_point;

        public bool is_last_chapter;

        public List<Result> result_list; // for money gacha x0

        public CurrentScenarioInfo current_scenario_info;

        public List<ScenarioChoice> scenario_choice_list;

        /// <summary>
        /// Regular and event check points have separate fields and types, although
        /// ScenarioCheckPoint also carries a point and m_event_check_point_id of its own.
        /// </summary>
        public ScenarioCheckPoint scenario_check_point;
        public ScenarioEventsCheckPoint event_scenario_check_point;

        public List<PlayerPurchaseInfo> player_purchase_info;

        public bool is_favor_up;

        public bool is_character_select;

        public int get_money;

        public int reward_times_a_day;

        public bool is_first_fever;

        public int receive_status;

        public int tutorial_status;

        public PopupMessage popup_message;

        public int up_point;

        public MaintenanceInfo maintenance_info;

        public ChapterBonusItem chapter_bonus_item;

        public bool have_bonus_scenario;

        /// <summary>
        /// List form of the event chapter bonuses, beside the single chapter_bonus_item;
        /// have_bonus_scenario exists both on this record and on each EventChapterBonusItem.
        /// </summary>
        public List<EventChapterBonusItem> chapter_bonus_item_list;

        public int favor_up_point;
    }

    #endregion

    /// <summary>
    /// error_code is a string here, not an int.
    /// </summary>
    public class PopupMessage
    {
        public string error_code;
        public string title;
        public string message;
    }


    public class CurrentScenarioInfo
    {
        public int m_scenario_id;
        public int m_chapter_group_id;
        public int m_chapter_id;
        public string utage_file_path;
        public string utage_file_name;
        public int m_scenario_choice_id;

        //mst_character_group_progress用
        public int next_m_scenario_id;

        //ギャラリー鑑賞用
        public int m_cg_id;

        //ギャラリー鑑賞用
        public int scenario_type;

        //online gallery
        public int m_album_scenario_detail_id;
        public int m_ending_complete_sheet_id;

        public bool is_last_scenario;
        public bool has_read;
    }

    public class ScenarioChoice
    {
        public int m_scenario_choice_detail_id;
        public string message;
        public int favor_point;
        public int next_m_scenario_id;
        public int m_character_id_favor_up;
        public bool is_selected;
    }

    public class ScenarioCheckPoint
    {
        public int m_check_point_id;
        public int experience_point;
        public string description;

        public List<MCheckPointKeyMaterial> m_check_point_key_material_list;
        public int point;
        public int m_event_check_point_id;
    }

    public class LevelUpDetails
    {
        public int before_level;
        public int after_level;
    }

    /// <summary>
    /// Declared in Game.Common.Api.Model; is_using is an int flag, and up_favor_point has no
    /// counterpart in MEventsCheckPointKeyMaterial.
    /// </summary>
    public class MCheckPointKeyMaterial
    {
        public int m_check_point_key_material_id;
        public int m_avatar_material_id;
        public int up_favor_point;

        public int is_using;
    }

    public class MEventsCheckPointKeyMaterial
    {
        public int m_event_check_point_material_id;

        public int m_avatar_material_id;

        public int is_using;
    }

    /// <summary>
    /// Entry in result_list with its own is_error, separate from BELAPIInfo.is_error, so each entry
    /// reports its own outcome.
    /// </summary>
    public class Result
    {
        public bool is_error;
        public int m_reward_id;

        public int player_present_box_id;
    }

    public class ScenarioEventsCheckPoint
    {
        public int m_event_check_point_id;
        public int point;
        public string description;
        public List<MEventsCheckPointKeyMaterial> m_check_point_key_material_list;
    }
}
