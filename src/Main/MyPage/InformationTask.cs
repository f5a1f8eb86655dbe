/*
 * Builds the my page news strip and pickup banner, and decides which news popups open
 * automatically. Awake sorts the information dictionary into news and pickup lists. Start hands
 * them to InformationUnit and PickUpBanner in coroutines. StartTask collects the news items marked
 * for popup, prunes saved popup history in PlayerPrefs to those ids, and after one second opens at
 * most one popup. PopupWebView applies the review and expiry rules that are stored under per-id
 * PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.ConstDef;
using Game.Common.Scroll;
using Game.Common.Factory;
using System;
using Game.Common.Scene;
using Game.Common.Sound;
using System.Collections.Generic;
using Game.Common.Assetbundle;
using Game.Common.MyAvatarImage;
using Game.Common.Popup;
using Game.Common.GlobalData;
using Game.Util;

namespace Game.Main.MyPage
{
	public class InformationTask : MonoBehaviour
	{
		/// <summary>
		/// Cell size and visible count for the news strip, passed through to
		/// InformationUnit.SetData.
		/// </summary>
		private int newsWidth = 294;
		private int newsHeight = 99;
		private int eventsWidth = 401;
		private int eventsHeight = 158;
		private int displayLimit = 2;

		public GameObject newsContainer;
		public GameObject pickupBanner;
		public GameObject topContainer;

		public AsPerSpec.CarouselToggler carouselToggler;

		private List<Information> newsInfoPopupList;

		private List<Information> pickupInformations =  new List<Information>();
		private List<Information> newsInformations =  new List<Information>();

		private List<AvatarImageData> imageDataList = new List<AvatarImageData>();

		private List<int> popupIdList = new List<int> ();

		private List<GameObject> destroyList = new List<GameObject> ();

		/// <summary>
		/// オブジェクト生成
		/// </summary>
		private void Awake()
		{
			// Events and Pickup items share one list. Runs in Awake, so both lists are ready
			// before the Start coroutines read them.
			pickupInformations = AssortmentInformation(new List<InformationType>() { InformationType.Events, InformationType.Pickup });
			newsInformations = AssortmentInformation(new List<InformationType>() { InformationType.News });
		}

		/// <summary>
		/// オブジェクト生成し始める
		/// </summary>
		private void Start()
		{
			// Coroutines are started by name and must match the method names exactly.
			StartCoroutine("CreateNews");
			StartCoroutine("CreatePickups");
		}

		public void StartTask()
		{
			// Must run before CleanNewsPopHistory, because GetPopupList is what fills popupIdList
			// with the current popup news ids.
			newsInfoPopupList = GetPopupList(InformationType.News);
			CleanNewsPopHistory();
			// Started by name with a one-second delay.
			Invoke("CreateNewsPopup", 1);
		}

		/// <summary>
		/// ポップアップ画面の表示履歴をストレージから削除
		/// </summary>
		private void CleanNewsPopHistory()
		{
			// Any id saved in history that is no longer a current popup news id has its "news_"
			// key deleted. The history is then rewritten from popupIdList.
			System.Collections.Generic.List<int> storedNews = GetStoredNews();
			foreach (int storedId in storedNews) {
				if (!popupIdList.Contains(storedId)) {
					PlayerPrefs.DeleteKey("news_" + storedId);
				}
			}
			RestoreNews();
		}

		/// <summary>
		/// 表示履歴を取得
		/// </summary>
		/// <returns>The stored news.</returns>
		private System.Collections.Generic.List<int> GetStoredNews()
		{
			string[] storedArray = new string[]{};
			System.Collections.Generic.List<int> storedList = new System.Collections.Generic.List<int> ();
			// Ids are written with commas in RestoreNews and read back by splitting on
			// Constants.SPLIT_SYM. Each piece must parse as an int, or int.Parse throws.
			string storedArry = PlayerPrefs.GetString ("news_web_views");
			if (!string.IsNullOrEmpty (storedArry)) {
				storedArray = storedArry.Split(Constants.SPLIT_SYM);
			}
			foreach (string storedId in storedArray) {
				storedList.Add (int.Parse (storedId));
			}
			return storedList;
		}

		/// <summary>
		/// informationの表示済み履歴を修復する。
		/// </summary>
		private void RestoreNews()
		{
			//表示表履歴を復活
			int i = 0;
			// Joins ids with commas. For example, [5, 7] gives "5,7", a single id gives "7", and
			// an empty list saves an empty string.
			string strKeys = string.Empty;
			foreach (int id in popupIdList) {
				if (popupIdList.Count> 1) {
					strKeys += i == 0 ? id.ToString() : "," + id;
					i ++;
				} else {
					strKeys = id.ToString();
				}
			}
			PlayerPrefs.SetString ("news_web_views", strKeys);
		}


		/// <summary>
		/// ふきだしの表示
		/// </summary>
		private void CreateNewsPopup()
		{
			// Stops after the first candidate it hands to PopupWebView, so at most one popup is
			// opened per call.
			if (newsInfoPopupList.Count <= 0) return;
			foreach (var popup in newsInfoPopupList) {
				if (!popup.is_review) {
					// Non-review items are tried once per id, using the shared
					// PlayerSenceData.hasPopupInformations set. The id is recorded before
					// PopupWebView's own checks, so a popup that PopupWebView suppresses still
					// counts as handled.
					if (!PlayerSenceData.hasPopupInformations.Contains (popup.id)) {
						PlayerSenceData.hasPopupInformations.Add (popup.id);
						PopupWebView( popup ,true);
						break;
					}
				} else {
					// Review items stay candidates while their "news_review_" flag is 0, which is
					// the default for a missing key.
					if (PlayerPrefs.GetInt ("news_review_" + popup.id) == 0) {
						PopupWebView (popup, true);
						break;
					}
				}
			}
		}

		/// <summary>
		/// More Newsの生成処理
		/// </summary>
		/// <returns>The event.</returns>
		private IEnumerator CreateNews()
		{
			// With no news, the whole top container is hidden rather than left showing an empty
			// strip.
			if (newsInformations.Count == 0) {
				topContainer.SetActive (false);
			} else {
				newsContainer.GetComponent<InformationUnit> ().SetData (newsInformations, newsContainer, newsWidth, newsHeight,displayLimit);
				//左寄せ
				newsContainer.GetComponent<RectTransform>().pivot = new Vector2 (0f, 0.5f);
				newsContainer.GetComponent<RectTransform>().localPosition = new Vector3 (0f,  newsContainer.GetComponent<RectTransform>().localPosition.y);
			}
			yield return 1;
		}

		/// <summary>
		/// ピックアップバナーの生成
		/// </summary>
		/// <returns>The pickups.</returns>
		private IEnumerator CreatePickups()
		{
			pickupBanner.GetComponent<PickUpBanner> ().SetData (pickupInformations);
			yield return 1;
		}

		/// <summary>
		/// マイページ画面ニュースを押下
		/// </summary>
		/// <param name="information">Information.</param>
		public void LinkToExternalSite(Information information)
		{
		}

		/// <summary>
		/// マイページ画面ニュースにWebViewを表示
		/// </summary>
		/// <param name="info">Info.</param>
		private void InformationClick(Information info)
		{
			if(info.is_display_popup == 1)
			{
				Debuger.Log ("webview has clicked!");
				PopupWebView (info);
			}
			else
			{
				Debuger.Log ("not a webview popup!");
			}
		}

		/// <summary>
		/// ポップアップ画面を表示する
		/// </summary>
		/// <param name="information">Information.</param>
		/// <param name="autoPopup">Auto popup.</param>
		public void PopupWebView(Information information , bool autoPopup = false)
		{
			// Manual opens only need is_display_popup to be nonzero. The review and expiry checks
			// below apply only when autoPopup is true.
			if (information.is_display_popup == 0) {
				return;
			}
			if (autoPopup && information.is_review && PlayerPrefs.GetInt ("news_review_"+information.id,0) == 1) {
				return;
			}
			// When the stored time is not yet expired according to DateTimeUtil.IsMessageExpire,
			// an empty stored time is filled with the current time and nothing is shown.
			if (autoPopup && !DateTimeUtil.IsMessageExpire(PlayerPrefs.GetString ("news__" + information.id))) {
				if (string.IsNullOrEmpty (PlayerPrefs.GetString ("news__" + information.id))) {
					PlayerPrefs.SetString ("news__" + information.id, DateTime.Now.ToString ());
				}
				return;
			}
			if(autoPopup){
				// A popup that does open automatically resets its stored time to now.
				PlayerPrefs.SetString ("news__" + information.id, DateTime.Now.ToString ());
			}
			GameObject gameObject = GameObjectFactory.Create ("Game/Common/Prefab/WebViewDlg", Game.Common.Scene.SceneConstant.UIContainer.transform);	
			WebViewDlg webViewDlg = gameObject.GetComponent<WebViewDlg> ();
			// The dialog is given the news id as well as the URL.
			webViewDlg.NewsInfoId = information.id;
			webViewDlg.OpenUrl(information.url,Game.Common.Language.LanguageJP.WEBVIEW_TITLE_NEWS);
		}

		private void WaitCreateNewsPopup()
		{
			Invoke("CreateNewsPopup", 1);
		}

		private void CreateEventsPopup()
		{
		}

		/// <summary>
		///ポップアップ画面の出力判定処理
		/// </summary>
		/// <returns>The popup list.</returns>
		/// <param name="type">Type.</param>
		private List<Information> GetPopupList(InformationType type)
		{
			// Only the News branch records ids into popupIdList. Pickup popups do not take part in
			// history pruning.
			List<Information> popupList = new List<Information>();
			if(type == InformationType.News){
				foreach (Information info in newsInformations) {
					if (info.is_display_popup == 1) {
						popupList.Add (info);
						popupIdList.Add (info.id);
					}
				}
			} else {
				foreach (Information info in pickupInformations) {
					if (info.is_display_popup == 1) {
						popupList.Add (info);
					}
				}
			}
			return popupList;
		}

		/// <summary>
		/// マイページ画面のお知らせ画像を取りまとめる
		/// </summary>
		public List<Information> AssortmentInformation(List<InformationType> informationTypeList){
			List<Information> assortmentInformationList = new List<Information>();
			Dictionary<int, Information> dictionary = PlayerDataGetter.GetInformationDictionary ();

			// An item is added once for each matching type in the list. Output order follows the
			// dictionary's enumeration order.
			foreach (KeyValuePair<int, Information> info in dictionary) {
				foreach(InformationType informationType in informationTypeList){
					if (info.Value.information_type == (int)informationType) {
						assortmentInformationList.Add (info.Value);
					}
				}
			}
			return assortmentInformationList;
		}

		public void Destroy(){
			foreach (GameObject gameObject in destroyList) {
				// The argument is a GameObject, so this call binds to the inherited
				// UnityEngine.Object.Destroy, not to this parameterless method.
				Destroy (gameObject);
			}
		}
	}
}
