/*
 * Loads the master tables from a MasterDataInfo into the shared tables of MasterData. SetData
 * passes each list, with a function that picks its row key, to Fill. Fill then replaces that
 * table's contents with the list's rows, keyed by that value. A table whose list is null is left
 * as it was, so a MasterDataInfo that omits a table keeps the rows already loaded. An empty list
 * clears the table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.GlobalData;

namespace Game.Manager
{
    public class MasterDataManager
    {
        /// <summary>
        /// サーバーから受け取ったマスタデータをMasterDataに格納する
        /// </summary>
        public static void SetData(MasterDataInfo info)
        {
            // Each line pairs one MasterDataInfo list with its MasterData table, so a table with
            // no line here is never filled by this method.
            Fill(MasterData.characterHb, info.m_character, a => a.id);
            Fill(MasterData.characterGroupHb, info.m_character_group, a => a.id);
            Fill(MasterData.rewardHb, info.m_reward, a => a.id);
            Fill(MasterData.rewardDetailHb, info.m_reward_detail, a => a.id);
            Fill(MasterData.errorMessageHb, info.m_error_message, a => a.id);
            Fill(MasterData.playerNameHb, info.m_player_name, a => a.id);
            Fill(MasterData.itemShopHb, info.m_item_shop, a => a.id);
            Fill(MasterData.itemHb, info.m_item, a => a.id);
            Fill(MasterData.avatarMaterialImageHb, info.m_avatar_material_image, a => a.id);
            Fill(MasterData.avatarMaterialRarityHb, info.m_avatar_material_rarity, a => a.id);
            Fill(MasterData.avatarMaterialHb, info.m_avatar_material, a => a.id);
            Fill(MasterData.chapterGroupHb, info.m_chapter_group, a => a.id);
            Fill(MasterData.chapterHb, info.m_chapter, a => a.id);
            // This table's rows are keyed by m_check_point_key_material_id instead of id, so
            // lookups in checkPointKeyMaterialHb must use that value.
            Fill(MasterData.checkPointKeyMaterialHb, info.m_check_point_key_material, a => a.m_check_point_key_material_id);
            Fill(MasterData.checkPointHb, info.m_check_point, a => a.id);
            Fill(MasterData.scenarioChoiceDetailHb, info.m_scenario_choice_detail, a => a.id);
            Fill(MasterData.scenarioChoiceHb, info.m_scenario_choice, a => a.id);
            Fill(MasterData.scenarioHb, info.m_scenario, a => a.id);
            Fill(MasterData.albumCharacterHb, info.m_album_character, a => a.id);
            Fill(MasterData.albumScenarioHb, info.m_album_scenario, a => a.id);
            Fill(MasterData.albumScenarioDetailHb, info.m_album_scenario_detail, a => a.id);
            Fill(MasterData.cgHb, info.m_cg, a => a.id);
            Fill(MasterData.cgDetailHb, info.m_cg_detail, a => a.id);
            Fill(MasterData.endingHb, info.m_ending, a => a.id);
            Fill(MasterData.loginBonusHb, info.m_login_bonus, a => a.id);
            Fill(MasterData.loginBonusDetailHb, info.m_login_bonus_detail, a => a.id);
            Fill(MasterData.productHb, info.m_product, a => a.id);
            Fill(MasterData.gachaDeckHb, info.m_gacha_deck, a => a.id);
            Fill(MasterData.ngWordClientHb, info.m_ng_word_client, a => a.id);
            Fill(MasterData.soundHb, info.m_sound, a => a.id);
            Fill(MasterData.endingConditionHb, info.m_ending_condition, a => a.id);
            Fill(MasterData.loadingDescriptionHb, info.m_loading_description, a => a.id);
            Fill(MasterData.battleResultDescriptionHb, info.m_battle_result_description, a => a.id);
            Fill(MasterData.eventsHb, info.m_events, a => a.id);
            Fill(MasterData.eventCheckPointHb, info.m_event_check_point, a => a.id);
            Fill(MasterData.eventCheckPointMaterialHb, info.m_event_check_point_material, a => a.id);
            Fill(MasterData.eventCharacterHb, info.m_event_character, a => a.id);
            Fill(MasterData.eventCharacterEntryHb, info.m_event_character_entry, a => a.id);
            Fill(MasterData.eventChapterHb, info.m_event_chapter, a => a.id);
            Fill(MasterData.endingChapterHb, info.m_ending_chapter, a => a.id);
            Fill(MasterData.eventEndingHb, info.m_event_ending, a => a.id);
            Fill(MasterData.albumVoiceScenarioHb, info.m_album_voice_scenario, a => a.id);
            Fill(MasterData.endingCompleteSheetHb, info.m_ending_complete_sheet, a => a.id);
            Fill(MasterData.battleBossHb, info.m_battle_boss, a => a.id);
            Fill(MasterData.characterLevelHb, info.m_character_level, a => a.id);
            Fill(MasterData.itemShopConditionHb, info.m_item_shop_condition, a => a.id);
            Fill(MasterData.itemShopDetailHb, info.m_item_shop_detail, a => a.id);
        }

        /// <summary>
        /// Replaces the contents of hb with the rows of list, each stored under key(row); hb is
        /// cleared only after list is known to be non-null.
        /// </summary>
        private static void Fill<T>(Hashtable hb, List<T> list, Func<T, int> key)
        {
            // A null list means there is no data for this table, so the method returns before
            // Clear and the rows already loaded stay.
            if (list == null)
                return;
            hb.Clear();
            // The indexer is used instead of Add, so a duplicate key does not throw and the later
            // row overwrites the earlier one: ids 3, 5, 3 leave two entries, with 3 holding the
            // third row. Keys are boxed ints, so a lookup must use an int, not a long or another
            // numeric type.
            foreach (var row in list)
                hb[key(row)] = row;
        }
    }
}
