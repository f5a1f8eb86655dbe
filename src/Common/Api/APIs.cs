/*
 * Collects the relative endpoint paths the client posts to, grouped by feature, as compile-time
 * string constants. Each value is a resource/action pair with no leading slash. The request
 * classes pass one of these paths as the first argument of SendAPIRequest, along with a JSON body;
 * for example BELAddSpaceLogic posts to ITEM_SPACE_ADD and BELAuthLogic posts to PLAYER_AUTH.
 * Because the values are const, they are copied into any assembly that reads them when it
 * compiles, so a changed path needs those callers rebuilt.
 */
namespace Game.Common.Api
{
    /// <summary>
    /// APIのパス（ServiceConfig.BUSINESS_SERVER_STRING に埋め込む）
    /// </summary>
    public class APIs
    {
        // システム・マスタ
        public const string UPDATE_SYSTEM_INFO = "systeminfo/update";
        public const string UPDATE_MASTER_DATA = "master/update";
        public const string UPDATE_TUTORIAL = "tutorial/update";

        // プレイヤー
        public const string PLAYER_AUTH = "player/auth";
        public const string PLAYER_SIGNIN = "player/signin";
        public const string PLAYER_ADD_FAVOR = "player/add_favor";
        /// <summary>
        /// Posted by BELAgeCheckLogic with a single age_range field; its response replaces the
        /// stored player record.
        /// </summary>
        public const string PLAYER_AGE_CHECK = "player/age_check";
        /// <summary>
        /// Grouped under player, but served from the status resource, as is STATUS_GETFANS below.
        /// </summary>
        public const string STATUS_CHANGENAME = "status/changename";
        public const string STATUS_GETFANS = "status/getfans";
        /// <summary>
        /// Device migration and password update share the device resource segment.
        /// </summary>
        public const string DEVICE_MIGRATION = "device/migration";
        public const string DEVICE_PASSWD_UPDATE = "device/passwd_update";
        public const string SERIAL_CODE_RECEIVE = "serial_code/receive";
        public const string NEWS_REVIEW_REWARD = "news/review_reward";

        // キャラクター群
        public const string CHARACTER_GROUP_CREATE = "character_group/create";
        public const string CHARACTER_GROUP_SWITCH = "character_group/switch";
        public const string CHARACTER_GROUP_RESET = "character_group/reset";
        public const string CHARACTER_GROUP_SPACE_ADD = "character_group/space_add";

        // シナリオ
        public const string SCENARIO_CHARACTER_SELECT = "scenario/character_select";
        public const string SCENARIO_START = "scenario/start";
        public const string SCENARIO_END = "scenario/end";
        public const string SCENARIO_CHOICE = "scenario/choice";
        public const string SCENARIO_CHECKPOINT = "scenario/checkpoint";
        public const string SCENARIO_RESET = "scenario/reset";
        public const string SCENARIO_SECRET = "scenario/secret";
        /// <summary>
        /// Endings and events each have their own start and end pair, and events also have a
        /// checkpoint. These are separate from the main scenario start, checkpoint and end paths.
        /// </summary>
        public const string SCENARIO_ENDING_START = "scenario/ending_start";
        public const string SCENARIO_ENDING_END = "scenario/ending_end";
        public const string SCENARIO_EVENTS_START = "scenario/events_start";
        public const string SCENARIO_EVENTS_CHECKPOINT = "scenario/events_checkpoint";
        public const string SCENARIO_EVENTS_END = "scenario/events_end";

        // アバター
        public const string AVATAR_EDIT = "avatar/edit";
        /// <summary>
        /// Posted by BELAvatarMaterialSellLogic with player_item_id and num.
        /// </summary>
        public const string AVATAR_MATERIAL_SELL = "avatar/material_sell";
        /// <summary>
        /// Snapshot add and delete are posted by BELAvatarsnapAddLogic (event id only) and
        /// BELAvatarsnapDelLogic (snapshot id). Both responses replace the saved album avatar list.
        /// </summary>
        public const string AVATARSNAP_ADD = "avatarsnap/add";
        public const string AVATARSNAP_DEL = "avatarsnap/del";

        // バトル
        public const string GUEST_PLAYER_FETCH = "guest_player/fetch";
        /// <summary>
        /// Ordinary battle; event battles post to EVENT_BATTLE_PK and EVENT_BATTLE_GUEST instead.
        /// </summary>
        public const string BATTLE_PK = "battle/pk";

        // ガチャ
        public const string GACHA_LIST_GET = "gacha/list_get";
        public const string GACHA_PAY = "gacha/pay";

        // ショップ・課金・アイテム
        public const string SHOP_BUY_ITEM = "shop/buy_item";
        public const string CHECK_CHARGE_LIMIT = "charge/check_limit";
        public const string CHARGE_VERIFY = "charge/verify";
        public const string PURCHASE_HISTORY_GET = "purchase_history/get";
        public const string RECOVER = "item/recover";
        /// <summary>
        /// Posted by BELAddSpaceLogic with item_type and num.
        /// </summary>
        public const string ITEM_SPACE_ADD = "item/space_add";

        // プレゼントボックス
        public const string PRESENTBOX_RECEIVE = "presentbox/receive";
        public const string PRESENTBOX_DEL = "presentbox/del";

        // ランキング
        public const string RANKING_RANKINGLIST = "ranking/rankinglist";
        public const string RANKING_VOTELIST = "ranking/votelist";
        public const string RANKING_VOTE_ENTRY = "ranking/vote_entry";
        public const string RANKING_DO_VOTE = "ranking/do_vote";

        // イベント
        public const string EVENT_INFO = "event/info";
        public const string EVENT_ENTRY = "event/entry";
        public const string EVENT_AVATAR_EDIT = "event/avatar_edit";
        public const string EVENT_BATTLE_GUEST = "event/battle_guest";
        public const string EVENT_BATTLE_PK = "event/battle_pk";
        public const string EVENT_RANKING = "event/ranking";
    }
}
