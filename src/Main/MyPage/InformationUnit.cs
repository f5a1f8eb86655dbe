/*
 * Fills a horizontal news carousel. SetData instantiates one News prefab per News-type item and
 * links its toggle to a new carousel dot. It queues each thumbnail image for sprite loading from
 * the NewsEvent asset bundle, then sizes the container through GridDisplay. Thumbnail clicks come
 * back to InformationClick, which opens either an in-game WebViewDlg or the system browser,
 * depending on is_external_links.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Common.Scroll;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Factory;
using UnityEngine.UI;
using Game.Common.MyAvatarImage;
using Game.Common.Scene;
using Game.Common.Assetbundle;
using Game.Common.Popup;
using Game.Util;
using Game.Common.GlobalData;
using Game.Common.Data;
using Game.Common.Language;

namespace Game.Main.MyPage
{
    public class InformationUnit : GridDisplay
    {
        public ToggleGroup toggleGroup;
        public GameObject carouselDotContainer;

        /// <summary>
        /// A field, not a local, so the count carries over if SetData is called again.
        /// </summary>
        private int newsCount;

        /// <summary>
        /// Image names paired with target Images. They are all loaded together after the loop.
        /// </summary>
        private List<AvatarImageData> imageDataList = new List<AvatarImageData>();

        public void SetData(List<Information> informations, GameObject container, int newsWidth, int newsHeight, int displayLimit)
        {
            foreach (Information info in informations)
            {
                //News
                if (info.information_type == (int)InformationType.News)
                {
                    //Prefab生成
                    GameObject obj = GameObjectFactory.Create("Game/Main/MyPage/Prefab/News", container.transform);
                    newsCount++;
                    InformationThumb thumb = obj.GetComponentInChildren<InformationThumb>();
                    //画像クリックイベント登録
                    thumb.InformationClick = InformationClick;
                    //画像セット
                    thumb.SetData(info);
                    AvatarImageData data = new AvatarImageData(info.image_resource_name, thumb.image);
                    imageDataList.Add(data);
                    Toggle toggle = obj.GetComponent<Toggle>();
                    toggle.group = toggleGroup;
                    GameObject dotObj = GameObjectFactory.Create("Game/Main/MyPage/Prefab/CarouselDot", carouselDotContainer.transform);
                    var dotToggle = dotObj.GetComponent<Toggle>();
            
                    // One-way link: the dot follows its news toggle, and the toggle's shared group
                    // allows only one of them to be on.
                    toggle.onValueChanged.AddListener(b => dotToggle.isOn = b);
                    // Turns on only the first created news toggle. The OR keeps any toggle that is
                    // already on.
                    toggle.isOn |= newsCount == 1;
                }
            }
            //Sprite設定
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprites(AssetBundleName.NewsEvent.ToString(), imageDataList);

            // Passes the news count with the cell size and display limit to GridDisplay's
            // SetHorizontalContainerWidth.
            SetHorizontalContainerWidth(container, newsWidth, newsHeight, newsCount, displayLimit);
        }

        /// <summary>
        /// 各ニュースの指定画像を押下
        /// </summary>
        /// <param name="info"></param>
        private void InformationClick(Information info)
        {
            if (info.information_type == (int)InformationType.News)
            {
                NewsInformationClick(info);
            }
        }

        /// <summary>
        /// 各ニュースの指定画像を押下
        /// </summary>
        /// <param name="info"></param>
        private void NewsInformationClick(Information info)
        {
            // Internal URL opens in the in-game dialog. An external URL goes to
            // Application.OpenURL. An empty URL only writes the log line.
            if (!string.IsNullOrEmpty(info.url) && info.is_external_links != 1)
            {
                PopupWebView( info);
            }
            else
            {
                if (info.is_external_links == 1 && !string.IsNullOrEmpty(info.url))
                {
                    Application.OpenURL(info.url);
                }
                Debuger.Log("not a webview popup!");
            }
        }

        /// <summary>
        /// 各ニュースを押下するとwebviewが表示
        /// </summary>
        /// <param name="information">Information.</param>
        public void PopupWebView(Information information)
        {
            // Unlike InformationTask.PopupWebView, this checks no popup flag, review flag or
            // expiry time, and opens the dialog directly.
            Debuger.Log("webView has display." + information.image_resource_name + ", type : " + information.information_type + information.url);
			GameObject gameObject = GameObjectFactory.Create ("Game/Common/Prefab/WebViewDlg", Game.Common.Scene.SceneConstant.UIContainer.transform);	
			WebViewDlg webViewDlg = gameObject.GetComponent<WebViewDlg> ();
			webViewDlg.NewsInfoId = information.id;
			webViewDlg.OpenUrl(information.url,Game.Common.Language.LanguageJP.WEBVIEW_TITLE_NEWS);
        }
    }
}
