/*
 * Holds the Japanese text for buttons, dialogs and labels as compile-time constants grouped by
 * screen. Strings with {0}, {1} or {2} are string.Format patterns, so the argument order at each
 * call decides what fills them; \n breaks lines, and <color> tags colour text only where the UI
 * Text has rich text on. Being const, the values are baked into each referencing assembly when it
 * compiles.
 */
namespace Game.Common.Language
{
    public static class LanguageJP
    {
        // 共通ボタン・見出し
        public const string OK_BTN = "OK";
        public const string YES_BTN = "はい";
        /// <summary>
        /// Despite the name, the label reads キャンセル (cancel), not いいえ.
        /// </summary>
        public const string NO_BTN = "キャンセル";
        public const string CLOSE_BTN = "閉じる";
        public const string CONFIRM = "確認";
        public const string PROFILE = "プロフィール";
        public const string SAVE = "保存する";
        public const string VIEW = "見る";
        public const string NEXT = "次へ";
        /// <summary>
        /// SHOP and GOTOSHOP hold the same text; changing one does not change the other.
        /// </summary>
        public const string SHOP = "ショップへ";
        public const string GOTOSHOP = "ショップへ";
        public const string OPTION = "オプション";
        public const string HISTORY = "履歴";
        public const string MY_PAGE = "マイページへ";
        public const string EVENT_MY_PAGE = "イベントTOPへ";
        /// <summary>
        /// {0} takes the version string, e.g. "1.2.0" gives "Ver.1.2.0".
        /// </summary>
        public const string VERSION_TEXT = "Ver.{0}";

        // 通貨
        public const string SHOP_MONEY_COIN = "コイン";
        public const string SHOP_MONEY_MONEY = "エル";
        public const string FREE_COIN_UNIT = "無料通貨";
        /// <summary>
        /// Two arguments are written back to back with no separator before を消費して, so any unit or
        /// spacing must come from the arguments.
        /// </summary>
        public const string CONFIRM_PAY_TYPE = "{0}{1}を消費して購入しますか？";

        // 通信・システム
        public const string NETWORK_ERROR_DLG_TITLE = "通信エラー";
        public const string NETWORK_ERROR_DLG_CONTENT = "通信に失敗しました。\n電波の良い場所で再度お試しください。";
        public const string COMMON_ERROR_TITLE = "エラー";
        /// <summary>
        /// {0} is wrapped in parentheses on the second line, so pass the detail without brackets.
        /// </summary>
        public const string COMMON_ERROR_CONTENT = "エラーが発生しました。\n({0})";
        public const string APP_UPDATE_TITLE = "アップデートのお知らせ";
        public const string APP_UPDATE_CONTENT = "新しいバージョンが公開されています。\nストアから最新版にアップデートしてください。";
        public const string SYNCHRONIZE_TITLE = "データ同期";
        public const string SYNCHRONIZE_CONTENT = "データの同期が必要です。\nタイトル画面に戻ります。";
        public const string RESOURCE_UPDATE_TITLE = "データ更新";
        public const string RESOURCE_UPDATE_CONTENT = "新しいデータがあります。\nタイトル画面に戻ってデータを更新します。";
        public const string MIGRATION_TITLE = "データ引き継ぎ";
        public const string MIGRATION_CONTENT = "このデータは別の端末に引き継がれました。\nタイトル画面に戻ります。";
        /// <summary>
        /// The constant name is spelled TITILE; references must use that spelling.
        /// </summary>
        public const string LOGIN_TIMEOUT_TITILE = "接続切れ";
        public const string LOGIN_TIMEOUT_CONTENT = "一定時間操作がなかったため、\nタイトル画面に戻ります。";

        // 名前入力
        public const string NAMEENTRY_NAME_OVERLENGTH_TITLE = "入力エラー";
        /// <summary>
        /// The limit of 5 characters is part of the text, so it must be edited by hand if the input
        /// limit changes.
        /// </summary>
        public const string NAMEENTRY_NAME_OVERLENGTH_CONTENT = "姓・名はそれぞれ5文字以内で入力してください。";
        public const string NG_WORD_ERROR_TITLE = "入力エラー";
        public const string NG_WORD_ERROR_CONTENT = "使用できない文字が含まれています。";

        // キャラクター選択
        public const string CHARACTER_SELECTED_DESC = "「{0}」のストーリーを始めますか？";
        /// <summary>
        /// {0} names what is collected, placed before を集めよう！.
        /// </summary>
        public const string EVENT_CHARACTER_SELECTE_NOTICE = "キャラクターを選んで{0}を集めよう！";
        /// <summary>
        /// Takes three arguments: {0} before のストーリー, {1} for what restarts from 0 and {2} for what
        /// is kept; all three must be supplied or string.Format throws a FormatException.
        /// </summary>
        public const string EVENT_CLEANED_SELECTED_CONTENT = "{0}のストーリーはクリア済みです。\nもう一度読みますか？\n※{1}は0からのスタートになります。\n（獲得済みの{2}はそのままです）";

        // アバター
        public const string AVATAR_BUY = "購入する";
        public const string AVATAR_CONFIRM_DLG_TITLE = "アバター保存";
        public const string AVATAR_SAVE_COMPLETE_TITLE = "保存完了";
        /// <summary>
        /// {0}/{1} follows 所持枠, e.g. 12 and 50 give 所持枠 12/50.
        /// </summary>
        public const string AVATAR_PACKAGE_SPACE = "所持枠 {0}/{1}";
        public const string AVATAR_SELL_TITLE = "アバター売却";
        /// <summary>
        /// {0} is the amount, followed by エル with no space.
        /// </summary>
        public const string AVATAR_SELL_CONFIRM = "売却額：{0}エル";
        public const string AVATAR_SELL_COMPLETE_TITLE = "売却完了";
        /// <summary>
        /// {0} is the balance before selling and {1} the balance after, joined by ⇒ on the second
        /// line.
        /// </summary>
        public const string AVATAR_SELL_COMPLETE = "売却しました。\n所持エル：{0} ⇒ {1}";
        public const string CHARACTER_SAVE_TITLE = "着替えの保存";
        public const string SAVE_COMPLETE = "保存しました。";
        public const string SAVE_FAILURE = "保存に失敗しました。";

        // 購入
        public const string BUY_DLG_TITLE = "購入確認";
        public const string BUY_COMPLETE_TITLE = "購入完了";
        public const string BUY_COMPLETE_DLG_DESC = "アバターを購入しました。\n着替え画面で着用できます。";
        public const string EVENT_BUY_COMPLETE_DLG_DESC = "アバターを購入しました。\n着用してエンディングを見よう！";
        public const string EVENT_BUY_AVATAR_CHECKPOINT = "アバターを購入しました。\nシークレットが解放されました。";
        public const string BUY_SCENARIO_DLG = "購入したシナリオはアルバムで読めます。";
        public const string BUY_SETITEM_DLG = "購入したセットはプレゼントBOXに届きました。";
        public const string PURCHASE_CONFIRM_DLG_TITLE = "購入確認";
        /// <summary>
        /// Offers the shop when items run short; the gacha has its own wording in
        /// GACHA_GACHACONFIRM_TICKETLACK_MAINTEXT.
        /// </summary>
        public const string PURCHASE_CONFIRM_DLG = "アイテムが不足しています。\nショップで購入しますか？";

        // アルバム
        public const string ALBUM_DLG_CONTENT = "（イメージはありません）";
        public const string ALBUM_DETAIL_AVATAR_PAGE_SPANNUM_LIMIT = "{0}/{1}";
        /// <summary>
        /// Red variant of the line above; PRESENT_PACKAGEFULL_FULL_VALUE holds the identical
        /// pattern.
        /// </summary>
        public const string ALBUM_DETAIL_AVATAR_PAGE_SPANNUM_MAX = "<color=#ff0000>{0}</color>/{1}";
        public const string DELETE_CONFIRM_DLG_TITLE = "削除確認";
        public const string DELETE_CONFIRM_DLG = "このアバターを削除しますか？";
        public const string DELETE_CONFIRM_COMPLETE_DLG = "削除しました。";

        // イベント
        public const string EVENT_BATTLE_RESULT_FEVER_TIME = "フィーバータイム中！\n獲得{0}がアップ！";
        /// <summary>
        /// e.g. 150 gives +150UP!, with no space before UP.
        /// </summary>
        public const string EVENT_BATTLE_RESULT_UP_POINT_TEXT = "+{0}UP!";
        public const string EVENT_CHAPTERBONUS_ITEM_TITLE = "チャプターボーナス獲得";
        public const string EVENT_CHAPTERBONUS_ITEM_BOTTOMTEXT = "ボーナスシナリオが解放されました！";
        /// <summary>
        /// {0} appears twice, and both are filled from the same first argument.
        /// </summary>
        public const string EVENT_CHECK_POINT_WARNING = "{0}が足りません。\nバトルで{0}を集めよう！";
        public const string EVENT_END_CONFIRM_DLG = "イベントのエンディングを見ますか？";
        public const string END_CONFIRM_DLG = "エンディングを見ますか？";
        /// <summary>
        /// WAER and TITILE are spelled this way in the names; use them as written.
        /// </summary>
        public const string EVENT_FINAL_WAER_TITILE = "アバター未着用";
        public const string EVENT_FINAL_WAER_CONTENT = "エンディングを見るには、\n指定のアバターを着用してください。";
        public const string EVENT_FINAL_WAER_YES_BTN = "着替える";
        /// <summary>
        /// {0} comes before a space and ランキング.
        /// </summary>
        public const string EVENT_RANKING_TITLE = "{0} ランキング";
        public const string EVENT_VS_POINT_TEXT = "所持{0}";

        // ガチャ
        public const string GACHA_GACHABUTTON_TIPS = "×{0}";
        /// <summary>
        /// {0} is the episode count inside the sentence.
        /// </summary>
        public const string GACHA_GACHATEXT_TIPS = "シナリオ{0}話収録";
        /// <summary>
        /// {0} names what is spent, followed by a line break; the shortage message below hard-codes
        /// ガチャメダル instead of taking an argument.
        /// </summary>
        public const string GACHA_GACHACONFIRM_TICKETFULL_MAINTEXT = "{0}を消費して\nガチャをまわしますか？";
        public const string GACHA_GACHACONFIRM_TICKETLACK_MAINTEXT = "ガチャメダルが不足しています。\nショップで購入しますか？";
        public const string GACHA_GACHAGET_BONUS_TITLE = "コンプリートボーナス獲得！";

        // アイテム
        public const string ITEM_BTN = "使う";
        public const string ITEM_OWNTEXT = "所持数";
        public const string ITEM_OWNITEM_NOITEM = "所持しているアイテムはありません";
        public const string ITEM_USE_CONFIRMTEXT = "アイテムを使用しますか？";
        public const string ITEM_USE_USERSUCCEED_COMMON_TITLE = "使用完了";
        public const string ITEM_USE_USERSUCCEED_COMMON_MAINTEXT = "{0}を使用しました。";
        /// <summary>
        /// This and the next constant differ only in colour, #ffffff versus #ff0000.
        /// </summary>
        public const string ITEM_USE_APRECOVERY_CHOICENUM_WHITE = "<color=#ffffff>{0}</color>";
        public const string ITEM_USE_APRECOVERY_CHOICENUM_RED = "<color=#ff0000>{0}</color>";
        /// <summary>
        /// These value-change lines all show {0} as the old value and {1} as the new one around ⇒,
        /// e.g. SP 10 ⇒ 20.
        /// </summary>
        public const string ITEM_USE_VALUECHANGETEXT_SPRECOVERY = "SP {0} ⇒ {1}";
        public const string ITEM_USE_VALUECHANGETEXT_FAVORPOINTUP = "親密度 {0} ⇒ {1}";
        public const string ITEM_USE_VALUECHANGETEXT_EXPERIENCEUP = "ファン数 {0} ⇒ {1}";
        public const string ITEM_USE_VALUECHANGETEXT_AVATARMATERIAL = "所持枠 {0} ⇒ {1}";
        public const string ITEM_USE_VALUECHANGETEXT_AVATARSNAP = "保存枠 {0} ⇒ {1}";
        /// <summary>
        /// {0} is the count shown after 所持数 in parentheses.
        /// </summary>
        public const string ITEM_USE_VALUECHANGETEXT_CHARACTERGROUPADD = "シナリオ枠を追加します（所持数：{0}）";

        // メニュー
        public const string MENU_BUTTONTEXT_OPTION = "オプション";
        public const string MENU_BUTTONTEXT_INFORM = "お知らせ";
        public const string MENU_BUTTONTEXT_INPUTDATA = "データ引き継ぎ";
        public const string MENU_BUTTONTEXT_FAQ = "よくある質問";
        public const string MENU_BUTTONTEXT_FEEDBACK = "お問い合わせ";
        public const string MENU_BUTTONTEXT_PURCHASEHISTORY = "購入履歴";
        public const string MENU_BUTTONTEXT_AGECONFIRM = "年齢確認";
        public const string MENU_BUTTONTEXT_TERMSOFUSE = "規約";
        public const string MENU_BUTTONTEXT_CREDITS = "クレジット";
        public const string MENU_BUTTONTEXT_BEFORELOGIN = "事前登録特典";
        public const string MENU_OPTION_VOICE_TEXT = "ボイス";
        /// <summary>
        /// {0} is the coin count after ×, and the next line puts ¥ before {0}, so pass the number
        /// without a currency sign.
        /// </summary>
        public const string MENU_PURCHASEHISTORY_ITEMCOIN = "コイン×{0}";
        public const string MENU_PURCHASEHISTORY_ITEMPAYMONEY = "¥{0}";
        public const string MENU_PURCHASEHITEM_ITEMBUYTIMETEXT = "購入日時";
        public const string MENU_PURCHASEHITEM_NULLTEXT = "購入履歴はありません";
        public const string MENU_TERMOFSERVICE_USERULEBTN_TEXT = "利用規約";
        public const string MENU_TERMOFSERVICE_SPECIALBUSINESSBTN_TEXT = "特定商取引法に基づく表記";
        public const string MENU_TERMOFSERVICE_ECONOMICLAWBTN_TEXT = "資金決済法に基づく表示";
        public const string MENU_TERMOFSERVICE_PRIVACY_TEXT = "プライバシーポリシー";

        // 事前登録特典
        public const string MENU_BEFORELOGIN_CHECKNUM_SUCCESS_TITLE = "受け取り完了";
        public const string MENU_BEFORELOGIN_CHECKNUM_SUCCESS_MAINTEXT = "事前登録特典をプレゼントBOXに送りました。";
        public const string MENU_BEFORELOGIN_CHECKNUM_FAIL_TITLE = "受け取り失敗";
        /// <summary>
        /// The following four texts cover separate failure outcomes: wrong code, expired code, code
        /// already used, and reward already received.
        /// </summary>
        public const string MENU_BEFORELOGIN_CHECKNUM_FAIL_MAINTEXT_FAIL = "シリアルコードが正しくありません。";
        public const string MENU_BEFORELOGIN_CHECKNUM_FAIL_MAINTEXT_TIMEOUT = "このシリアルコードは有効期限が切れています。";
        public const string MENU_BEFORELOGIN_CHECKNUM_FAIL_MAINTEXT_RECEIVED = "このシリアルコードはすでに使用されています。";
        public const string MENU_BEFORELOGIN_CHECKNUM_FAIL_REPEAT_RECEIVED = "事前登録特典はすでに受け取り済みです。";

        // データ引き継ぎ
        public const string MENU_CHANGE_DEVICE_OLD_BTN = "データを引き継ぐ";
        public const string MENU_CHANGE_DEVICE_CONFIRM_BTN = "引き継ぎ設定";
        public const string MENU_CHANGE_DEVICE_CONFIRM_TITLE = "データ引き継ぎ";
        /// <summary>
        /// The BTN and CONTENT numbers are labels only; they are not contiguous.
        /// </summary>
        public const string MENU_CHANGE_DEVICE_POP_BTN11 = "再設定する";
        public const string MENU_CHANGE_DEVICE_POP_BTN21 = "引き継ぐ";
        public const string MENU_CHANGE_DEVICE_POP_BTN31 = "設定する";
        public const string MENU_CHANGE_DEVICE_OLD_POP_ACCOUNT = "あなたのID";
        public const string MENU_CHANGE_DEVICE_POP_ACCOUNT = "ID";
        public const string MENU_CHANGE_DEVICE_POP_CONTENT1 = "機種変更の際は、IDとパスワードでデータを引き継げます。";
        public const string MENU_CHANGE_DEVICE_POP_CONTENT2 = "※IDとパスワードは必ず控えておいてください。";
        public const string MENU_CHANGE_DEVICE_POP_CONTENT3 = "IDとパスワードは他の人に教えないでください。";
        public const string MENU_CHANGE_DEVICE_POP_CONTENT4 = "パスワード";
        public const string MENU_CHANGE_DEVICE_POP_CONTENT5 = "引き継ぎ元のIDとパスワードを入力してください。";
        public const string MENU_CHANGE_DEVICE_POP_CONTENT11 = "パスワードは設定済みです。\n再設定しますか？";
        public const string MENU_CHANGE_DEVICE_POP_CONTENT22 = "引き継ぐと、この端末のデータは上書きされます。";
        /// <summary>
        /// States an ID of 9 digits and a password of 6 to 12 characters; the 6–12 range is
        /// repeated in CONTENT32 and PASSWORD_COUNTUSE_MAINTEXT, so all three must change together.
        /// </summary>
        public const string MENU_CHANGE_DEVICE_POP_CONTENT25 = "※IDは9桁、パスワードは6～12文字です。";
        public const string MENU_CHANGE_DEVICE_POP_CONTENT32 = "（6～12文字）";
        public const string MENU_CHANGE_DEVICE_MIGRATE_SUCCESS_TITLE = "引き継ぎ完了";
        public const string MENU_CHANGE_DEVICE_MIGRATE_SUCCESS_CONTENT = "データの引き継ぎが完了しました。\nタイトル画面に戻ります。";
        public const string MENU_CHANGE_DEVICE_MIGRATE_FAILURE_TITLE = "引き継ぎ失敗";
        public const string MENU_CHANGE_DEVICE_MIGRATE_FAILURE_CONTENT = "IDまたはパスワードが正しくありません。";
        public const string MENU_CHANGE_DEVICE_FIRSTLOGIN_TITLE = "設定完了";
        public const string MENU_CHANGE_DEVICE_FIRSTLOGIN_MAINTEXT = "引き継ぎパスワードを設定しました。\nIDとパスワードは忘れないよう控えてください。";
        public const string MENU_CHANGE_DEVICE_NOTFIRSTLOGIN_TITLE = "再設定完了";
        public const string MENU_CHANGE_DEVICE_NOTFIRSTLOGIN_MAINTEXT = "引き継ぎパスワードを再設定しました。";
        public const string PASSWORD_COUNTUSE_TITLE = "入力エラー";
        public const string PASSWORD_COUNTUSE_MAINTEXT = "パスワードは6～12文字で入力してください。";

        // シナリオ切り替え・追加
        public const string MENU_SCENARIOSWITHC_CURRENTSCENARIOTEXT = "{0}編 第{1}章";
        public const string MENU_SCENARIOSWITHC_CURRENTSCENARIOTEXT_ENDING = "{0}編 {1}";
        public const string MENU_SCENARIOSWITCH_ITEM_FEELVALUETEXT = "親密度";
        public const string MENU_SCENARIOSWITCH_ITEM_FANVALUETEXT = "ファン数";
        public const string MENU_SCENARIOSWITCH_ITEM_RESETBTNTEXT = "最初から読む";
        public const string MENU_SCENARIOSWITCH_ITEM_CHANGEBTNTEXT = "切り替える";
        public const string MENU_SCENARIOSWITCH_ADDSCENARIO_ADDBUTTONTEXT = "シナリオ枠を追加";
        public const string MENU_SCENARIOSWITCH_ADDSCENARIO_CHOOSECHARATEXT = "キャラクターを選ぶ";
        public const string MENU_SCENARIOSWITCH_ADDSCENARIO_TIPMESSAGE = "シナリオを追加するには、アイテム「魔法のしおり」が必要です";
        public const string MENU_SCENARIOSWITCH_ADDSCENARIO_ITEMLACKTEXT = "アイテム「魔法のしおり」が不足しています。";
        public const string MENU_SCENARIOSWITCH_ADDSCENARIO_USEITEMVALUETEXT = "シナリオ枠";
        public const string MENU_SCENARIOSWITCH_ADDSCENARIO_USEITEMCONFIRMTEXT = "「魔法のしおり」を使用しますか？";
        /// <summary>
        /// Same text as MENU_SCENARIOSWITCH_ITEM_RESETBTNTEXT and the reset-confirm title and
        /// button.
        /// </summary>
        public const string MENU_SCENARIOSWITCH_MYPAGE_RESTART = "最初から読む";
        public const string MENU_SCENARIOSWITCH_MYPAGE_RESTART_CANCEL = "やめる";
        public const string MENU_SCENARIOSWITCH_RESETSCENARIOCONFIRM_TITLE = "最初から読む";
        public const string MENU_SCENARIOSWITCH_RESETSCENARIOCONFIRM_MAINTEXT = "現在のシナリオの進行状況はリセットされます。\n本当に最初から読みますか？";
        public const string MENU_SCENARIOSWITCH_RESETSCENARIOCONFIRM_CONFIRMBTNTEXT = "最初から読む";
        public const string MENU_SCENARIOSWITCH_RESET_REWARD_ITEM_TITLE = "プレゼント獲得";
        /// <summary>
        /// The ticket count 5 is fixed inside the text rather than passed in.
        /// </summary>
        public const string MENU_SCENARIOSWITCH_RESET_REWARD_ITEM_NAME = "シナリオチケット×5";
        public const string MENU_SCENARIOSWITCH_RESET_REWARD_ITEM_DESCRIPT = "新しいシナリオのスタート記念に\nシナリオチケットをプレゼント！";

        // プレゼント
        public const string PRESENT_MAIN_GETALLPRESENTBTNTEXT = "一括受け取り";
        public const string PRESENT_MAIN_NOTRECEIVETEXT = "受け取れるプレゼントはありません";
        public const string PRESENT_ITEM_GETONEPRESENTBTNTEXT = "受け取る";
        public const string PRESENT_ITEM_GETPRESENTTIMETEXT = "受信日時";
        public const string PRESENT_ITEM_PRESENTLIMITTIMETEXT = "受取期限";
        public const string PRESENT_ITEM_NOTENDTIME = "無期限";
        public const string PRESENT_DELPRESENTCONFIRM_TITLETEXT = "プレゼント削除";
        public const string PRESENT_DELPRESENTCONFIRM_DESCRIPTION = "このプレゼントを削除しますか？\n削除したプレゼントは元に戻せません。";
        public const string PRESENT_DELPRESENTCONFIRM_CONFIRMDELBTNTEXT = "削除する";
        public const string PRESENT_GETSUCCESSDLG_TITLETEXT = "受け取り完了";
        public const string PRESENT_GETSUCCESSDLG_MAINTEXT = "プレゼントを受け取りました。";
        public const string PRESENT_GETSUCCESSDLG_DESCRIPTION = "受け取ったアバターは着替え画面で着用できます。";
        public const string PRESENT_GETSUCCESSDLG_AVATARMAKINGBTNTEXT = "着替える";
        public const string PRESENT_GETPARTPRESENT_TITLETEXT = "一部受け取り";
        public const string PRESENT_GETPARTPRESENT_MAINTEXT = "所持枠がいっぱいのため、\n一部のプレゼントを受け取れませんでした。";
        public const string PRESENT_GETPARTPRESENT_DESCRIPTIONTEXT = "所持枠を拡張するか、アバターを整理してください。";
        /// <summary>
        /// {0} is the day number, e.g. 3 gives ログインボーナス 3日目.
        /// </summary>
        public const string PRESENT_LOGINBONUS_ITEMDETAIL_TITLE = "ログインボーナス {0}日目";
        public const string PRESENT_PACKAGEFULL_LOGINBONUSDLG_BOTTOMTEXT = "ログインボーナスはプレゼントBOXに届きます。";
        public const string PRESENT_PACKAGEFULL_TITLETEXT = "所持枠オーバー";
        public const string PRESENT_PACKAGEFULL_MAINTEXT = "アバターの所持枠がいっぱいです。";
        public const string PRESENT_PACKAGEFULL_MAINTEXT_AVATARBUY = "所持枠がいっぱいのため購入できません。";
        public const string PRESENT_PACKAGEFULL_DESCRIPTIONTEXT = "アイテムを使うと所持枠を拡張できます。";
        public const string PRESENT_PACKAGEFULL_DESCRIPTIONTEXT_AVATARBUY = "所持枠を空けてから購入してください。";
        public const string PRESENT_PACKAGEFULL_DESTEXT = "所持枠";
        /// <summary>
        /// Identical pattern to ALBUM_DETAIL_AVATAR_PAGE_SPANNUM_MAX: {0} in red, then /{1}.
        /// </summary>
        public const string PRESENT_PACKAGEFULL_FULL_VALUE = "<color=#ff0000>{0}</color>/{1}";
        public const string PRESENT_PACKAGEFULL_EXPANDBTNTEXT = "所持枠を拡張";
        public const string PRESENT_PACKAGEFULL_BUYPACKAGESPACE = "拡張アイテムを購入";
        public const string PRESENT_PACKAGEFULL_SETBTNTEXT = "アバターを整理";
        public const string PRESENT_PACKAGEFULL_ALBUMSPACE_DESTEXT = "保存枠";
        public const string PRESENT_PACKAGEFULL_ALBUMSPACE_MAINTEXT = "アバターの保存枠がいっぱいです。";
        public const string PRESENT_PACKAGEFULL_ALBUMSPACE_SETBUTTON = "保存アバターを整理";

        // ランキング
        public const string RANKING_NOTRANKING = "圏外";
        public const string RANKING_RANKINGLIST_FANSNUMTEXT = "ファン数";
        public const string RANKING_VOTERESULT_VOTENUMTEXT = "得票数";
        /// <summary>
        /// {0} is the start and {1} the end, joined by ～; the next line repeats the same period
        /// after a line break.
        /// </summary>
        public const string RANKING_VOTERANKING_TIMESPACE = "投票期間：{0}～{1}";
        public const string RANKING_VOTERANKING_ENTRY_SUCCEED = "エントリーが完了しました！\n投票期間：{0}～{1}";
        /// <summary>
        /// Arguments appear out of order: {1} (votes) is read first and {0} (エル) second, so
        /// string.Format(text, 100, 3) gives 3票投票して then 100エルを獲得しました！.
        /// </summary>
        public const string RANKING_VOTERANKING_DOVOTE_SUCCEED = "{1}票投票して\n{0}エルを獲得しました！";

        // ショップ
        public const string SHOP_ITEMBUY_NOW_USE = "今すぐ使う";
        public const string SHOP_ITEMBUY_ALBUM = "アルバムへ";
        public const string SHOP_ITEMBUY_PRESENTBOX = "プレゼントBOXへ";
        public const string SHOP_ITEMBUY_BUYFINISH_MAINTEXT = "購入が完了しました。";
        public const string SHOP_ITEMBUY_ERROR_MAINTEXT = "購入に失敗しました。\n時間をおいて再度お試しください。";
        public const string SHOP_COIN_OVER_TITLE = "購入上限";
        public const string SHOP_COIN_OVER_CONTENT = "今月の購入上限額を超えるため、\n購入できません。";
        public const string SHOP_AGE_CHECK_TITLE = "年齢確認";
        public const string SHOP_AGE_CHECK_CONTENT = "未成年の方は、保護者の同意を得てから\nご購入ください。";
        /// <summary>
        /// The following age labels and their monthly caps, 5,000 and 10,000 yen or none, are plain
        /// text; the amounts are not read from data.
        /// </summary>
        public const string SHOP_AGE_POPUP_DESC = "ご購入の前に年齢を選択してください。\n年齢によって月々の購入上限額が異なります。";
        public const string SHOP_AGE16_LIMIT = "16歳未満";
        public const string SHOP_AGE16_19_LIMITE = "16～19歳";
        public const string SHOP_AGE20_GREATER = "20歳以上";
        public const string SHOP_AGE16_LIMITE_DESC = "月5,000円まで";
        public const string SHOP_AGE16_19_LIMITE_DESC = "月10,000円まで";
        public const string SHOP_AGE20_GREATE_DESC = "上限なし";

        // ストーリー
        public const string STORY_FAVOR_UP_TEXT = "親密度が{0}%アップ！";
        public const string STORY_TICKET_RECOVER_TIP = "シナリオチケットは時間経過で回復します";
        /// <summary>
        /// {0} is placed after the line break, so the passed text forms the second line.
        /// </summary>
        public const string STORY_FINALCHECKPOINT_MESSAGE = "このままエンディングを迎えると\n{0}";
        /// <summary>
        /// {0} precedes END; the special variant on the next line takes no argument.
        /// </summary>
        public const string STORY_FINALCHECKPOINT_ENDINGSTR_TITLE = "{0}ENDを目指そう！";
        public const string STORY_FINALCHECKPOINT_ENDINGSTR_TITLE_SPECIAL = "SpecialEND達成！";
        public const string TICKETCHECK_PRECESS = "第{0}章";
        /// <summary>
        /// {0} is the current episode and {1} the total; the event variant on the next line holds
        /// the identical pattern, and its name is spelled TICKETCHAECK.
        /// </summary>
        public const string TICKETCHECK_ENDING_PRECESS = "第{0}話（全{1}話）";
        public const string TICKETCHAECK_EVENT_PRECESS = "第{0}話（全{1}話）";
        /// <summary>
        /// {0} is placed before で購入しますか？ with no unit, so any unit must come with the argument.
        /// </summary>
        public const string STORYPAGE_AVATARCHECK_AVATARBUY_CONFIRMTEXT = "{0}で購入しますか？";
        public const string STORYPAGE_AVATARCHECK_ACHIEVE_MESSAGETEXT_USEAVATAR = "指定のアバターを着用しています！";
        public const string STORYPAGE_AVATARCHECK_ACHIEVE_MESSAGETEXT_NOTUSEAVATAR = "指定のアバターを着用するとクリアできます。";
        public const string STORYPAGE_SECRETTHUMB_DETAIL_TITLE = "{0}のシークレット";
        /// <summary>
        /// Wraps {0} in a colour tag, #ff5a8c, with no other text.
        /// </summary>
        public const string STORYPAGE_SECRETDETAIL_FANFAVORSECRET = "<color=#ff5a8c>{0}</color>";
        public const string STORYPAGE_SECRETDETAIL_OPENSECRET = "解放する";
        public const string STORYPAGE_SECRETDETAIL_VIEWSECRET = "見る";
        /// <summary>
        /// {0} sits inside 「」, so pass the title without brackets.
        /// </summary>
        public const string VOICE_SCENARIO_TITLE_OPEN = "ボイス「{0}」が解放されました！";

        // Webビューのタイトル
        public const string WEBVIEW_TITLE_NOTICE = "お知らせ";
        public const string WEBVIEW_TITLE_NEWS = "お知らせ";
        public const string WEBVIEW_TITLE_FAQ = "よくある質問";
        public const string WEBVIEW_TITLE_CONTACT = "お問い合わせ";
        public const string WEBVIEW_TITLE_CREDIT = "クレジット";
        public const string WEBVIEW_TITLE_USER_POLICY = "利用規約";
        /// <summary>
        /// These two legal page titles match the MENU_TERMOFSERVICE button texts word for word.
        /// </summary>
        public const string WEBVIEW_TITLE_LAW = "特定商取引法に基づく表記";
        public const string WEBVIEW_TITLE_FUNDS_LAW = "資金決済法に基づく表示";
        public const string WEBVIEW_TITLE_GACHA = "ガチャ詳細";
        public const string WEBVIEW_TITLE_GACHA_STORY = "ガチャストーリーについて";
        public const string WEBVIEW_TITLE_SWITCHING = "シナリオ切り替えについて";
        public const string WEBVIEW_TITLE_EVENT = "イベント";
        public const string WEBVIEW_TITLE_EVENT_REWARD = "イベント報酬";
        public const string WEBVIEW_TITLE_EVENT_UNIT = "イベントポイントについて";
        public const string WEBVIEW_TITLE_RANKING_REWARD = "ランキング報酬";
        public const string WEBVIEW_TITLE_RANKING_VOTE_DES = "投票について";
    }
}
