/*
 * Shows one pick-up banner chosen from a list of information entries and routes taps on it.
 * SetData skips type 1 entries and takes the first remaining one. A type 2 entry also sets the
 * current event id when none is set and shrinks the image. Tapping a type 3 entry opens its URL in
 * a web view or the external browser. Tapping a type 2 entry checks the event status and opens the
 * entry flow, the ranking page or a pre-open web view; the entry flow asks the server and picks
 * the character select or event home page from its reply.
 */
using System.Collections.Generic;
using Debuger = Game.Common.Debug.Debuger;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.ConstDef;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Common.Language;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Events.Avatar;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Util;
using Game.Common.Data;
using LitJson;
using Game.Common.Net;

namespace Game.Main.MyPage
{
	public class PickUpBanner : MonoBehaviour
	{
		public Image image;
		public Button button;
		public void SetData(List<Information> informations)
		{
			// If the list is empty or holds only type 1 entries, this default Information is what
			// the button and sprite use.
			Information infomation = new Information();
			foreach (Information info in informations)
			{
				if (info.information_type == 1)
				{
					continue;
				}
				if (info.information_type == 2)
				{
					// A current event id of 0 counts as unset and is replaced; an id that is
					// already set is kept.
					EventInstance.GetInstance().currentEventId = EventInstance.GetInstance().currentEventId == 0 ? info.relation_data_id : EventInstance.GetInstance().currentEventId;
					EventsImgScale(image.gameObject);
					infomation = info;
					break;
				}
				infomation = info;
				break;
			}

		    // The lambda captures the entry chosen above.
		    button.onClick.AddListener(() => { InformationClick(infomation); });

		    gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.NewsEvent.ToString(), infomation.image_resource_name, image);
		}

		void InformationClick(Information info)
		{
			if (info.information_type == 2)
			{
				EventInforamtionClick(info);
				return;
			}

		    // Types other than 2 and 3 do nothing on tap.
		    if (info.information_type == 3)
		    {
		        NewsInformationClick(info);
		    }
		}

		void NewsInformationClick(Information info)
		{
		    // A non-empty URL with is_external_links not equal to 1 opens in the in-app web view;
		    // with 1 it goes to the system browser. An empty URL opens nothing and only logs.
		    if (!string.IsNullOrEmpty(info.url) && info.is_external_links != 1)
		    {
                PopupWebView(info);
		        return;
                
		    }else if (info.is_external_links == 1 && !string.IsNullOrEmpty(info.url))
		    {
                Application.OpenURL(info.url);
		    }
            Debuger.Log("not a webview popup!");
		}

        public void PopupWebView(Information information)
        {
            Debuger.Log("webView has display." + information.image_resource_name + ", type : " + information.information_type + information.url);
            var webViewDialog = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);
            var webView = webViewDialog.GetComponent<WebViewDlg>();
            // The entry id is set on the dialog before the URL is opened.
            webView.NewsInfoId = information.id;
            webView.OpenUrl(information.url, LanguageJP.WEBVIEW_TITLE_NEWS);
        }

		void EventInforamtionClick(Information info)
		{
			// An entry with relation_data_id 0 does nothing. Otherwise the status comes from the
			// shared EventInstance, not from this entry.
			if (info.relation_data_id == 0)
			{
				return;
			}
			int eventStatus = EventInstance.GetInstance().GetEventEffectStatus();
			EventWebView(eventStatus);
		}

		public void EventWebView(int status)
		{
			// eventInfo is read only in the BeforeOpen case; any other status value does nothing.
			MEvents eventInfo = EventInstance.GetInstance().GetEvent();
			switch (status)
			{
				case (int)EventStatus.BeforeEvent:
					EventEntryRequest();
					break;
				case (int)EventStatus.InEvent:
					StackViewFactory.Create("Game/Events/Ranking/Prefab/EventRanking", SceneConstant.sceneContainer.pageContainer);
					break;
				case (int)EventStatus.BeforeOpen:
					GameObject webViewDialog = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);
					WebViewDlg webView = webViewDialog.GetComponent<WebViewDlg>();
					webView.OpenUrl(eventInfo.start_before_url, LanguageJP.WEBVIEW_TITLE_EVENT);
					break;
				default:
					break;
			}
		}

		void EventEntryRequest()
		{
			BELEventInfoLogic logic = gameObject.AddComponent<BELEventInfoLogic>();
			logic.m_event_id = EventInstance.GetInstance().currentEventId;
			logic.functionDel = EventEntryCallBack;
			logic.launch = true;
		}

		void EventEntryCallBack(bool success, object obj)
		{
			// The success flag is not checked. Status 2 opens character select, plus the
			// start_after_url web view when that URL is non-empty. Status 0 opens the event home
			// page, and any other status does nothing.
			BELResponse response = obj as BELResponse;
			if (response.API_INFO.event_status == 2)
			{
				StackViewFactory.Create("Game/Events/Prologue/EventCharacterSelect", SceneConstant.sceneContainer.pageContainer);
				if(string.IsNullOrEmpty(EventInstance.GetInstance().GetEvent().start_after_url))
				{
					return;
				}
				GameObject webViewDialog = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);
				WebViewDlg webView = webViewDialog.GetComponent<WebViewDlg>();
				webView.OpenUrl(EventInstance.GetInstance().GetEvent().start_after_url, LanguageJP.WEBVIEW_TITLE_EVENT);
			}
			else if (response.API_INFO.event_status == 0)
			{
				StackViewFactory.Create("Game/Events/MyPage/Prefab/EventMyPage", SceneConstant.sceneContainer.pageContainer);

			}
		}

		void EventsImgScale(GameObject events)
		{
			if (events == null)
			{
				return;
			}
			// GetComponentInChildren can also match an Image on the object itself. That image is
			// scaled to 0.68 in x and y, and the object is moved to (-4, 2).
			events.GetComponentInChildren<Image>().rectTransform.localScale = new Vector3(0.68f, 0.68f, 1f);
			events.GetComponent<RectTransform>().anchoredPosition = new Vector2(-4f, 2f);
		}
	}
}
