/*
 * Acts as the entry point: Start runs GameInitialization.Init, creates the SDK tool and loads the
 * StartSplash scene. Restart clears the session through GameRestorer and loads StartSplash again.
 */
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Manager;
using UnityEngine;
using Game.Util;

namespace Game.Startup
{
    public class GameStartup : MonoBehaviour
    {
        public GameInitialization   gameInitialization;

        private void Start()
        {
            gameInitialization.Init();
            SDKTool.Instance();
	        Load();
        }

        public void Restart()
        {
            if (null != SceneConstant.sceneContainer.headerContainer)
            {
                Destroy(SceneConstant.sceneContainer.headerContainer.gameObject);
            }

            GameRestorer.Restore(DestroyGameObject);
            AppSystemInfo.ResFileVersionInfoHashCode = string.Empty;
            AppSystemInfo.ResFileVersionInfoHashCode = AppSystemInfo.HashCodeForVersionFile;

            Load();
        }

		/// <summary>
		/// Passed to GameRestorer as the destroy delegate. Object.Destroy waits until the end of
		/// the frame, which keeps its index loop valid.
		/// </summary>
		private void DestroyGameObject(GameObject game)
		{
            Destroy(game);
		}


        private void Load()
        {
			SceneConstant.sceneController.Load(SceneEnum.StartSplash);
		}
    }




}
