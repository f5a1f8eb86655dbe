/*
 * Drives the vote ranking landing screen, enabling its buttons according to the current vote
 * period. Start adds a BELVoteListLogic component, and a successful load passes PlayerDataGetter's
 * VoteRankingInfo to SetData. ShowVoteButtons compares the local clock with the vote start and end
 * timestamps. It then enables or disables the results, entry and vote buttons, each paired with a
 * "_none" placeholder object that is shown when its button is off. The entry dialog is given
 * ShowVoteButtons as its completion callback, so the button states refresh after entering. The
 * other buttons push the result or vote views, open the reward web view, or go back.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Popup;
using Game.Common.Api.Model;
using Game.Common.Cache;
using Game.Common.GlobalData;
using Game.Common.Api.BusinessEntities;
using Game.Common.MyAvatarImage;
using Game.Main.Avatar;
using obj = Game.Common.Cache.ObjectCache;
using Game.Common.ConstDef;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Cache;
using Game.Util;
using System;
using Game.Common.Data;
using DG.Tweening;
using Game.Common.Language;
using Game.Common.View;
using Game.Common.Module;
using Game.Common.Factory;
using Game.Common.Sound;
using Game.Common.Scene;

namespace Game.Main.Ranking
{
    public class RankingVoteTop : MonoBehaviour {
        public Button backBtn;
        public Text voteTimeValue;
        public Button rankingBonusBtn;
        public Button rankingBtn;
        public GameObject rankingBtn_none;
        public Button voteBtn;
        public GameObject voteBtn_none;
        public Button voteEntryBtn;
        public GameObject voteEntryBtn_none;
        /// <summary>
        /// This stays null until the first successful load. The bonus button's handler reads
        /// reward_url from it.
        /// </summary>
        VoteRankingInfo voteRankingInfo;

        void Start(){
            BELVoteListLogic al = gameObject.AddComponent<BELVoteListLogic>();
            al.functionDel = GetVoteListFinish;
            al.launch=true;
            // Only the listeners that do not depend on time are added here. The results and entry
            // listeners are attached in ShowVoteButtons when those buttons become available.
            backBtn.onClick.AddListener (BackBtnClickHandle);
            rankingBonusBtn.onClick.AddListener (RankingBonusBtnClickHandler);
            voteBtn.onClick.AddListener (VoteBtnClickHandler);
        }

        void GetVoteListFinish(bool succeed,object obj){
            if (succeed) {
                Debuger.Log ("get succeed....");
                SetData (PlayerDataGetter.GetVoteRankingInfo ());
            }
        }
        /// <summary>
        /// データをセットする
        /// </summary>
        public void SetData(VoteRankingInfo voteRankingInfo)
        {
            this.voteRankingInfo = voteRankingInfo;
            ShowVoteButtons ();
        }
        /// <summary>
        /// ボタン表示非表示セット
        /// </summary>
        public void ShowVoteButtons(VoteRankingInfo info=null){ 
            if (info != null) {
                voteRankingInfo = info;
            }
            // All availability checks use the device's local clock.
            DateTime nowDate = DateTime.Now;
            DateTime start_date = DateTimeUtil.TimestampToDateTime (voteRankingInfo.start_at);

            DateTime end_date = DateTimeUtil.TimestampToDateTime (voteRankingInfo.end_at);
            DateTime vote_start_date = DateTimeUtil.TimestampToDateTime (voteRankingInfo.vote_start_at);
            DateTime vote_end_date = DateTimeUtil.TimestampToDateTime (voteRankingInfo.vote_end_at);
            // Only the voting window is displayed, as month and day.
            voteTimeValue.text = string.Format (LanguageJP.RANKING_VOTERANKING_TIMESPACE, vote_start_date.ToString ("MM月dd日"), vote_end_date.ToString ("MM月dd日"));
            // Results open as soon as the current time is strictly after the vote start.
            if (nowDate > vote_start_date) {
                // Setting enabled to false turns off only the Button component, not its
                // GameObject. The "_none" object is what shows the unavailable state.
                rankingBtn.enabled = true;
                rankingBtn_none.SetActive (false);
                // Removing before adding keeps repeated calls to ShowVoteButtons from stacking
                // duplicate handlers.
                rankingBtn.onClick.RemoveListener (RankingResultBtnClickHandler);
                rankingBtn.onClick.AddListener (RankingResultBtnClickHandler);

            } else {
                rankingBtn.enabled = false;
                rankingBtn_none.SetActive (true);

            }
            // Entry is open only if the player has not entered (is_entry 0) and voting has not yet
            // ended.
            if (voteRankingInfo.is_entry == 0 && nowDate < vote_end_date) {
                voteEntryBtn.enabled = true;
                voteEntryBtn_none.SetActive (false);
                voteEntryBtn.onClick.AddListener (VoteEntryBtnClickHandler);
            } else {
                voteEntryBtn.enabled = false;
                voteEntryBtn_none.SetActive (true);

            }
            // Voting is open for the whole window including both ends. With a window of
            // 10:00–12:00, the button is on at 11:00 and at exactly 12:00, and off at 12:01.
            if (nowDate < vote_start_date || nowDate > vote_end_date) {
                voteBtn.enabled = false;
                voteBtn_none.SetActive (true);
            } else {
                voteBtn.enabled = true;
                voteBtn_none.SetActive (false);
            }
        }

        private void BackBtnClickHandle(){
            ViewController.GetInstance().Back(null, true);
        }

        void RankingBonusBtnClickHandler(){
			GameObject cObj = Game.Common.Factory.GameObjectFactory.Create  ("Game/Common/Prefab/WebViewDlg", Game.Common.Scene.SceneConstant.UIContainer.transform);
			WebViewDlg cs = cObj.GetComponent<WebViewDlg> ();
            cs.OpenUrl (voteRankingInfo.reward_url, LanguageJP.WEBVIEW_TITLE_RANKING_REWARD);
        }

        /// <summary>
        /// This pushes the results screen onto the page container as a stacked view.
        /// </summary>
        void RankingResultBtnClickHandler(){
            //jump
            StackViewFactory.Create ("Game/Main/Ranking/Prefab/RankingVoteResult", Game.Common.Scene.SceneConstant.sceneContainer.pageContainer,true);
        }

        void VoteBtnClickHandler(){
            StackViewFactory.Create ("Game/Main/Ranking/Prefab/RankingVote", Game.Common.Scene.SceneConstant.sceneContainer.pageContainer,true);
        }

       void VoteEntryBtnClickHandler(){
            GameObject obj = GameObjectFactory.Create ("Game/Main/Ranking/Prefab/RankingVoteEntryDlg", Game.Common.Scene.SceneConstant.UIContainer.transform);
            RankingVoteEntryDlg cs = obj.GetComponent<RankingVoteEntryDlg> ();
            // ShowVoteButtons matches the dialog's callback through its optional parameter, so the
            // entry dialog can hand back updated info and the buttons are recomputed.
            cs.voteEntryFinish = ShowVoteButtons;
        }

		void OnEnable(){
            Game.Common.Scene.SceneConstant.sceneContainer.header.Show ();
		}

		/// <summary>
		/// This also removes listeners that ShowVoteButtons may or may not have attached. Removing
		/// an absent listener is harmless.
		/// </summary>
		void OnDestroy(){
			backBtn.onClick.RemoveListener (BackBtnClickHandle);
			rankingBonusBtn.onClick.RemoveListener (RankingBonusBtnClickHandler);
            rankingBtn.onClick.RemoveListener (RankingResultBtnClickHandler);
            voteBtn.onClick.RemoveListener (VoteBtnClickHandler);
           voteEntryBtn.onClick.RemoveListener (VoteEntryBtnClickHandler);
        }
    }
}
