using Game.Common.Net;
using Game.Common.Scene;
using UnityEngine;

namespace Game.Common.Util
{
    public class AppManager
    {
        private static AppManager instance;

        public static AppManager GetInstance()
        {
            if (instance == null)
            {
                instance = new AppManager();
            }
            return instance;
        }

        /// <summary>
        /// open the store page to update the app, then start the game again
        /// </summary>
        public void OpenAppStore()
        {
            OpenAppStoreNotRestart();
            SceneConstant.gameStartup.Restart();
        }

        public void OpenAppStoreNotRestart()
        {
            Application.OpenURL(NetConstants.AppUpdateURL);
        }
    }
}
