/*
 * Counts down the fever time. isFeverTime loads fever_end_at and the remaining seconds. Update
 * refreshes them about once a second through DateTimeUtil and rewrites timeText as mm:ss. Once no
 * seconds remain, Update calls UpdateFeverTimeCallBack.
 */
using UnityEngine;
using Game.Util;
using Game.Common.Sound;
using Game.Common.Data;

namespace Game.Main.Battle{
    public class FeverTime : MonoBehaviour{
        /**
         * フィーバーの説明画面を生成するオブジェクトとスクリプト
         */

        public GameObject feverObj;     // BattleResultのFeverオブジェクト
        public UnityEngine.UI.Text timeText;
        public UpdateFeverTimeDelegate UpdateFeverTimeCallBack;
        private int leaveSecond;
        private int fever_end_at;
        private float currentTime = 0f;

        void Update(){
            if(leaveSecond > 0){
                currentTime += Time.deltaTime;
                if(currentTime >= 1){
                    leaveSecond = DateTimeUtil.GetSecondInterval(this.fever_end_at);

                    UpdateFeverText();
                    currentTime = 0;
                }
            }else{
                // This runs on every frame while leaveSecond is zero or less, including before
                // isFeverTime is first called.
                if(UpdateFeverTimeCallBack != null){
                    UpdateFeverTimeCallBack();
                }
            }
        }

        public void UpdateFeverText(){
            int m;
            int s;

            //残り時間分
            m = leaveSecond / 60;
            //残り時間秒
            s = leaveSecond - (m * 60);

            //フィーバー残り時間分文字列に変換
            string strM = m < 10 ? "0" + m : "" + m;
            //フィーバー残り時間秒文字列に変換
            string strS = s < 10 ? "0" + s : "" + s; ;

            this.timeText.text = strM + ":" + strS;
        }

        /// <summary>
        /// APIから取得した終了時間でフィーバー中かどうか
        /// </summary>
        /// <returns></returns>
        public bool isFeverTime(){
            this.fever_end_at = PlayerDataGetter.GetPlayer().fever_end_at;
            this.leaveSecond = DateTimeUtil.GetSecondInterval(this.fever_end_at);
            //処理判定は終了時間がないか、終了時間がAPI終了時間より前の場合は戻る

            if(this.fever_end_at != 0 && leaveSecond > 0){
                return true;
            }else{
                if(null != this.feverObj){
                    this.feverObj.SetActive(false);
                }
                return false;
            }
        }
        
        public delegate void UpdateFeverTimeDelegate();
    }
}
