/*
 * Holds master tables as static int-keyed Hashtables plus fixed avatar category maps, and answers
 * lookups on them. Single-record getters go through Get, which reads one key and returns null on a
 * miss or wrong type. Every other finder goes through GetList, which copies and sorts all keys of
 * a table and casts each value, so results come in ascending id order and each call costs a full
 * sort of that table. Nothing in this class fills the tables; lookups see only what was stored
 * before the call.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Common.MasterEntities;

namespace Game.Common.GlobalData
{
    public class MasterData
    {
        /// <summary>
        /// Each table maps a boxed int id to one master entity; keys of any other type, long
        /// included, are missed by Get and make GetList throw.
        /// </summary>
        public static Hashtable characterHb = new Hashtable();
        public static Hashtable characterGroupHb = new Hashtable();
        public static Hashtable rewardHb = new Hashtable();
        public static Hashtable rewardDetailHb = new Hashtable();
        public static Hashtable errorMessageHb = new Hashtable();
        public static Hashtable playerNameHb = new Hashtable();
        public static Hashtable itemShopHb = new Hashtable();
        public static Hashtable itemHb = new Hashtable();
        public static Hashtable avatarMaterialImageHb = new Hashtable();
        public static Hashtable avatarMaterialRarityHb = new Hashtable();
        public static Hashtable avatarMaterialHb = new Hashtable();
        public static Hashtable chapterGroupHb = new Hashtable();
        public static Hashtable chapterHb = new Hashtable();
        public static Hashtable checkPointKeyMaterialHb = new Hashtable();
        public static Hashtable checkPointHb = new Hashtable();
        public static Hashtable scenarioChoiceDetailHb = new Hashtable();
        public static Hashtable scenarioChoiceHb = new Hashtable();
        public static Hashtable scenarioHb = new Hashtable();
        public static Hashtable albumCharacterHb = new Hashtable();
        public static Hashtable albumScenarioHb = new Hashtable();
        public static Hashtable albumScenarioDetailHb = new Hashtable();
        public static Hashtable cgHb = new Hashtable();
        public static Hashtable cgDetailHb = new Hashtable();
        public static Hashtable endingHb = new Hashtable();
        public static Hashtable loginBonusHb = new Hashtable();
        public static Hashtable loginBonusDetailHb = new Hashtable();
        public static Hashtable productHb = new Hashtable();
        public static Hashtable gachaDeckHb = new Hashtable();
        public static Hashtable ngWordClientHb = new Hashtable();
        public static Hashtable soundHb = new Hashtable();
        public static Hashtable endingConditionHb = new Hashtable();
        public static Hashtable loadingDescriptionHb = new Hashtable();
        public static Hashtable battleResultDescriptionHb = new Hashtable();
        public static Hashtable eventsHb = new Hashtable();
        public static Hashtable eventCheckPointHb = new Hashtable();
        public static Hashtable eventCheckPointMaterialHb = new Hashtable();
        public static Hashtable eventCharacterHb = new Hashtable();
        public static Hashtable eventCharacterEntryHb = new Hashtable();
        public static Hashtable eventChapterHb = new Hashtable();
        public static Hashtable endingChapterHb = new Hashtable();
        public static Hashtable eventEndingHb = new Hashtable();
        public static Hashtable albumVoiceScenarioHb = new Hashtable();
        public static Hashtable endingCompleteSheetHb = new Hashtable();
        public static Hashtable battleBossHb = new Hashtable();
        public static Hashtable characterLevelHb = new Hashtable();
        public static Hashtable itemShopConditionHb = new Hashtable();
        public static Hashtable itemShopDetailHb = new Hashtable();

        /// <summary>
        /// アバターカテゴリ → サブカテゴリ
        /// </summary>
        public static Dictionary<AvatarCategory, List<int>> AvatarCategoryDictionary = new Dictionary<AvatarCategory, List<int>>
        {
            { AvatarCategory.Whole, new List<int> { (int)AvatarSubCategory.Body, (int)AvatarSubCategory.Face, (int)AvatarSubCategory.Make, (int)AvatarSubCategory.Background, (int)AvatarSubCategory.Effect, (int)AvatarSubCategory.Logo } },
            { AvatarCategory.Card, new List<int> { (int)AvatarSubCategory.Body, (int)AvatarSubCategory.Face, (int)AvatarSubCategory.Make } },
            { AvatarCategory.Scene, new List<int> { (int)AvatarSubCategory.Background, (int)AvatarSubCategory.Effect, (int)AvatarSubCategory.Logo } },
            { AvatarCategory.ShopAll, new List<int> { (int)AvatarSubCategory.Body, (int)AvatarSubCategory.Face, (int)AvatarSubCategory.Make, (int)AvatarSubCategory.Background, (int)AvatarSubCategory.Effect, (int)AvatarSubCategory.Logo } },
        };

        /// <summary>
        /// サブカテゴリ → item_type
        /// </summary>
        public static Dictionary<AvatarSubCategory, List<int>> AvatarSubCategoryDictionary = new Dictionary<AvatarSubCategory, List<int>>
        {
            { AvatarSubCategory.Body, new List<int> { (int)ItemType.Body } },
            { AvatarSubCategory.Face, new List<int> { (int)ItemType.Face } },
            { AvatarSubCategory.Make, new List<int> { (int)ItemType.Make } },
            { AvatarSubCategory.Background, new List<int> { (int)ItemType.Background } },
            { AvatarSubCategory.Effect, new List<int> { (int)ItemType.Effect } },
            { AvatarSubCategory.Logo, new List<int> { (int)ItemType.Logo } },
        };

        /// <summary>
        /// カテゴリのサブカテゴリボタン（キー名, 表示名）
        /// </summary>
        public static Dictionary<AvatarCategory, List<List<string>>> AvatarSubCategoryNameDictionary = new Dictionary<AvatarCategory, List<List<string>>>
        {
            { AvatarCategory.Whole, new List<List<string>>() },
            { AvatarCategory.Card, new List<List<string>> { new List<string> { "Body", "衣装" }, new List<string> { "Face", "顔" }, new List<string> { "Make", "ヘア" } } },
            { AvatarCategory.Scene, new List<List<string>> { new List<string> { "Background", "背景" }, new List<string> { "Effect", "エフェクト" }, new List<string> { "Logo", "ロゴ" } } },
            { AvatarCategory.ShopAll, new List<List<string>>() },
        };

        /// <summary>
        /// キー順のマスタ一覧
        /// </summary>
        public static List<T> GetList<T>(Hashtable hb)
        {
            // Keys are unboxed to int here, so a non-int key throws InvalidCastException; sorting
            // them gives an ascending order, which makes every Find below return the matching
            // record with the smallest id.
            var keys = new List<int>();
            foreach (int key in hb.Keys)
                keys.Add(key);
            keys.Sort();
            var list = new List<T>();
            foreach (var key in keys)
                list.Add((T)hb[key]);
            return list;
        }

        private static T Get<T>(Hashtable hb, int id) where T : class
        {
            // A missing key makes the indexer return null, and as turns a value of another type
            // into null too, so callers only ever see a T or null.
            return hb[id] as T;
        }

        public static MCharacter GetMcharacter(int id)
        {
            return Get<MCharacter>(characterHb, id);
        }

        public static MCharacterGroup GetMCharacterGroup(int id)
        {
            return Get<MCharacterGroup>(characterGroupHb, id);
        }

        public static MReward GetReward(int id)
        {
            return Get<MReward>(rewardHb, id);
        }

        public static MRewardDetail GetRewardDetai(int mRewardId)
        {
            // Scans every detail and returns the one with the smallest id for that reward, or
            // null; further details for the same reward are not returned.
            return GetList<MRewardDetail>(rewardDetailHb).Find(a => a.m_reward_id == mRewardId);
        }

        public static MRewardDetail GetMRewardDetailByMRewardId(int mRewardId)
        {
            return GetRewardDetai(mRewardId);
        }

        public static MItem GetMItem(int id)
        {
            return Get<MItem>(itemHb, id);
        }

        public static MItem GetMItemByType(int itemType)
        {
            // First item of that type in id order, or null when none exists; Find with an
            // always-true test just takes the head of the list.
            return GetMItemListByType(itemType).Find(a => true);
        }

        public static List<MItem> GetMItemListByType(int itemType)
        {
            // Filters the whole item table on each call; results are in id order, and an empty
            // list when none match.
            return GetList<MItem>(itemHb).FindAll(a => a.item_type == itemType);
        }

        public static List<MItemShop> GetMItemShopByCategory(int category, int subCategory)
        {
            // Both category and subcategory must match; results are in id order.
            return GetList<MItemShop>(itemShopHb).FindAll(a => a.category == category && a.sub_category == subCategory);
        }

        public static MItemShopCondition GetMItemShopCondition(int id)
        {
            return Get<MItemShopCondition>(itemShopConditionHb, id);
        }

        public static List<MItemShopDetail> GetMItemShopDetailListByItemShopId(int mItemShopId)
        {
            return GetList<MItemShopDetail>(itemShopDetailHb).FindAll(a => a.m_item_shop_id == mItemShopId);
        }

        public static int GetItemIdByItemShopId(int mItemShopId)
        {
            // Returns the item id from the first detail, by detail id, whose m_item_id is set, and
            // 0 when the shop entry has none; a shop without any details also gives 0.
            var detail = GetMItemShopDetailListByItemShopId(mItemShopId).Find(a => a.m_item_id != 0);
            return detail == null ? 0 : detail.m_item_id;
        }

        public static int GetMaterialIdByItemShopId(int mItemShopId)
        {
            // Same rule as above for the avatar material id, again 0 on no match.
            var detail = GetMItemShopDetailListByItemShopId(mItemShopId).Find(a => a.m_avatar_material_id != 0);
            return detail == null ? 0 : detail.m_avatar_material_id;
        }

        /// <summary>
        /// ショップで売るシナリオ（アルバムシナリオ）のID、なければ0
        /// </summary>
        public static int GetSellScenarioIdByShopId(int mItemShopId)
        {
            // Follows shop detail → album character → album scenario id; a missing link at either
            // step yields 0.
            var detail = GetMItemShopDetailListByItemShopId(mItemShopId).Find(a => a.m_album_character_id != 0);
            if (detail == null)
                return 0;
            var albumCharacter = GetMAlbumCharacterById(detail.m_album_character_id);
            return albumCharacter == null ? 0 : albumCharacter.m_album_scenario_id;
        }

        public static MItemShop GetMItemShopByAvatarMaterialId(int mAvatarMaterialId)
        {
            // Scans all shop details for the first one, by lowest id, selling this material and
            // returns its shop entry, or null if no detail matches or the shop id is not in
            // itemShopHb.
            var detail = GetList<MItemShopDetail>(itemShopDetailHb).Find(a => a.m_avatar_material_id == mAvatarMaterialId);
            return detail == null ? null : Get<MItemShop>(itemShopHb, detail.m_item_shop_id);
        }

        public static MAvatarMaterial GetMAvatarMaterial(int id)
        {
            return Get<MAvatarMaterial>(avatarMaterialHb, id);
        }

        public static List<MAvatarMaterialImage> GetMAvatarMaterialImage(int mAvatarMaterialId)
        {
            // All image rows for one material, in image id order; empty list when none.
            return GetList<MAvatarMaterialImage>(avatarMaterialImageHb).FindAll(a => a.m_avatar_material_id == mAvatarMaterialId);
        }

        public static MAvatarMaterialRarity GetMAvatarMaterialRarity(int id)
        {
            return Get<MAvatarMaterialRarity>(avatarMaterialRarityHb, id);
        }

        /// <summary>
        /// Finds the display name for an item type through the fixed maps: item type → subcategory
        /// through AvatarSubCategoryDictionary, then subcategory name → display name through the
        /// pairs in AvatarSubCategoryNameDictionary, where Whole and ShopAll hold empty lists.
        /// </summary>
        public static string GetAvatarCategoryName(int itemType)
        {
            // Example: itemType 11 (Face) is found under the Face subcategory, then the name lists
            // are searched for key "Face"; Whole's list is empty and Card's holds ["Face", "顔"],
            // so "顔" is returned. The subcategory enum name is compared with the key string, so
            // keys must spell the enum names exactly.
            foreach (var pair in AvatarSubCategoryDictionary)
            {
                if (!pair.Value.Contains(itemType))
                    continue;
                foreach (var names in AvatarSubCategoryNameDictionary.Values)
                    foreach (var name in names)
                        if (name[(int)SubCategoryData.KeyName] == pair.Key.ToString())
                            return name[(int)SubCategoryData.Name];
            }
            // Reached for item types outside the avatar subcategories, such as 100, and for any
            // subcategory with no name entry.
            return string.Empty;
        }

        public static MChapterGroup GetMChapterGroupByID(int id)
        {
            return Get<MChapterGroup>(chapterGroupHb, id);
        }

        /// <summary>
        /// キャラクターグループ・キャラクター（共通編は0）の何番目の章グループ
        /// </summary>
        public static MChapterGroup GetMChapterGroupByID(int mCharacterGroupId, int mCharacterId, int chapterGroupIndex = 1)
        {
            // All three fields must match, and chapterGroupIndex defaults to 1 when left out;
            // returns null when no row matches.
            return GetList<MChapterGroup>(chapterGroupHb).Find(a => a.m_character_group_id == mCharacterGroupId
                && a.m_character_id == mCharacterId && a.chapter_group_index == chapterGroupIndex);
        }

        public static MChapter GetMChapterById(int id)
        {
            return Get<MChapter>(chapterHb, id);
        }

        public static MScenario GetMScenario(int id)
        {
            return Get<MScenario>(scenarioHb, id);
        }

        public static MScenarioChoice GetScenarioChoiceByScenarioChoiceDetailId(int mScenarioChoiceDetailId)
        {
            var detail = Get<MScenarioChoiceDetail>(scenarioChoiceDetailHb, mScenarioChoiceDetailId);
            // Two-step lookup: detail id → its m_scenario_choice_id → the choice; null if either
            // record is missing.
            return detail == null ? null : Get<MScenarioChoice>(scenarioChoiceHb, detail.m_scenario_choice_id);
        }

        public static MEnding GetMEndingById(int id)
        {
            return Get<MEnding>(endingHb, id);
        }

        public static List<MEndingChapter> GetEndingChapterListByEndingId(int mEndingId)
        {
            var list = GetList<MEndingChapter>(endingChapterHb).FindAll(a => a.m_ending_id == mEndingId);
            // Reorders by the index field, since GetList orders only by id; List.Sort is unstable,
            // so rows with equal index may come out in any order.
            list.Sort((a, b) => a.index - b.index);
            return list;
        }

        public static MEndingChapter GetEndingChapterByScenarioId(int mScenarioId)
        {
            // Returns the lowest-id ending chapter for the scenario, or null.
            return GetList<MEndingChapter>(endingChapterHb).Find(a => a.m_scenario_id == mScenarioId);
        }

        public static MEndingCondition GetFirstEndingCondition()
        {
            // The condition with the smallest id, or null when the table is empty.
            return GetList<MEndingCondition>(endingConditionHb).Find(a => true);
        }

        public static List<int> MEndingCompeleteSheetNumList(int mCharacterId, int mCharacterGroupId)
        {
            var list = new List<int>();
            // Collects the ids of sheets matching both character and group, in ascending id order;
            // empty when none match.
            foreach (var sheet in GetList<MEndingCompleteSheet>(endingCompleteSheetHb))
                if (sheet.m_character_id == mCharacterId && sheet.m_character_group_id == mCharacterGroupId)
                    list.Add(sheet.id);
            return list;
        }

        public static MEndingCompleteSheet GetMEndingCompleteSheetById(int id)
        {
            return Get<MEndingCompleteSheet>(endingCompleteSheetHb, id);
        }

        public static MCG GetMAlbumCG(int id)
        {
            return Get<MCG>(cgHb, id);
        }

        public static MAlbumScenario GetMAlbumScenario(int id)
        {
            return Get<MAlbumScenario>(albumScenarioHb, id);
        }

        public static MAlbumCharacter GetMAlbumCharacterById(int id)
        {
            return Get<MAlbumCharacter>(albumCharacterHb, id);
        }

        public static List<MAlbumCharacter> GetAlbumCharacter(int mAlbumScenarioId)
        {
            // Every album character row pointing at the scenario, in id order.
            return GetList<MAlbumCharacter>(albumCharacterHb).FindAll(a => a.m_album_scenario_id == mAlbumScenarioId);
        }

        public static bool IsExistAlbum(int mCharacterId, int mAlbumScenarioId)
        {
            // True when any album character row for the scenario belongs to the character.
            return GetAlbumCharacter(mAlbumScenarioId).Exists(a => a.m_character_id == mCharacterId);
        }

        public static int GetLevelByMAlbumVoiceScenarioId(int id)
        {
            var voiceScenario = Get<MAlbumVoiceScenario>(albumVoiceScenarioHb, id);
            // Returns 0 for an unknown id, which looks the same as a stored level of 0.
            return voiceScenario == null ? 0 : voiceScenario.level;
        }

        /// <summary>
        /// レベルアップ（beforeLevel より上、afterLevel まで）で解放されるボイスシナリオのタイトル、なければ空文字
        /// </summary>
        public static string GetMAlbumVoiceScenarioTitle(int mCharacterId, int beforeLevel, int afterLevel)
        {
            var titles = new List<string>();
            // The level window is (beforeLevel, afterLevel]: for before 3 and after 5, levels 4
            // and 5 count and level 3 does not.
            foreach (var voiceScenario in GetList<MAlbumVoiceScenario>(albumVoiceScenarioHb))
                if (voiceScenario.m_character_id == mCharacterId && voiceScenario.level > beforeLevel && voiceScenario.level <= afterLevel)
                    titles.Add(voiceScenario.title);
            // Titles are joined with the Japanese comma in id order, e.g. "A、B"; with no match the
            // result is the empty string.
            return string.Join("、", titles.ToArray());
        }

        public static List<MGachaDeck> GetMGachaDeckListByGachaId(int mGachaId)
        {
            // All deck rows for the gacha in id order, or an empty list if none.
            return GetList<MGachaDeck>(gachaDeckHb).FindAll(a => a.m_gacha_id == mGachaId);
        }

        public static List<MProduct> GetProductByGroupAndPlatform(int group, string platform)
        {
            // platform is compared with ordinal string equality, so case must match.
            return GetList<MProduct>(productHb).FindAll(a => a.group == group && a.platform == platform);
        }

        public static MLoginBonus GetMLoginBonusByTime(int id)
        {
            // Plain id lookup; no time value is involved.
            return Get<MLoginBonus>(loginBonusHb, id);
        }

        public static List<MLoginBonusDetail> GetMLoginBonusDetailByID(int mLoginBonusId)
        {
            var list = GetList<MLoginBonusDetail>(loginBonusDetailHb).FindAll(a => a.m_login_bonus_id == mLoginBonusId);
            // Sorted by login_num so days come in order regardless of row ids.
            list.Sort((a, b) => a.login_num - b.login_num);
            return list;
        }

        public static MCharacterLevel GetCharacterLevel(int level)
        {
            // Scans for the row whose level field matches rather than using level as the key.
            return GetList<MCharacterLevel>(characterLevelHb).Find(a => a.level == level);
        }

        public static int GetSkillPoint(int level)
        {
            var characterLevel = GetCharacterLevel(level);
            // A level with no row gives 0 here and in GetNextExperience.
            return characterLevel == null ? 0 : characterLevel.skill_point;
        }

        public static int GetNextExperience(int level)
        {
            var characterLevel = GetCharacterLevel(level);
            return characterLevel == null ? 0 : characterLevel.need_experience;
        }

        public static MBattleBoss GetBattleBoss(int id)
        {
            return Get<MBattleBoss>(battleBossHb, id);
        }

        public static List<MBattleResultDescription> GetBattleResultDescription(int mCharacterId, bool isWin)
        {
            // Rows for one character and one outcome, win or loss, in id order.
            return GetList<MBattleResultDescription>(battleResultDescriptionHb).FindAll(a => a.m_character_id == mCharacterId && a.is_win == isWin);
        }

        public static MEventCharacter GetMEventCharacter(int id)
        {
            return Get<MEventCharacter>(eventCharacterHb, id);
        }

        public static List<MEventChapter> GetEventChapters(int mEventCharacterId, int mEventId)
        {
            var list = GetList<MEventChapter>(eventChapterHb).FindAll(a => a.m_event_character_id == mEventCharacterId && a.m_event_id == mEventId);
            // Sorted by chapter_index ascending instead of by id.
            list.Sort((a, b) => a.chapter_index - b.chapter_index);
            return list;
        }

        public static MEventChapter GetEventChapter(int mEventCharacterId, int mEventId, int chapterIndex)
        {
            // Builds and sorts the whole chapter list, then picks the entry with the given
            // chapter_index, or null.
            return GetEventChapters(mEventCharacterId, mEventId).Find(a => a.chapter_index == chapterIndex);
        }

        public static List<MEventEnding> GetEventEndings(int mEventId, int mEventCharacterId, int endingType)
        {
            var list = GetList<MEventEnding>(eventEndingHb).FindAll(a => a.m_event_id == mEventId
                && a.m_event_character_id == mEventCharacterId && a.ending_type == endingType);
            // Same ordering rule as GetEventChapters, after filtering on event, character and
            // ending type.
            list.Sort((a, b) => a.chapter_index - b.chapter_index);
            return list;
        }

        public static MEventEnding GetEventEnding(int mEventId, int mEventCharacterId, int endingType, int chapterIndex)
        {
            // Null when no ending of that type has the given chapter index.
            return GetEventEndings(mEventId, mEventCharacterId, endingType).Find(a => a.chapter_index == chapterIndex);
        }
    }
}
