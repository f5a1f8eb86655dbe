/*
 * Holds game-wide constants, all compile-time or readonly except isCode210, which is a mutable
 * static flag.
 */
using System.Collections.Generic;

namespace Game.Common.ConstDef
{
    /// <summary>
    /// ゲーム内の定数
    /// </summary>
    public class Constants
    {
        // 端末の種類
        public const string platform = "android";

        // アイテム種別：これより小さいものはアバター素材、大きいものは消費アイテム
        public const int DISPOSABLE_ITEM_TYPE_THRESHOLD_NUM = 100;

        // エールポイントに数えるアバター素材の最大数
        public const int AVATAR_MAX_EQUIPMENT_NUM = 10;

        // 購入できる最小数
        public const int BUYABLE_ITEM_MIN_NUM = 1;

        // アバターショップのサブタブ番号（タブを保たない場合）
        public const int SHOP_ITEM_RESET_NUM_BY_BUY = -2;
        /// <summary>
        /// Differs from -2 so code can tell a reset after buying from a reset after picking a tab.
        /// </summary>
        public const int SHOP_ITEM_RESET_NUM_BY_SELECT_TAB = -3;

        // スクロールで最初に作るアイテム数
        public const int CREATE_DETAULT_ITEM_COUNT = 10;

        // ストーリーを最後まで読んだ状態のエンディングID
        public const int FINISHED_M_ENDING_ID = -1;

        // EDシーンコンプリートシートの章数（共通／個別）
        public const int COMMON_STORY_CHAPTER_MAX_NUM = 9;
        /// <summary>
        /// Personal stories have one more chapter than the common story (10 versus 9).
        /// </summary>
        public const int PERSONAL_STORY_CHAPTER_MAX_NUM = 10;

        // 好感度アップ演出の境目
        public const int FAVOR_POINT_OVER_LARGE_BOUNDARY = 10;
        /// <summary>
        /// With the value above, this marks the edges between small, medium and large favor-gain
        /// effects.
        /// </summary>
        public const int FAVOR_POINT_UNDER_SMALL_BOUNDARY = 3;

        // シナリオ開始ボタンを押せるまでの待ち時間（秒）
        public const float SCENARIO_STARTBTN_WAITTIME = 1.0f;

        // チュートリアルで出すボスのID
        public const int TUTORIAL_BOSS_ID = 1;

        // 音量（スライダーの値）と音量の換算
        public const int DEFAULT_BGM_VOLUME = 50;
        /// <summary>
        /// All three channels default to the same slider value, which is half of BGM_DENOMINATOR.
        /// </summary>
        public const int DEFAULT_SE_VOLUME = 50;
        public const int DEFAULT_VOICE_VOLUME = 50;
        /// <summary>
        /// A float, so converting an int slider value with it keeps the fraction; e.g. 50 gives
        /// 0.5.
        /// </summary>
        public const float BGM_DENOMINATOR = 100f;

        // PlayerPrefsに保存する一覧の区切り文字
        public const char SPLIT_SYM = ',';

        // プロローグのシナリオ
        public const string PROLOGUE_SCENARIO_NAME = "Prologue";
        /// <summary>
        /// static readonly fixes only the field reference; the list contents can still be changed
        /// at run time.
        /// </summary>
        public static readonly List<string> PROLOGUE_SCENARIO_2 = new List<string> { "Prologue2" };
        public static readonly List<string> PROLOGUE_SCENARIO_3 = new List<string> { "Prologue3" };

        // 審査用サーバーに切り替えたか（system_code 210）
        public static bool isCode210 = false;
    }
}
