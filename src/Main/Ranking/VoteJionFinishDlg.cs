/*
 * Shown after the player joins a vote ranking, this popup explains what happens next based on the
 * current vote period. SetData reads the period from VoteRankingInfo and checks the local clock.
 * Inside the voting window, the confirm button reads as vote and opens the vote view. Otherwise it
 * reads OK, is centered, and only closes the popup, while the close button is hidden. Listeners
 * are attached in SetData rather than Start, so SetData must be called exactly once for the
 * buttons to work. OnDestroy clears all of them.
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
    public class VoteJionFinishDlg : MonoBehaviour {
        public Text mainTipText;
        public Text timeSpaceValue;
        public Button confirmBtn;
        public Button closeBtn;

        void Start(){
        }

        /// <summary>
        /// データをセットする
        /// </summary>
        public void SetData(VoteRankingInfo rankingInfo)
        { 
            System.DateTime nowDate = System.DateTime.Now;
            var start_date = Game.Util.DateTimeUtil.TimestampToDateTime(rankingInfo.start_at);

            var end_date = Game.Util.DateTimeUtil.TimestampToDateTime(rankingInfo.end_at);
            var vote_start_date = Game.Util.DateTimeUtil.TimestampToDateTime(rankingInfo.vote_start_at);
            var vote_end_date = Game.Util.DateTimeUtil.TimestampToDateTime(rankingInfo.vote_end_at);
            // The flag is true only when vote start ≤ now < vote end. Before the entry period,
            // during entry, or after voting ends, it stays false.
            bool isVoteTime = false;
            if (nowDate >= start_date && nowDate < vote_start_date) {
                isVoteTime = false;
            } else if (nowDate >= vote_start_date && nowDate < vote_end_date) {
                isVoteTime = true;
            }
            // The message shows the voting window as month and day.
            timeSpaceValue.text = string.Format(LanguageJP.RANKING_VOTERANKING_ENTRY_SUCCEED, vote_start_date.ToString("MM月dd日"),vote_end_date.ToString("MM月dd日"));
            if (isVoteTime) {
                mainTipText.text = "(投票でエルがもらえます)";
                confirmBtn.GetComponentInChildren<Text>().text = "投票する";
                confirmBtn.onClick.AddListener (VoteClickHandler);
                closeBtn.onClick.AddListener (ClosePopupClickHandler);
            } else {
                mainTipText.text = "投票まで暫くお待ちください";
                confirmBtn.GetComponentInChildren<Text>().text = "OK";
                // With the close button hidden, confirm is moved to x = 0 in its parent while
                // keeping its y and z.
                confirmBtn.transform.localPosition = new Vector3(0,confirmBtn.transform.localPosition.y,confirmBtn.transform.localPosition.z);
                confirmBtn.onClick.AddListener (ClosePopupClickHandler);
                closeBtn.gameObject.SetActive (false);
            }
        }

        /// <summary>
        /// Destroy is deferred to the end of the frame, so the vote view is still created after it.
        /// </summary>
        void VoteClickHandler(){
            SoundControll.getInstance ().CreateSound ("tap", null, null);
            Destroy (gameObject);
            StackViewFactory.Create ("Game/Main/Ranking/Prefab/RankingVote", Game.Common.Scene.SceneConstant.sceneContainer.pageContainer,true);
        }
        void ClosePopupClickHandler(){
            SoundControll.getInstance ().CreateSound ("tap", null, null);
            Destroy (gameObject);
        }

        void OnDestroy(){
        // This clears every listener on both buttons, including the ones added in SetData.
        confirmBtn.onClick.RemoveAllListeners();
        closeBtn.onClick.RemoveAllListeners();
        }
    }
}
