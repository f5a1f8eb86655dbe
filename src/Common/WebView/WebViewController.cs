/*
 * Opens an in-game web view and turns messages sent from the page into game navigation. Open
 * creates the WebViewObject with CreateView as its message callback, fits it to margins scaled
 * from a 1136x640 layout and loads the URL. CreateView reads a prefix such as "gacha:12" and opens
 * the matching dialog, page or external URL. Some cases finish later in callbacks such as
 * GachaListGetFinish and EventEntryCallBack.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Util;
using Game.Events.Avatar;
using Game.Main.Gacha;
using Game.Main.Shop;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Common.WebView
{
    public class WebViewController
    {
        public enum ViewEnum
        {
            GACHA,
            EVENT,
            LOGINBONUS,
            VOTERANKING,
            HTTP,
            HTTPS,
            REVIEW,
            SHOP,
        }

		/// <summary>
		/// Id of the news item that opened this view; the review case uses it as the reward id and
		/// as the suffix of the preference key.
		/// </summary>
		public int newInfoId;
        /// <summary>
        /// Set only when Open is given a parent; Close then destroys that parent instead of the web
        /// view object.
        /// </summary>
        private GameObject parent;
		private WebViewObject webViewObject;

		//お知らせからガチャを表示するため
        private int gachaId;

        public void Open(string url, GameObject parent = null)
		{
            webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
            if (parent != null)
            {
                this.parent = parent;
                webViewObject.transform.SetParent(parent.transform);
            }

			// Messages from the page reach CreateView.
			webViewObject.Init(CreateView, false);

			// Margins come from a 1136x640 reference: ratio scales by width, and extra splits the
			// leftover height. For example, 1136x852 gives ratio 1 and extra 106, so the margins
			// are left 110, top 226, right 100 and bottom 146.
			float ratio = (float)Screen.width / 1136f;

			float extra = ((float)Screen.height - 640f * ratio) / 2f;

			int left = (int)(110f * ratio);
			int top = (int)(120f * ratio + extra);
			int right = (int)(100f * ratio);
			int bottom = (int)(40f * ratio + extra);

            webViewObject.SetMargins(left, top, right, bottom);
            webViewObject.SetVisibility(true);
			// A random query value is appended, so each call requests a different URL.
			webViewObject.LoadURL(url + "?random=" + UnityEngine.Random.Range(int.MinValue, int.MaxValue));
		}

		public void Close()
        {
            // The web view object is a child of the parent when one was given, so destroying the
            // parent removes both.
            if (parent != null)
            {
                UnityEngine.Object.Destroy(parent);
            }
            else
            {
                UnityEngine.Object.Destroy(webViewObject.gameObject);
            }
        }

        public ViewEnum SplitParam(string param)
		{
			string viewStr = param;
			if (!string.IsNullOrEmpty(param) && param.IndexOf(":") != -1)
			{
				viewStr = param.Substring(0, param.IndexOf(":"));
			}
			return (ViewEnum)Enum.Parse(typeof(ViewEnum), viewStr.ToUpper());
		}

        public void CreateView(string message)
		{
			if (string.IsNullOrEmpty(message))
			{
				return;
			}

            ViewEnum viewEnum = SplitParam(message);
			switch (viewEnum)
			{
				case ViewEnum.GACHA:
					// "gacha:12" sets gachaId to 12; without a colon, the previous gachaId is
					// kept. The page opens later, in GachaListGetFinish.
					if (message.Contains(":"))
					{
						gachaId = Convert.ToInt32(message.Split(':')[1]);
					}
					BELGachaListGetLogic bELGachaListGetLogic = SceneConstant.UIContainer.AddComponent<BELGachaListGetLogic>();
					bELGachaListGetLogic.functionDel = GachaListGetFinish;
					bELGachaListGetLogic.launch = true;
                    Close();
					break;

				case ViewEnum.EVENT:
					// The event's current effect status picks the target page in EventWebView.
					int eventStatus = EventInstance.GetInstance().GetEventEffectStatus();

                    EventWebView(eventStatus);
                    Close();
					break;

				case ViewEnum.LOGINBONUS:
					GameObjectFactory.Create("Game/Main/Present/Prefab/LoginBonusDlg", SceneConstant.UIContainer.transform);
                    Close();
					break;

				case ViewEnum.VOTERANKING:
					StackViewFactory.Create("Game/Main/Ranking/Prefab/RankingVoteResult", SceneConstant.sceneContainer.pageContainer, true);
                    Close();
					break;

				// HTTP and HTTPS links open in the external browser and leave the web view open;
				// HTTPS also appends the device id as did.
				case ViewEnum.HTTP:
					Application.OpenURL(message);
					break;

				case ViewEnum.HTTPS:
					Application.OpenURL(message + "?did=" + PlayerDataGetter.GetPlayer().device_id);
					break;

				case ViewEnum.REVIEW:
					// Marks this news item's review flag in PlayerPrefs once, then starts the
					// review reward logic and opens the store.
					if (PlayerPrefs.GetInt("news_review_" + newInfoId, 0) == 0){
						PlayerPrefs.SetInt("news_review_" + newInfoId, 1);
					}

					BELReviewRewardLogic bELReviewRewardLogic = SceneConstant.UIContainer.AddComponent<BELReviewRewardLogic>();
					bELReviewRewardLogic.infoId = newInfoId;
					bELReviewRewardLogic.launch = true;

					AppManager.GetInstance().OpenAppStoreNotRestart();

                    Close();
					break;

				case ViewEnum.SHOP:
					// Without a suffix the shop defaults to Avatar; "shop:Coin" parses to Coin,
					// and an unknown name makes Enum.Parse throw.
					WebViewShopType itemShopType = WebViewShopType.Avatar;
					if (message.Contains(":")){
						string gachaCellsStr = Convert.ToString(message.Split(':')[1]);
						itemShopType = (WebViewShopType)Enum.Parse(typeof(WebViewShopType), gachaCellsStr);
					}

					GoToShopPage(itemShopType);
                    Close();
					break;
			}
		}


		/// <summary>
		/// ガチャリストの取得
		/// </summary>
		/// <param name="succeed"></param>
		/// <param name="obj"></param>
		private void GachaListGetFinish(bool succeed, object obj)
		{
			// Looks up gachaId in the player's gacha info, without reading succeed. A match opens
			// GachaDetail with that info and records its id in the global scene data; otherwise
			// GachaTop opens with haveGachaList set.
			Dictionary<int, GachaInfo> dictionary = PlayerDataGetter.GetPlayerGachaInfoDictionary();
			foreach (KeyValuePair<int, GachaInfo> item in dictionary)
			{
				GachaInfo gachaInfo = item.Value;
				if (gachaInfo.id == gachaId)
				{
                    GameObject gameObject = StackViewFactory.Create("Game/Main/Gacha/Prefab/GachaDetail", SceneConstant.sceneContainer.pageContainer, true).gameObject;
                    GachaDetail gachaDetail = gameObject.GetComponent<GachaDetail>();
                    gachaDetail.SetData(gachaInfo);
                    GlobalData.PlayerSenceData.gachaId = gachaInfo.id;
                    return;
				}
			}
            GameObject gameObject2 = StackViewFactory.Create("Game/Main/Gacha/Prefab/GachaTop", SceneConstant.sceneContainer.pageContainer, true).gameObject;
            GachaTop gachaTop = gameObject2.GetComponent<GachaTop>();
			gachaTop.haveGachaList = true;
		}

        /// <summary>
        /// イベントステータスに合わせて次画面へ遷移する
        /// </summary>
        /// <param name="status"></param>
        public void EventWebView(int status)
        {
            // Loaded before the switch; only the AFTER case uses it.
            MEvents mEvents = EventInstance.GetInstance().GetEvent();

            //進行状態によってページを変える
            switch (status)
            {
			    // READY needs a server round trip first; EventEntryCallBack picks the page from
			    // the response.
			    case (int)EventInstance.EventEffectStatusEnum.READY:
                    EventEntryRequest();
					break;
				case (int)EventInstance.EventEffectStatusEnum.IN_PROGRESS:
                    StackViewFactory.Create("Game/Events/Ranking/Prefab/EventRanking", SceneConstant.sceneContainer.pageContainer, true);
					break;
				case (int)EventInstance.EventEffectStatusEnum.AFTER:
					GameObject gameObject = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);
					WebViewDlg webViewDlg = gameObject.GetComponent<WebViewDlg>();
					webViewDlg.OpenUrl(mEvents.start_before_url, LanguageJP.WEBVIEW_TITLE_EVENT);
					break;

                // Other statuses open nothing, though CreateView still closes the web view.
                default:
					break;
            }
        }

        private void EventEntryRequest()
        {
            // The logic component runs on the shared coroutine object and reports back to
            // EventEntryCallBack through functionDel.
            BELEventInfoLogic belEventInfoLogic = SceneConstant.coroutine.AddComponent<BELEventInfoLogic>();
            belEventInfoLogic.m_event_id = EventInstance.GetInstance().currentEventId;
            belEventInfoLogic.functionDel = new BELEventInfoLogic.FunctionDel(EventEntryCallBack);
            belEventInfoLogic.launch = true;
        }

        private void EventEntryCallBack(bool success, object obj)
        {
            // Chooses by event_status alone: 2 opens character selection plus, when
            // start_after_url is set, a web dialog for it; 0 opens the pre-event page; other
            // values do nothing.
            BELResponse belResponse = obj as BELResponse;
            //イベント PREPAREの場合はイベントキャラ選択ページに遷移する
            if (belResponse.API_INFO.event_status == 2)
            {
                StackViewFactory.Create("Game/Events/Prologue/EventCharacterSelect", SceneConstant.sceneContainer.pageContainer, true);

                if (string.IsNullOrEmpty(EventInstance.GetInstance().GetEvent().start_after_url))
                {
                    return;
                }
                GameObject gameObject = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);
                WebViewDlg webViewDlg = gameObject.GetComponent<WebViewDlg>();
                webViewDlg.OpenUrl(EventInstance.GetInstance().GetEvent().start_after_url, LanguageJP.WEBVIEW_TITLE_EVENT);
				
			}
			else if (belResponse.API_INFO.event_status == 0)
            {
				//イベント PREPARE EVENT状態では、イベント前ページに遷移する
				StackViewFactory.Create("Game/Events/MyPage/Prefab/EventMyPage", SceneConstant.sceneContainer.pageContainer, true);
			}
        }

		/// <summary>
		/// ショップページに遷移する
		/// </summary>
		/// <param name="itemShopType"></param>

		private void GoToShopPage(WebViewShopType itemShopType)
		{
			// Avatar, Coin, Limit and Ticket each open their own dialog; the remaining listed
			// types open the item shop on the tab named after the enum value; unlisted values do
			// nothing.
			switch (itemShopType)
			{
				case WebViewShopType.Avatar:
					GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopAvatarDlg", SceneConstant.UIContainer.transform);
					break;

				case WebViewShopType.Coin:
					GameObjectFactory.Create("Game/Main/Shop/Prefab/CoinBuy", SceneConstant.UIContainer.transform);
					break;

				case WebViewShopType.Limit:
					GameObjectFactory.Create("Game/Main/Shop/Prefab/LimitedItemBuy", SceneConstant.UIContainer.transform);
					break;

				case WebViewShopType.Ticket:
					GameObjectFactory.Create("Game/Main/Shop/Prefab/TicketBuy", SceneConstant.UIContainer.transform);
					break;

				case WebViewShopType.RecoverySp:
				case WebViewShopType.GachaMedal:
				case WebViewShopType.Others:
					GoToItemShopTab(itemShopType.ToString());
					break;

			}
		}

		/// <summary>
		/// アイテムショップのタブを切り替え＋サブカテゴリページを表示する
		/// </summary>
		/// <param name="itemTabName"></param>

		private void GoToItemShopTab(string itemTabName)
		{
            // The tab is switched after the dialog is created; for example, GachaMedal switches to
            // the tab named "GachaMedal".
            GameObject gameObject = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopItemDlg", SceneConstant.UIContainer.transform);
			ShopItemDlg itemShopDlg = gameObject.GetComponent<ShopItemDlg>();
			itemShopDlg.SwitchTabHandler(itemTabName);
		}
    }
}
