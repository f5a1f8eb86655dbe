/*
 * Fills the level-up dialog for the currently selected character. Start plays the level-up sound
 * and a character voice, runs the base InstanceSet, then reads the before and after levels from
 * belResponse. It writes the character name, both levels and the skill points for each level into
 * the onDialogText slots. When master data has an album voice scenario for that level range, it
 * also shows an unlock notice.
 */
using Game.Common.Api.Model;
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using DG.Tweening;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.View;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Common.GlobalData;
using Game.Common.Sound;

namespace Game.Main.Battle
{
    /// <summary>
    /// レベルアップダイアログコントローラー
    /// </summary>
    public class LevelUpDlg : BattleDialogCommon
    {
        /// <summary>
        /// API情報
        /// </summary>
        private BELAPIInfo apiInfo;

        /// <summary>
        /// レベルアップ前のレベル
        /// </summary>
        private int beforeLevelNum;

        /// <summary>
        /// レベルアップ後のレベル
        /// </summary>
        private int afterLevelNum;

        /// <summary>
        /// ダイアログテキスト
        /// </summary>
        public List<Text> onDialogText = new List<Text>();

        /// <summary>
        /// ボイスシナリオタイトル
        /// </summary>
        private string voiceScenarioTitle;

        /// <summary>
        /// アルバムボイスシナリオタイトル
        /// </summary>
        private string albumVoiceScenarioTitle; 

        // Use this for initialization
        void Start()
        {
            var targetPlayerCharacter = PlayerDataGetter.GetCurrentSelectedPlayerCharacter();
            int targetCharacterId = targetPlayerCharacter.m_character_id;
            SoundControll.getInstance().CreateSound("lvup", null);
            // D3 pads the id to three digits: character 7 gives cv007_lv001, while an id above 999
            // keeps all its digits.
            SoundControll.getInstance().CreateSound(string.Format("cv{0:D3}_lv001", targetCharacterId), null);

            InstanceSet();

            beforeLevelNum = belResponse.API_INFO.level_up_details.before_level;
            afterLevelNum = belResponse.API_INFO.level_up_details.after_level;

            // onDialogText is used by position, so slots 0 to 5 must be assigned in this order in
            // the prefab; otherwise labels land in the wrong place, or an index error is thrown.
            onDialogText[0].text = MasterData.GetMcharacter(targetCharacterId).name;
            onDialogText[1].text = "Lv. " + beforeLevelNum;
            onDialogText[2].text = "Lv. " + afterLevelNum;

            // ダイアログテキスト設定
            onDialogText[3].text = MasterData.GetSkillPoint(beforeLevelNum).ToString();
            onDialogText[4].text = MasterData.GetSkillPoint(afterLevelNum).ToString();

            // アルバムボイスシナリオがない場合は非表示にする
            albumVoiceScenarioTitle =  MasterData.GetMAlbumVoiceScenarioTitle(targetCharacterId, beforeLevelNum, afterLevelNum);
            // Only an exactly empty title hides the notice; any other value is shown through the
            // VOICE_SCENARIO_TITLE_OPEN format.
            if (albumVoiceScenarioTitle == string.Empty)
            {
                onDialogText[5].gameObject.SetActive(false);
                voiceScenarioTitle = string.Empty;
            }
            else
            {
                onDialogText[5].gameObject.SetActive(true);
                onDialogText[5].text = string.Format(Game.Common.Language.LanguageJP.VOICE_SCENARIO_TITLE_OPEN, albumVoiceScenarioTitle);
            }
        }
    }
}
