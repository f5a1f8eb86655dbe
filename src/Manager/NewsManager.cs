using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using UnityEngine;

namespace Game.Manager
{
    public class NewsManager
    {
        public static int last_web_view_update_time;

        /// <summary>
        /// keep the time the news page was last updated (SYSTEM_INFO.webpage_display_time);
        /// a time newer than the one the player has read raises the news badge
        /// </summary>
        public static void UpdateDisplayeTime(object obj)
        {
            SystemInfoData systemInfo = null;
            if (obj is BELResponse)
            {
                systemInfo = (obj as BELResponse).SYSTEM_INFO;
            }
            else if (obj is PlayerSignInResponse)
            {
                systemInfo = (obj as PlayerSignInResponse).SYSTEM_INFO;
            }
            if (systemInfo == null)
            {
                return;
            }
            last_web_view_update_time = systemInfo.webpage_display_time;
            if (last_web_view_update_time > PlayerPrefs.GetInt("news_update_time"))
            {
                PlayerPrefs.SetInt("is_news_update", 1);
            }
        }
    }
}
