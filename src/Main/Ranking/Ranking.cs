/*
 * Builds the ranking page: buttons are wired in Start and a ranking list request is launched, and
 * only a successful reply builds the page. On success the current-month tab prefab is created in
 * tabContainer, the vote banner and vote button listener are chosen from the vote period, the
 * paging buttons are set, and clicks are allowed after 0.5 seconds. Prev/Next change the active
 * tab's own page counter, send a request for that page and, on reply, reload the tab component and
 * refresh the buttons. SwitchTabHandler replaces the tab prefab by name. The tab components and
 * RankingThumb read currentRankingDataType and canClick from this object.
 */
using Game.Common.Api.BusinessEntities;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.ConstDef;
using Game.Common.Language;
using Game.Common.Scene;
using Game.Common.View;
using UnityEngine;
using Game.Api.Model.PlayerSignIn;
using UnityEngine.UI;
using System;
using Game.Util;

namespace Game.Main.Ranking
{
    /// <summary>
    /// ページランキング
    /// </summary>
    public class Ranking : MonoBehaviour
    {
        public Button backBtn;                                              // 戻るボタン
        public Button myRankingBtn;                                            // ファン人数ボタン
        /// <summary>
        /// Gets no listener in Start: SetDefaultData attaches one of two vote handlers depending on
        /// the vote period, which is why OnDestroy clears it with RemoveAllListeners.
        /// </summary>
        public Button voteRankingBtn;                                          // タレント投票ボタン

        public Button prevBtn;                                                  // ページ送りの前ボタン
        public Button nextBtn;                                                  // ページ送りの後ボタン
        /// <summary>
        /// Parent for the animated vote banner prefab created in SetDefaultData.
        /// </summary>
        public GameObject tipTextContainer;                                     // グランプリ
        public Transform tabContainer;                                          // タブのコンテナ

        /// <summary>
        /// The single live tab prefab; SwitchTabHandler destroys it before creating the next, and
        /// the paging callback looks up its tab component.
        /// </summary>
        private GameObject currentTab;                                          // 現在のタブ

        /// <summary>
        /// Chooses which page counter the paging handlers move and which tab component
        /// PagingRankingListFinish reloads; tab components also pass it on to
        /// ItemControllerRanking.
        /// </summary>
        [HideInInspector]
        public RankingDataType currentRankingDataType = RankingDataType.MonthlyRankingData;             // 現在のランキングタブ

        /// <summary>
        /// False while a tab is being replaced, set true 0.5 seconds after the page or a tab
        /// starts; RankingThumb refuses to open fan detail popups while it is false.
        /// </summary>
        [HideInInspector]
        public bool canClick;                                                   // 許可ボタンを押し、フラグ

        private VoteRankingInfo voteRankingInfo;                                // タレント投票ランスのData
        /// <summary>
        /// Monthly tab page, 1-based; set to 1 both when the request is sent and when default data
        /// is built.
        /// </summary>
        private int currentPageNum;                                             // 現在のページ番号
        /// <summary>
        /// Total tab page, kept separately so each tab keeps its own position; starts at 0 and
        /// becomes 1 the first time the Total tab opens.
        /// </summary>
        private int totalPageNum;                                               // 総合のページ番号

        #region DataフィールドInit
        /// <summary>
        /// Only the back, own-ranking and paging buttons are wired here; the vote button waits for
        /// the ranking data.
        /// </summary>
        void Start()
        {
            backBtn.onClick.AddListener(BackBtnClickHandler);
            myRankingBtn.onClick.AddListener(MyRankingBtnClickHandler);
            prevBtn.onClick.AddListener(PrevBtnClickHandler);
            nextBtn.onClick.AddListener(NextBtnClickHandler);
            SendRankingListApi();
        }

        /// <summary>
        /// 現在のランキングデータを取得
        /// </summary>
        private void SendRankingListApi()
        {
            // Each request adds a new BELRankingListLogic component to this GameObject; the
            // callback is attached before launch is set, and no mode or pageNo is given, unlike
            // the paging requests.
            BELRankingListLogic bELGeneralAPILogic = gameObject.AddComponent<BELRankingListLogic>();
            bELGeneralAPILogic.functionDel += GetRankingListFinish;
            bELGeneralAPILogic.launch = true; ;
            // 現在のページ番号
            currentPageNum = 1;
        }

        /// <summary>
        /// 現在のデータを取得
        /// </summary>
        /// <param name="succeed">処理成功失敗フラグ</param>
        /// <param name="data"></param>
        private void GetRankingListFinish(bool succeed, System.Object data)
        {
            // On failure nothing is built: no tab, no banner, no paging buttons, and canClick
            // stays false because SetCanClick is never scheduled.
            if(succeed)
            {
                SetDefaultData();
            }
        }

        /// <summary>
        /// デフォルトデータ
        /// </summary>
        private void SetDefaultData()
        {
            //タブ毎月ランキング
            currentTab = GameObjectFactory.Create("Game/Main/Ranking/Prefab/RankingCurrentMonth", tabContainer);
            // LoadData hands this page to the tab so it can read currentRankingDataType and later
            // set canClick.
            RankingCurrentMonth mRanking = currentTab.GetComponent<RankingCurrentMonth>();
            mRanking.LoadData(this);

            // 現在のページ番号
            currentPageNum = 1;
            // 現在タブ
            currentRankingDataType = RankingDataType.MonthlyRankingData;


            // ページ変更ボタンは操作可能の場合、ON
            int totalPage = PlayerDataGetter.GetTotalRankingPage();
            // Uses the total ranking page count; SetPrevNextBtnActive below sets nextBtn again
            // from the monthly page count, because the type is Monthly at that point.
            if (totalPage > currentPageNum)
            {
                nextBtn.gameObject.SetActive(true);
            }
            // タレント投票ラービングオブジェクトを取得
            voteRankingInfo = PlayerDataGetter.GetVoteRankingInfo();
            // データあり
            if (voteRankingInfo != null)
            {
                // Timestamps are turned into DateTime values and compared with local now. Example:
                // start 10:00, vote_end_at 18:00, end_at 20:00. At 12:00 the voting banner and
                // handler are used, at 19:00 the result banner and handler, and outside both
                // ranges neither is added, but the button stays visible.
                DateTime Nowdate = DateTime.Now;
                // 投票期間開始時間
                DateTime voteStartat = DateTimeUtil.TimestampToDateTime(voteRankingInfo.start_at);
                // 投票期間終了時間
                DateTime voteEndat = DateTimeUtil.TimestampToDateTime(voteRankingInfo.end_at);
                // 投票締切り時間
                DateTime voteEndVoteat = DateTimeUtil.TimestampToDateTime(voteRankingInfo.vote_end_at);
                // 投票期間中の場合
                if (Nowdate > voteStartat && Nowdate < voteEndVoteat)
                {
                    // タレント投票中ラービングオブジェクト
                    GameObjectFactory.Create("Game/Main/Ranking/Prefab/IconRankingAnima", tipTextContainer.transform);
                    // The listener is added on each successful initial load, and only here or in
                    // the result branch.
                    voteRankingBtn.onClick.AddListener(VoteRankingBtnForVoteTopClickHandler);
                }
                else if (Nowdate >= voteEndVoteat && Nowdate < voteEndat)
                {
                    // タレント投票結果発表中ラービングオブジェクト
                    GameObjectFactory.Create("Game/Main/Ranking/Prefab/IconRankingResultAnima", tipTextContainer.transform);
                    // From vote_end_at (inclusive) until end_at the button opens the results page
                    // instead of the voting page.
                    voteRankingBtn.onClick.AddListener(VoteRankingBtnForVoteResultClickHandler);
                }
            }
            else
            {
                // Looks the button up by scene name rather than through voteRankingBtn;
                // GameObject.Find returns only active objects, so an already hidden button is
                // skipped.
                if (GameObject.Find("VoteRankingBtn") != null)
                {
                    GameObject.Find("VoteRankingBtn").SetActive(false);
                }
            }
            // ページ変更ボタン表示
            SetPrevNextBtnActive();
            // 次の操作可能ので処理0.5秒延長
            Invoke("SetCanClick", 0.5F);
        }

        /// <summary>
        /// クリック操作を許可
        /// </summary>
        private void SetCanClick()
        {
            // Called by name through Invoke, so renaming the method breaks the delayed unlock.
            canClick = true;
        }
        #endregion

        #region クリック処理

        /// <summary>
        /// 戻るボタン
        /// </summary>
        private void BackBtnClickHandler()
        {
            // 1個前のページに戻り
            ViewController.GetInstance().Back(null, true);
        }

        /// <summary>
        /// 現在のファン数ボタン
        /// </summary>
        private void MyRankingBtnClickHandler()
        {
            // 現在のファン数ラービング
            GameObject rankingFansOwnDetailObj = GameObjectFactory.Create("Game/Main/Ranking/Prefab/RankingFansOwnDetail", SceneConstant.UIContainer.transform);
        }

        /// <summary>
        /// タレント投票ランキングタグ、またタレントページへ移痕
        /// </summary>
        private void VoteRankingBtnForVoteTopClickHandler()
        {
            // スタック方法で遷移する、ハードウェアバックボタンを押すと、前ページに戻る
            GameObject rankingVoteTopObj = StackViewFactory.Create("Game/Main/Ranking/Prefab/RankingVoteTop", SceneConstant.sceneContainer.pageContainer, true).gameObject;
        }

        /// <summary>
        /// タレント投票ランキングタグ、またタレント投票結果ページへ移痕
        /// </summary>
        private void VoteRankingBtnForVoteResultClickHandler()
        {
            // スタック方法で遷移する、ハードウェアバックボタンを押すと、前ページに戻る
            StackViewFactory.Create("Game/Main/Ranking/Prefab/RankingVoteResult", SceneConstant.sceneContainer.pageContainer, true);
        }
        
        /// <summary>
        /// PEVボタン
        /// </summary>
        private void PrevBtnClickHandler()
        {
            // ページ番号
            int pageNo = 0;

            // The counter of the active tab is changed before the request is sent. Example:
            // monthly on page 3 becomes currentPageNum 2 and requests pageNo 2 with mode
            // (int)MonthlyRankingData.
            switch (currentRankingDataType)
            {
                case RankingDataType.MonthlyRankingData:
                    currentPageNum--;
                    pageNo = currentPageNum;
                    break;
                case RankingDataType.TotalRankingData:
                    totalPageNum--;
                    pageNo = totalPageNum;
                    break;
            }


            // ランキングデータを取得
            BELRankingListLogic bELRankingListLogic = gameObject.AddComponent<BELRankingListLogic>();
            // 現在のタブ
            bELRankingListLogic.mode = (int)currentRankingDataType;
            // ページ番号
            bELRankingListLogic.pageNo = pageNo;
            // The paging reply goes to PagingRankingListFinish, which reloads the existing tab
            // instead of creating a new one.
            bELRankingListLogic.functionDel += PagingRankingListFinish;
            bELRankingListLogic.launch = true;
            
        }

        /// <summary>
        /// NEXTボタン
        /// </summary>
        private void NextBtnClickHandler()
        {
            // ページ番号
            int pageNo = 0;

            // Mirror of the Prev handler. Example: total on page 1 becomes totalPageNum 2 and
            // requests pageNo 2 with mode (int)TotalRankingData.
            switch (currentRankingDataType)
            {
                case RankingDataType.MonthlyRankingData:
                    currentPageNum++;
                    pageNo = currentPageNum;
                    break;
                case RankingDataType.TotalRankingData:
                    totalPageNum++;
                    pageNo = totalPageNum;
                    break;
            }


            // ランキングデータを取得
            BELRankingListLogic bELRankingListLogic = gameObject.AddComponent<BELRankingListLogic>();
            // 現在のタブ
            bELRankingListLogic.mode = (int)currentRankingDataType;
            // ページ番号
            bELRankingListLogic.pageNo = pageNo;
            bELRankingListLogic.functionDel += PagingRankingListFinish;
            bELRankingListLogic.launch = true;
        }

        /// <summary>
        /// 前へ、後ボタン処理の後処理
        /// </summary>
        /// <param name="succeed"></param>
        /// <param name="data"></param>
        private void PagingRankingListFinish(bool succeed, System.Object data)
        {
            // The succeed flag is not checked; the active tab reloads from whatever
            // PlayerDataGetter holds and the buttons are reset from the counter already changed.
            switch (currentRankingDataType)
            {
                case RankingDataType.MonthlyRankingData:
                    RankingCurrentMonth mRanking = currentTab.GetComponent<RankingCurrentMonth>();
                    mRanking.LoadData(this);
                    break;
                case RankingDataType.TotalRankingData:
                    RankingTotal mTotalRanking = currentTab.GetComponent<RankingTotal>();
                    mTotalRanking.LoadData(this);
                    break;
            }

            // Refreshes button visibility for the new page number.
            SetPrevNextBtnActive();
        }

        /// <summary>
        /// タブの変更
        /// </summary>
        /// <param name="tabName">前ページのタブ名称</param>
        public void SwitchTabHandler(string tabName)
        {
            // 画面切り替えの間に操作可能ではない
            canClick = false;

            // Destroy takes effect at the end of the frame, so the old and new tab briefly exist
            // side by side.
            Destroy(currentTab);

            // Only the text before the first underscore is used, for both the prefab path and the
            // case in TabSwitch. Example: "Total_x" gives "Total" and loads ".../RankingTotal"; a
            // name with no underscore is used whole.
            char[] split = { '_' };
            currentTab = GameObjectFactory.Create("Game/Main/Ranking/Prefab/Ranking" + tabName.Split(split)[0], tabContainer);
            TabSwitch(currentTab, tabName.Split(split)[0]);
        }

        /// <summary>
        /// タブのスイッチ
        /// </summary>
        /// <param name="targetTab"></param>
        /// <param name="tabName"></param>
        private void TabSwitch(GameObject targetTab, string tabName)
        {
            // タブ名称は違う。タブのコンテナへタブを切替へ
            switch (tabName)
            {
                // Sets the type before LoadData so the tab's grid controller receives the right
                // one; a counter still at 0 is raised to the first page.
                case "CurrentMonth":
                    currentRankingDataType = RankingDataType.MonthlyRankingData;
                    RankingCurrentMonth mRanking = targetTab.GetComponent<RankingCurrentMonth>();
                    mRanking.LoadData(this);
                    if(currentPageNum == 0)
                    {
                        currentPageNum = 1;
                    }
                    break;
                // The first visit to Total turns totalPageNum from 0 into 1; later visits keep the
                // last page viewed.
                case "Total":
                    currentRankingDataType = RankingDataType.TotalRankingData;
                    RankingTotal mTotalRanking = targetTab.GetComponent<RankingTotal>();
                    mTotalRanking.LoadData(this);
                    if(totalPageNum == 0)
                    {
                        totalPageNum = 1;
                    }
                    break;
            }

            // ページ変更ボタン表示
            SetPrevNextBtnActive();
        }

        /// <summary>
        /// ページ変更ボタン表示
        /// </summary>
        private void SetPrevNextBtnActive()
        {
            // Prev is hidden on page 1 and Next is shown while the counter is below the page count
            // from PlayerDataGetter. Example: total pages 4 on page 4 shows Prev and hides Next;
            // on page 1 of 1 both are hidden.
            switch(currentRankingDataType)
            {
                case RankingDataType.MonthlyRankingData:
                    // 今月のランキングページ番号は１
                    if(currentPageNum == 1)
                    {
                        // 前ボタン非表示
                        prevBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        // 前ボタン表示
                        prevBtn.gameObject.SetActive(true);
                    }

                    // ネクストボタン、表示必要かどうかのフラグを取得
                    int showNExt = PlayerDataGetter.GetCurrentMonthRankingPage();
                    if (currentPageNum < showNExt)
                    {
                        nextBtn.gameObject.SetActive(true);
                    }
                    else
                    {
                        // ネクストボタン、不表示
                        nextBtn.gameObject.SetActive(false);
                    }
                    break;
                case RankingDataType.TotalRankingData:
                    // 総合ランキングページ番号は１
                    if(totalPageNum == 1)
                    {
                        // 前ボタン非表示
                        prevBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        // 前ボタン表示
                        prevBtn.gameObject.SetActive(true);
                    }

                    // ネクストボタン、表示必要かどうかのフラグを取得
                    int totalShowNext = PlayerDataGetter.GetTotalRankingPage();
                    if (totalPageNum < totalShowNext)
                    {
                        nextBtn.gameObject.SetActive(true);
                    }
                    else
                    {
                        // ネクストボタン、不表示
                        nextBtn.gameObject.SetActive(false);
                    }
                    break;
            }
        }
        #endregion

        #region システム
        void OnEnable()
        {
            // Shows the shared header every time the page becomes active, not only on first start.
            SceneConstant.sceneContainer.header.Show();
        }

        void OnDestroy()
        {
            backBtn.onClick.RemoveListener(BackBtnClickHandler);
            myRankingBtn.onClick.RemoveListener(MyRankingBtnClickHandler);
            // RemoveAllListeners is used because either vote handler, or none, may be attached.
            voteRankingBtn.onClick.RemoveAllListeners();
            prevBtn.onClick.RemoveListener(PrevBtnClickHandler);
            nextBtn.onClick.RemoveListener(NextBtnClickHandler);
        }
        #endregion
    }
}
