/*
 * Shows a row of up to four candidates for the current ranking vote, taken from the entry-player
 * dictionary held by PlayerDataGetter. The player can vote for one, draw a new batch, read the
 * voting rules in a web view, or go back. Candidates move between two lists: entryPlayerList is
 * the pool not yet shown, tempList is the batch on screen, and tempGameObjectList holds the
 * thumbnails built for that batch. Start fills the pool and shows the first batch. After a vote
 * the batch is topped up from the pool, or refetched from the server once pool and batch together
 * fall below four. With four or fewer candidates all of them are shown at once and no new batch
 * can be drawn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Popup;
using Game.Common.Factory;
using Game.Main.Ranking;
using Game.Common.Language;
using Game.Common.View;
using Game.Common.Scene;

namespace Game.Main.Ranking
{
    public class RankingVote : MonoBehaviour
    {
        /// <summary>
        /// 物品列表
        /// </summary>
        public GameObject grid;
        /// <summary>
        /// 返回按钮
        /// </summary>
        public Button backBtn;
        /// <summary>
        /// 换一批按钮
        /// </summary>
        public Button refreshBtn;
        /// <summary>
        /// 投票方法按钮
        /// </summary>
        public Button voteWayBtn;
        /// <summary>
        /// 是否是资料不足
        /// </summary>
        private bool isLackUser;
        /// <summary>
        /// 候选人列表
        /// </summary>
        private List<EntryPlayer> entryPlayerList = new List<EntryPlayer>();
        /// <summary>
        /// Candidates currently on screen; ShowItemData fills it up to four and builds one
        /// thumbnail per entry.
        /// </summary>
        private List<EntryPlayer> tempList = new List<EntryPlayer>();
        /// <summary>
        /// Thumbnails created for tempList, kept so they can be destroyed before the row is
        /// rebuilt.
        /// </summary>
        private List<GameObject> tempGameObjectList = new List<GameObject>();

        /// <summary>
        /// 每个元素宽度
        /// </summary>
        float itemWidth = 260f;
        /// <summary>
        /// 元素间间隔
        /// </summary>
        float itemSpace = 13f;
        void Start()
        {
            // More than four candidates allows random batches of four; with four or fewer
            // isLackUser is set and every candidate is shown together.
            if(PlayerDataGetter.GetEntryPlayerDictionary().Count > 4)
            {
                isLackUser = false;
            }
            else
            {
                isLackUser = true;
            }            

            if(isLackUser)
            {
                // In the short case the button component is disabled and never gets a listener, so
                // clicks do nothing.
                refreshBtn.enabled = false;
            }
            else
            {
                refreshBtn.enabled = true;
                refreshBtn.onClick.AddListener(RefreshBtnClickHandler);
            }            
            backBtn.onClick.AddListener(BackBtnClickHandler);
            voteWayBtn.onClick.AddListener(VoteWayBtnClickHandler);

            // The pool must be filled before ShowItemData draws from it.
            InitEntryPlayerListData();
            ShowItemData();
        }

        private void BackBtnClickHandler()
        {
            ViewController.GetInstance().Back();
        }

        /// <summary>
        /// Destroys the shown thumbnails and empties the batch. If the pool still holds at least
        /// four candidates it draws again at once; otherwise it requests a new vote list and draws
        /// in GetVoteListFinish. ShowItemData and DoVoteFinish also call this when too few
        /// candidates remain.
        /// </summary>
        private void RefreshBtnClickHandler()
        {
            foreach(GameObject go in tempGameObjectList)
            {
                Destroy(go);
            }
            tempGameObjectList.Clear();

            for(int i = tempList.Count - 1; i >= 0; i--)
            {
                tempList.RemoveAt(i);
            }
            tempList.Clear();

            if(entryPlayerList.Count < 4)
            {
                //拉数据
                BELVoteListLogic voteList = gameObject.AddComponent<BELVoteListLogic>() as BELVoteListLogic;
                // The request component is added to this object and started by setting launch; its
                // result comes back through functionDel.
                voteList.functionDel = GetVoteListFinish;
                voteList.launch = true;
            }
            else
            {
                ShowItemData();
            }            
        }

        private void GetVoteListFinish(bool succeed,object obj)
        {
            if(succeed)
            {
                Debuger.Log("data refresh succeed...");
                // Rebuilds the pool from the refreshed dictionary and re-applies the over-four
                // rule from Start. When succeed is false nothing is redrawn.
                InitEntryPlayerListData();
                isLackUser = entryPlayerList.Count <= 4;
                ShowItemData();
            }
        }

        /// <summary>
        /// Replaces the pool with every value in the entry-player dictionary, so candidates shown
        /// before come back as well; the order follows dictionary enumeration.
        /// </summary>
        private void InitEntryPlayerListData()
        {
            for(int i = entryPlayerList.Count - 1; i >= 0 ; i--)
            {
                entryPlayerList.RemoveAt(i);
            }
            entryPlayerList.Clear();

            Dictionary<int, EntryPlayer> entryPlayerDictionary = PlayerDataGetter.GetEntryPlayerDictionary();

            foreach(KeyValuePair<int, EntryPlayer> kvp in entryPlayerDictionary)
            {
                entryPlayerList.Add(kvp.Value);
            }
        }

        private void VoteWayBtnClickHandler()
        {
            GameObject dialogGameObject = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg",SceneConstant.UIContainer.transform);
            WebViewDlg webViewDlg = dialogGameObject.GetComponent<WebViewDlg>();
            // Opens the vote description URL from the current vote ranking info in a web view
            // dialog placed under the UI container.
            webViewDlg.OpenUrl(PlayerDataGetter.GetVoteRankingInfo().vote_description_url,LanguageJP.WEBVIEW_TITLE_RANKING_VOTE_DES);
        }

        private void ShowItemData()
        {
            // Short case: the whole pool joins the batch and the pool is emptied. Later calls
            // therefore add nothing new and only redraw what is left in tempList.
            if(isLackUser)
            {
                foreach(EntryPlayer player in entryPlayerList)
                {
                    tempList.Add(player);
                }

                for(int i = entryPlayerList.Count - 1; i >=0 ; i--)
                {
                    entryPlayerList.RemoveAt(i);
                }
            }
            else
            {
                // If pool plus batch cannot make four, a refresh starts instead. Returning here
                // keeps the fill loop below from running when it could not reach four.
                if(entryPlayerList.Count + tempList.Count < 4)
                {
                    RefreshBtnClickHandler();
                    return;
                }                

                while(tempList.Count < 4)
                {
                    // Range with int bounds excludes the upper one, so any pool index can be
                    // picked. countTemp counts batch members with a different player_id, so it
                    // equals tempList.Count only when the pick is not already shown. An accepted
                    // pick leaves the pool: with three shown and five in the pool, one pass adds
                    // one and leaves four.
                    int position = UnityEngine.Random.Range(0,entryPlayerList.Count);
                    EntryPlayer tempPlayer = entryPlayerList[position];
                    int countTemp = 0;
                    foreach(EntryPlayer player in tempList)
                    {
                        if(player.player_id == tempPlayer.player_id)
                        {
                            continue;
                        }
                        countTemp ++;
                    }

                    if(countTemp == tempList.Count)
                    {
                        tempList.Add(tempPlayer);                        
                        entryPlayerList.Remove(tempPlayer);
                    }                
                }
            }

            // Each thumbnail reports its vote confirmation to VoteItemClickHandler.
            foreach(EntryPlayer player in tempList)
            {
                GameObject itemGameObject = GameObjectFactory.Create("Game/Main/Ranking/Prefab/RankingVoteThumb",grid.transform);
                RankingVoteThumb thumb = itemGameObject.GetComponent<RankingVoteThumb>();

                thumb.SetData(player);
                thumb.confirmClicked = VoteItemClickHandler;
                tempGameObjectList.Add(itemGameObject);
            }

            // Fits the grid width to the batch and keeps its height: four items give 260*4 + 13*3
            // = 1079 units.
            grid.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(
                itemWidth * tempList.Count + itemSpace*(tempList.Count - 1),
                grid.GetComponent<RectTransform>().rect.height
                );

            
        }

        /// <summary>
        /// Sends a vote for this candidate in the current ranking. The candidate is dropped from
        /// both lists right away, before the server answers, so the redraw in DoVoteFinish leaves
        /// them out.
        /// </summary>
        private void VoteItemClickHandler(EntryPlayer entry)
        {
            VoteRankingInfo voteRankingInfo = PlayerDataGetter.GetVoteRankingInfo();
            BELDoVoteLogic doVote = gameObject.AddComponent<BELDoVoteLogic>() as BELDoVoteLogic;
            doVote.rankingid = voteRankingInfo.m_ranking_id;
            doVote.playerid = entry.player_id;
            doVote.functionDel = DoVoteFinish;
            doVote.launch = true;

            entryPlayerList.Remove(entry);
            tempList.Remove(entry);
        }

        private void DoVoteFinish(bool succeed,object obj)
        {
            BELResponse response = obj as BELResponse;
            if(succeed)
            {
                // A non-zero reward opens the success dialog with the amount and the daily reward
                // count, then updates the header money from the returned player data.
                if(response.API_INFO.get_money != 0)
                {
                    GameObject dialogGameObject = GameObjectFactory.Create("Game/Main/Ranking/Prefab/VoteSuccessDlg",SceneConstant.UIContainer.transform);
                    VoteSuccessDlg voteSuccess = dialogGameObject.GetComponent<VoteSuccessDlg>();
                    voteSuccess.SetData(response.API_INFO.get_money,response.API_INFO.reward_times_a_day);
                    SceneConstant.sceneContainer.header.SetMoneyNum(response.UPDATE_INFO.player.money);
                }
                else
                {
                    Debuger.Log("do vote get no money...");
                }
                
                //如果人数满足4人继续删除一个，否则拉数据
                if(entryPlayerList.Count+ tempList.Count < 4 && !isLackUser)
                {
                    RefreshBtnClickHandler();
                }
                else
                {
                    // RemoveOneItem redraws the row. ShowItemData then refills the batch to four,
                    // or in the short case shows only the candidates still left.
                    RemoveOneItem();                    
                }
            }
        }

        /// <summary>
        /// Unlike a refresh, tempList is kept, so candidates still on screen stay in the row.
        /// </summary>
        private void RemoveOneItem()
        {
            //刷新界面
            foreach(GameObject go in tempGameObjectList)
            {
                Destroy(go);
            }
            tempGameObjectList.Clear();

            ShowItemData();            
        }

        void OnEnable()
        {
            // Shows the shared header whenever this view becomes enabled.
            SceneConstant.sceneContainer.header.Show();
        }

        void OnDestroy()
        {
            // Removes the listeners added in Start.
            backBtn.onClick.RemoveListener(BackBtnClickHandler);
            refreshBtn.onClick.RemoveListener(RefreshBtnClickHandler);
            voteWayBtn.onClick.RemoveListener(VoteWayBtnClickHandler);
        }
    }
}
