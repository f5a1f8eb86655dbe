/*
 * Counts down the current event character's fever time and tells its owner when it ends.
 * isFeverTime reads fever_end_at and the remaining seconds, which also arms the countdown. Update
 * then refreshes the remaining time once a second, rewrites the mm:ss text, and calls
 * UpdateFeverTimeCallBack while the remaining time is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.GlobalData;
using Game.Common.Data;
using Game.Common.View;
using Game.Common.Scene;
using Game.Common.Api.Model;
using Game.Util;
using Game.Events.Avatar;
using Game.Common.Language;

namespace Game.Events.Battle
{
    public class EventFeverTime : MonoBehaviour
    {
		public GameObject feverObj;//FeverTime图标,圆圈
		public Text timeText;//倒计时文本
		public Text fevertimeDesc;//fevertime
		public UpdateFeverTimeDelegate UpdateFeverTimeCallBack;
		private int leaveSecond;
		private int fever_end_at;
		private float currentTime;
		public EventFeverTime()
		{          
		}
        // Use this for initialization
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
			// A negative leaveSecond stops all work, and exactly zero invokes the callback on
			// every frame.
			if(leaveSecond >= 0){
				if(leaveSecond == 0){
					if(UpdateFeverTimeCallBack!=null){
						UpdateFeverTimeCallBack();
					}
				}else{
					currentTime+=UnityEngine.Time.deltaTime;
					if(currentTime>=1f){
						leaveSecond = DateTimeUtil.GetSecondInterval(fever_end_at);
						UpdateFeverText();
						currentTime = 0f;
					}
				}
			}
        }

        public void UpdateFeverText() {
            // Formats leaveSecond as zero-padded mm:ss, e.g. 125 gives "02:05"; minutes are not
            // capped at 59.
            int minute = leaveSecond / 60;
            int second = leaveSecond - minute * 60;
			
			string minuteStr = (minute < 10 ? "0" + minute : minute.ToString());
			string secondStr = (second < 10 ? "0" + second : second.ToString());
			this.timeText.text = minuteStr + ":" + secondStr;
        }

        public bool isFeverTime() {//本身是否是FeverTime
            this.fever_end_at = EventInstance.GetInstance().GetCurrentEventCharacter().fever_end_at;
            this.leaveSecond = DateTimeUtil.GetSecondInterval(fever_end_at);
            // Counts as fever only when an end time exists and time is left; otherwise the fever
            // icon, if assigned, is hidden.
            if (this.fever_end_at != 0 && this.leaveSecond > 0) {//fevertime为0的话需要判断下，
                return true;
            }else{
                if(null!=this.feverObj)
					this.feverObj.SetActive(false);
                return false;
            }
        }

        public delegate void UpdateFeverTimeDelegate();
    }
}
