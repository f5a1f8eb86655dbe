/*
 * Fills the battle screen's stat panel with formatted values for the selected character and
 * player, and shows the win streak as up to five stars (star1 to star4, then StarMax). SetData has
 * to run first: it finds the FeverTime child, registers the callback that turns the stars off when
 * fever ends, and draws the streak. The fever state is OR-ed into PlayerSenceData.duringFeverTime.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Common.Scene;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Battle
{
    public class BattleInfo : MonoBehaviour
    {
        public Text expText;
        public Text yellPointText;
        public Text skillPointText;
        public Text attackPointText;

        public GameObject win;
        public GameObject winningStreak;
        public GameObject winTimes;
        private float currentTime;

        /// <summary>
        /// Number of stars; the star at this index is StarMax, not star5.
        /// </summary>
        int maxStart = 5;
        public FeverTime feverTimeScript;

        public int successedBattleNum = 0;

        /// <summary>
        /// Called by FeverTime when fever ends; hides the win icon and turns every star off.
        /// </summary>
        public void UpdateFeverTimeCallBack()
        {
            win.gameObject.SetActive(false);
            ForbiddenFeverTime();
        }

        public void SetData(Dictionary<int, PlayerCharacterGroup> characterGroupList)
        {
            PlayerCharacter pc = PlayerDataGetter.GetCurrentSelectedPlayerCharacter();
            MCharacter mc = MasterData.GetMcharacter(pc.m_character_id);
            yellPointText.text = Game.Util.NumberFormat.NumberThreeSprite(PlayerDataGetter.GetTotalAvatarPoint());

            skillPointText.text = Game.Util.NumberFormat.NumberThreeSprite(pc.GetSkillPoint());

            expText.text = Game.Util.NumberFormat.NumberThreeSprite(pc.experience_point);

            attackPointText.text = Game.Util.NumberFormat.NumberThreeSprite(PlayerDataGetter.GetCurrentAttackPoint());

            feverTimeScript = this.gameObject.GetComponentInChildren<FeverTime>();
            if (null != feverTimeScript)
            {
                feverTimeScript.UpdateFeverTimeCallBack = UpdateFeverTimeCallBack;
            }

            WinStreak();
        }

        /// <summary>
        /// Returns whether fever is active. Outside fever it also shows the win-count display; with
        /// no FeverTime found it counts as no fever.
        /// </summary>
        private bool FeverTimeIcon()
        {
            if(null != feverTimeScript && feverTimeScript.isFeverTime())
            {
                win.SetActive(true);
                return true;
            }
            else
            {
                win.SetActive(false);
                winTimes.SetActive(true);
                return false;
            }
        }

        /// <summary>
        /// The streak comes from the player's fever_point_num. With fever every star lights; with a
        /// streak of 5 or more but no fever, ActiveStart returns early and no star is lit; below 5,
        /// that many stars light, so a streak of 3 lights star1 to star3.
        /// </summary>
        public void WinStreak()
        {
            bool isFever = FeverTimeIcon();
            successedBattleNum = PlayerDataGetter.GetPlayer().fever_point_num;
            // OR-assignment only sets the shared flag; clearing it is left to other code.
            PlayerSenceData.duringFeverTime |= isFever;
            if (successedBattleNum >= 5 || isFever)
            {
                ActiveStart(maxStart,isFever);
            }
            else
            {
                ActiveStart(successedBattleNum,isFever);
            }
        }

        /// <summary>
        /// Turns off all five star images and swaps the win icon for the win-count display.
        /// </summary>
        public void ForbiddenFeverTime()
        {
            for (int i = 1; i <= maxStart; i++)
            {
                if (i == maxStart)
                {
                    winningStreak.transform.Find("StarMax/starOn").GetComponent<Image>().enabled = false;
                }
                else
                {
                    winningStreak.transform.Find("star" + i + "/starOn").GetComponent<Image>().enabled = false;
                }
            }
            win.SetActive(false);
            winTimes.SetActive(true);

        }

        /// <summary>
        /// Lights stars 1 to num; index 5 maps to StarMax. It never turns stars off, so lowering
        /// num leaves earlier stars lit.
        /// </summary>
        private void ActiveStart(int num,bool isActive = true)
        {
            if(!isActive && num == maxStart)
            {
                return;
            }
            for (int i = 1; i <= num; i++)
            {
                if (i == maxStart)
                {
                    winningStreak.transform.Find("StarMax/starOn").GetComponent<Image>().enabled = true;
                }
                else
                {
                    winningStreak.transform.Find("star" + i + "/starOn").GetComponent<Image>().enabled = true;
                }
            }
        }
    }
}
