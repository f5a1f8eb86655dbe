/*
 * Shows the current event character's total and unit points and a five-star streak row, and
 * switches between the fever "win" badge and the streak counter. SetData fills the texts, finds
 * the child EventFeverTime and registers UpdateFeverTimeCallBack, then WinStreak lights stars from
 * the character's fever_point_num. ForbiddenFeverTime turns every star off when the lobby sees a
 * fever end.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.GlobalData;
using Game.Common.Data;
using Game.Common.View;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Common.Api.Model;
using DG.Tweening;
using Game.Api.Model.PlayerSignIn;
using Game.Util;
using Game.Common.Language;
using Game.Events.Avatar;

namespace Game.Events.Battle
{
    public class EventBattleInfo : MonoBehaviour
    {
        public Text totalPt;
        public Text pointNum;
        public Text pointName;
        public GameObject win;

        public GameObject combow;
        public GameObject winTimes;

        private float currentTime;
        [HideInInspector]
        public int successedBattleNum;
        public EventFeverTime feverTimeScript;
        private EventCharacter eventCharacter;
        /// <summary>
        /// Number of stars in the row; the last one sits under "StarMax" rather than "star5".
        /// </summary>
        private int maxStart = 5;
        public EventBattleInfo() {

        }
        /// <summary>
        /// Called by EventFeverTime when its countdown reaches zero. With (5, false), ActiveStart
        /// returns at once, so only the win badge is hidden.
        /// </summary>
        public void UpdateFeverTimeCallBack(){
            this.win.gameObject.SetActive(false);
            this.ActiveStart(5,false);
        }
        /// <summary>
        /// Lights stars 1 to num by enabling each "starOn" image and never turns any off. A call
        /// with num equal to maxStart and isActive false lights nothing.
        /// </summary>
        void ActiveStart (int num, bool isActive = true) {
            if (!isActive && num == maxStart) return;
            for (int i = 1; i <= num; i++)
            {
                if (i == maxStart) {//最高连胜次数
                    combow.transform.Find("StarMax/starOn").GetComponent<Image>().enabled = true;
                } else {
                    combow.transform.Find("star" + i + "/starOn").GetComponent<Image>().enabled = true;
                }

            }
        }

        public void SetData(EventCharacter eventCharacter){
            this.eventCharacter = eventCharacter;
            totalPt.text = StringUtils.NumberFormat(eventCharacter.avatar_point);
            this.pointName.text = EventInstance.GetInstance().GetEvent().unit_name;
            this.pointNum.text = StringUtils.NumberFormat(eventCharacter.point);

            this.feverTimeScript = this.gameObject.GetComponentInChildren<EventFeverTime>();
            if(null != this.feverTimeScript){
                this.feverTimeScript.UpdateFeverTimeCallBack = this.UpdateFeverTimeCallBack;
            }


            WinStreak();
        }

        bool FeverTimeIcon () {
            if (null != this.feverTimeScript && this.feverTimeScript.isFeverTime()) {
                this.win.SetActive(true);
                this.winTimes.SetActive(false);
                return true;
            } else {
                this.win.SetActive(false);
                this.winTimes.SetActive(true);
                return false;
            }
        }
        public void WinStreak(){
            // FeverTimeIcon runs first so the badge matches the fever state before stars are lit.
            // For example, fever_point_num 3 outside fever lights stars 1 to 3, and any fever
            // lights all five.
            var duringFever = FeverTimeIcon();
            successedBattleNum = eventCharacter.fever_point_num;
            if (duringFever) {
                // Setting this shared flag is what makes EventBattle.Update poll for the fever's
                // end.
                PlayerSenceData.eventDuringFeverTime = true;
            }
            if(successedBattleNum >= 5 || duringFever){
               ActiveStart(this.maxStart, duringFever);
            }else{
               ActiveStart(this.successedBattleNum, duringFever);
            }
        }

        /// <summary>
        /// Turns all five stars off and shows the streak counter in place of the win badge.
        /// </summary>
        public void ForbiddenFeverTime() {
            for (int i = 1; i <= this.maxStart; i++)
            {
                if (i == this.maxStart) {//最高连胜次数
                    combow.transform.Find("StarMax/starOn").GetComponent<Image>().enabled = false;
                } else {
                    combow.transform.Find("star" + i + "/starOn").GetComponent<Image>().enabled = false;
                }
            }
            this.win.SetActive(false);
            this.winTimes.SetActive(true);
        }
    }
}
