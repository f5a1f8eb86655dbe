/*
 * Shows a paged ranking list for the current event. Start loads the event, sets the title and adds
 * a BELEventRankingLogic component whose callback, GetEventRankingFinish, fills the scrolling grid
 * from PlayerDataGetter's ranking dictionary and updates the page buttons. The prev and next
 * handlers change currentPageNum and add another request component with that page, so every page
 * change goes back through the same callback. Button listeners are attached only after the first
 * successful response and are removed in OnDestroy.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.MasterEntities;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.ConstDef;
using Game.Common.Language;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.View;
using Game.Common.Scroll;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game.Events.Ranking
{
	public class EventRanking : GridDisplay
	{
		/// <summary> 戻るボタン </summary>
		public Button backBtn;

		/// <summary> タイトル </summary>
		public Text title;

		/// <summary> 自分のランキング </summary>
		public Button oneSelfRankingBtn;

		/// <summary> 自分のランキングボタン非表示 </summary>
		public GameObject oneSelfNotActive;

		/// <summary> ランキング報酬 </summary>
		public Button getRewardBtn;

		/// <summary> 前へボタン </summary>
		public Button prevBtn;

		/// <summary> 次へボタン </summary>
		public Button nextBtn;

		/// <summary> スクロールグリッド </summary>
		public GameObject grid;

		private MEvents events;

		/// <summary>
		/// Set after the first successful response so that listeners are added only once; otherwise
		/// each page change would add another copy of every handler.
		/// </summary>
		private bool isSelfRankingBtnOK = false;

		/// <summary>
		/// One-based page number sent with page requests; the request from Start sets no pageNum.
		/// </summary>
		private int currentPageNum = 1;

		private List<GameObject> tempList = new List<GameObject>();

		private float width = 320f;

		private float height = 380f;

		private void Start()
		{
			events = Game.Events.Avatar.EventInstance.GetInstance().GetEvent();

			Game.Events.Avatar.EventInstance.GetInstance().CreateBgSprite(transform);

			title.text = string.Format(LanguageJP.EVENT_RANKING_TITLE, events.title);

			// The request is set up through fields on a new component; launch is set last, after
			// the event id and callback it uses.
			BELEventRankingLogic eventRanking = gameObject.AddComponent<BELEventRankingLogic>();
			eventRanking.eventId = events.id;
			eventRanking.functionDel = GetEventRankingFinish;
			eventRanking.launch = true;
		}

		private void AddClickHand()
		{
			backBtn.onClick.AddListener(BackBtnClickHandle);

			Dictionary<int, EventCharacter> eventCharacterDictionary = PlayerDataGetter.GetEventCharacterDictionary();

			// With no event characters, the own-ranking button is disabled, its overlay is shown
			// and no click listener is added.
			if (eventCharacterDictionary == null || eventCharacterDictionary.Count == 0)
			{
				oneSelfRankingBtn.enabled = false;
				oneSelfNotActive.SetActive(true);
			}
			else
			{
				oneSelfRankingBtn.enabled = true;
				oneSelfNotActive.SetActive(false);
				oneSelfRankingBtn.onClick.AddListener(OneselfRankingBtnClickHandler);
			}

			getRewardBtn.onClick.AddListener(RankingRewardBtnClickHandler);

			prevBtn.onClick.AddListener(PrevBtnClickHandler);

			nextBtn.onClick.AddListener(NextBtnClickHandler);
		}

		private void GetEventRankingFinish(bool succeed, object obj)
		{
			// On failure nothing changes: the grid and page buttons keep their previous state.
			if (succeed)
			{
				if (!isSelfRankingBtnOK)
				{
					AddClickHand();
					isSelfRankingBtnOK = true;
				}

				List<EventRankingInfo> eventRankingList = new List<EventRankingInfo>();

				Dictionary<int, EventRankingInfo> eventRankingDictionary = PlayerDataGetter.GetEventRankingDictionary();

				if (eventRankingDictionary != null)
				{
					grid.SetActive(true);

					// Values are copied in the dictionary's enumeration order, and that order is
					// the order shown.
					foreach (KeyValuePair<int, EventRankingInfo> pair in eventRankingDictionary)
					{
						eventRankingList.Add(pair.Value);
					}

					SetArrowBtn(grid, eventRankingList.Count, width, 3);

					ItemControllerEventRanking itemCtrl = grid.GetComponent<ItemControllerEventRanking>();

					if (itemCtrl != null)
					{
						// SetData runs before the scroll creates its items, so the controller's
						// count and entries match this page.
						itemCtrl.SetData(events, eventRankingList);
					}

					InfiniteScroll scroll = grid.GetComponent<InfiniteScroll>();

					if (scroll != null)
					{
						// The number of items created is capped by the constant; for example, 2
						// entries give 2 items whenever the constant is larger.
						scroll.defaultItemCount = eventRankingList.Count > Constants.CREATE_DETAULT_ITEM_COUNT ? Constants.CREATE_DETAULT_ITEM_COUNT : eventRankingList.Count;
						scroll.CreatDefaultItem();
					}
				}
				else
				{
					grid.SetActive(false);
				}

				SetPrevNextBtnActive();
			}
		}

		private void SetPrevNextBtnActive()
		{
			// Prev is hidden on page 1, and next is shown only while pages remain; with 3 total
			// pages, page 3 hides next, and a total of 0 or 1 hides it on page 1.
			if (currentPageNum == 1)
			{
				prevBtn.gameObject.SetActive(false);
			}
			else
			{
				prevBtn.gameObject.SetActive(true);
			}

			int totalPage = PlayerDataGetter.GetEventRankingTotalPage();

			if (currentPageNum < totalPage)
			{
				nextBtn.gameObject.SetActive(true);
			}
			else
			{
				nextBtn.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// 前のぺージを見るボタン.
		/// </summary>
		private void PrevBtnClickHandler()
		{
			currentPageNum--;
			BELEventRankingLogic eventRanking = gameObject.AddComponent<BELEventRankingLogic>();
			eventRanking.eventId = events.id;
			eventRanking.pageNum = currentPageNum;
			eventRanking.functionDel = GetEventRankingFinish;
			eventRanking.launch = true;
		}

		/// <summary>
		/// 次のぺージを見るボタン.
		/// </summary>
		private void NextBtnClickHandler()
		{
			currentPageNum++;
			BELEventRankingLogic eventRanking = gameObject.AddComponent<BELEventRankingLogic>();
			eventRanking.eventId = events.id;
			eventRanking.pageNum = currentPageNum;
			eventRanking.functionDel = GetEventRankingFinish;
			eventRanking.launch = true;
		}

		/// <summary>
		/// 戻るボタンハンドラ.
		/// </summary>
		private void BackBtnClickHandle()
		{
			ViewController.GetInstance().Back(null, true);
		}

		/// <summary>
		/// 「自分のランキング」ボタン.
		/// </summary>
		private void OneselfRankingBtnClickHandler()
		{
			GameObject thumbControllerObj = GameObjectFactory.Create("Game/Events/Ranking/Prefab/EventRankingOwnDetail", SceneConstant.UIContainer.transform);
		}

		/// <summary>
		/// 「ランキング報酬」ボタン.
		/// </summary>
		private void RankingRewardBtnClickHandler()
		{
			GameObject webViewObj = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);
			WebViewDlg webView = webViewObj.GetComponent<WebViewDlg>();
			webView.OpenUrl(events.reward_url, LanguageJP.WEBVIEW_TITLE_RANKING_REWARD);
		}

		private void OnDestroy()
		{
			backBtn.onClick.RemoveListener(BackBtnClickHandle);

			// RemoveAllListeners covers both cases, since the click listener is added only when
			// event characters exist.
			oneSelfRankingBtn.onClick.RemoveAllListeners();

			getRewardBtn.onClick.RemoveListener(RankingRewardBtnClickHandler);

			prevBtn.onClick.RemoveListener(PrevBtnClickHandler);

			nextBtn.onClick.RemoveListener(NextBtnClickHandler);
		}
	}
}
