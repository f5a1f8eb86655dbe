/*
 * Shows one page of the vote ranking results in a scrolling grid, with arrow buttons to move
 * between pages. Start wires the buttons and adds a BELVoteListLogic component, whose callback
 * runs SetData once the vote list has loaded. SetData and PagingRankingListFinish both rebuild the
 * list from PlayerDataGetter's vote ranking dictionary and push it into the grid's item controller
 * and scroll component. Prev and next change currentPageNum and then request that page through a
 * BELRankingListLogic component in mode 3. After every redraw, SetPrevNextBtnActive compares
 * currentPageNum with the total page count to decide which arrows to show.
 */
using UnityEngine;
using System.Collections.Generic;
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
using Game.Common.Scroll;

namespace Game.Main.Ranking
{
    public class RankingVoteResult : GridDisplay {
        public Button backBtn;
        public GameObject grid;
        public Button prevBtn;
        public Button nextBtn;
        public Button ownRankingBtn;
        public Button rankingRewardBtn;
        /// <summary>
        /// This is a 1-based page index. It stays 0 until the first successful load sets it to 1,
        /// and the arrow handlers then step it by one.
        /// </summary>
        private int currentPageNum = 0;
        private List<GameObject> tempList = new List<GameObject>();
        /// <summary>
        /// Passed to SetArrowBtn as the per-item width for both the first load and each paged load.
        /// </summary>
        private float width = 320;
        private float height = 380;

        void Start(){
            backBtn.onClick.AddListener (BackBtnClickHandle);
            prevBtn.onClick.AddListener (PrevBtnClickHandler);
            nextBtn.onClick.AddListener (NextBtnClickHandler);
            ownRankingBtn.onClick.AddListener (OwnRankingBtnClickHandler);
            rankingRewardBtn.onClick.AddListener (RankingRewardBtnClickHandler);
            // The fetch starts when a logic component is added to this object. Its result comes
            // back through functionDel as a success flag plus an object.
            BELVoteListLogic al = gameObject.AddComponent<BELVoteListLogic>();
            al.functionDel = GetVoteListFinish;
            al.launch=true;

        }

        /// <summary>
        /// On failure nothing is drawn and currentPageNum stays 0, so the arrow buttons keep
        /// whatever state the scene gave them.
        /// </summary>
        void GetVoteListFinish(bool succeed,object obj){
            if (succeed) {
                SetData ();
            }
        }

        /// <summary>
        /// データをセットする
        /// </summary>
        void SetData()
        {
            List<VoteRanking> voteRanking = new List<VoteRanking> ();
            // Values are copied out in the dictionary's enumeration order, not sorted by key, so
            // any rank order has to come from how the dictionary was filled.
            Dictionary<int,VoteRanking> tempDictionary = PlayerDataGetter.GetVoteRankingDictionary ();
            OneselfVoteRankingInfo oneselfRankingInfo = PlayerDataGetter.GetOneSelfVoteRankingInfo ();
            // A character group id of 0 hides the own-ranking button. Any other value shows it.
            if (oneselfRankingInfo.m_character_group_id == 0) {
                ownRankingBtn.gameObject.SetActive (false);
            } else {
                ownRankingBtn.gameObject.SetActive (true);
            }
            foreach (KeyValuePair<int,VoteRanking> kv in tempDictionary) {
                voteRanking.Add (kv.Value);
            }
            SetArrowBtn (grid, voteRanking.Count, width, 3);
            ItemControllerRankingVote temp = grid.GetComponent<ItemControllerRankingVote> ();
            if (temp != null) {
                temp.SetData (Game.Common.GlobalData.RankingDataType.VoteRankingData, voteRanking);
            }
            InfiniteScroll silentScrollController = grid.GetComponent<InfiniteScroll> ();
            if (silentScrollController != null) {
                // The number of pre-built items is capped by the constant. With a cap of 10, a
                // 25-entry page builds 10 items and a 4-entry page builds 4.
                silentScrollController.defaultItemCount = voteRanking.Count > Constants.CREATE_DETAULT_ITEM_COUNT ? Constants.CREATE_DETAULT_ITEM_COUNT : voteRanking.Count;
                silentScrollController.CreatDefaultItem ();
            }
            // The initial load is treated as page 1, so the prev arrow starts hidden.
            currentPageNum = 1;
            SetPrevNextBtnActive ();
        }

        private void BackBtnClickHandle(){
           ViewController.GetInstance().Back(null, true);
        }

		void OwnRankingBtnClickHandler(){
            GameObject obj = GameObjectFactory.Create ("Game/Main/Ranking/Prefab/RankingVoteOwnDetail", Game.Common.Scene.SceneConstant.UIContainer.transform);
		}

		void RankingRewardBtnClickHandler(){
			GameObject cObj = Game.Common.Factory.GameObjectFactory.Create  ("Game/Common/Prefab/WebViewDlg", Game.Common.Scene.SceneConstant.UIContainer.transform);
			WebViewDlg cs = cObj.GetComponent<WebViewDlg> ();
			cs.OpenUrl (PlayerDataGetter.GetVoteRankingInfo ().reward_url, LanguageJP.WEBVIEW_TITLE_RANKING_REWARD);
        }
			
		/// <summary>
		/// 矢印のボタンの状態を決める
		/// </summary>
		void SetPrevNextBtnActive(){
			// On page 1 there is nothing before, so prev is hidden.
			if (currentPageNum == 1) {
                prevBtn.gameObject.SetActive (false);
			} else {
                prevBtn.gameObject.SetActive (true);
			}
            // Next is shown only while the current page is below the total. With a total of 3,
            // page 1 shows only next, page 2 shows both arrows, and page 3 shows only prev.
            int totalPage = PlayerDataGetter.GetVoteRankingTotalPage ();
			if (currentPageNum < totalPage ) {
                nextBtn.gameObject.SetActive (true);
			} else {
                nextBtn.gameObject.SetActive (false);
			}
		}

		void PrevBtnClickHandler(){
            // The counter moves before the request is sent, so PagingRankingListFinish computes
            // the arrow state for the page that was requested. Each click adds a new logic
            // component.
            currentPageNum -= 1;
            BELRankingListLogic al = gameObject.AddComponent<BELRankingListLogic>();
            al.mode=3;
            al.pageNo = currentPageNum;
            al.functionDel = PagingRankingListFinish;
            al.launch=true;
		}

		void NextBtnClickHandler(){
            currentPageNum += 1;
            BELRankingListLogic al = gameObject.AddComponent<BELRankingListLogic>();
            al.mode=3;
            al.pageNo = currentPageNum;
            al.functionDel = PagingRankingListFinish;
            al.launch=true;
		}
			
		/// <summary>
		/// This callback does not check succeed. It always redraws from whatever the vote ranking
		/// dictionary currently holds and then refreshes the arrows.
		/// </summary>
		void PagingRankingListFinish(bool succeed, object obj)
		{
			List<VoteRanking> voteRanking = new List<VoteRanking> ();
			Dictionary<int,VoteRanking> tempDictionary = PlayerDataGetter.GetVoteRankingDictionary ();
            foreach (KeyValuePair<int,VoteRanking> kv in tempDictionary) {
                voteRanking.Add (kv.Value);
            }
            // This repeats SetData's grid rebuild, but it leaves the own-ranking button and the
            // page number untouched.
            SetArrowBtn (grid, voteRanking.Count, width, 3);
            ItemControllerRankingVote temp = grid.GetComponent<ItemControllerRankingVote> ();
            if (temp != null) {
                temp.SetData (Game.Common.GlobalData.RankingDataType.VoteRankingData, voteRanking);
            }
            InfiniteScroll silentScrollController = grid.GetComponent<InfiniteScroll> ();
            if (silentScrollController != null) {
                silentScrollController.defaultItemCount = voteRanking.Count > Constants.CREATE_DETAULT_ITEM_COUNT ? Constants.CREATE_DETAULT_ITEM_COUNT : voteRanking.Count;
                silentScrollController.CreatDefaultItem ();
            }
            SetPrevNextBtnActive ();

		}

		/// <summary>
		/// The shared header is shown each time this view becomes active, including when another
		/// view is popped back to reveal it.
		/// </summary>
		void OnEnable(){
            Game.Common.Scene.SceneConstant.sceneContainer.header.Show ();
		}

		/// <summary>
		/// This removes exactly the listeners that Start added.
		/// </summary>
		void OnDestroy(){
			backBtn.onClick.RemoveListener (BackBtnClickHandle);
			prevBtn.onClick.RemoveListener (PrevBtnClickHandler);
			nextBtn.onClick.RemoveListener (NextBtnClickHandler);
            ownRankingBtn.onClick.RemoveListener (OwnRankingBtnClickHandler);
            rankingRewardBtn.onClick.RemoveListener (RankingRewardBtnClickHandler);
		}
   }
}
