/*
 * Keeps one full-screen loading overlay built from a prefab under the UI container. Create and
 * Dispose share a single static reference, so calls can pair up across screens.
 */
using Game.Common.Factory;
using Game.Common.Scene;
using UnityEngine;

namespace Game.Common.Loading
{
    /// <summary>
    /// 通信中の全画面ローディング
    /// </summary>
    public class LongLoadingManager
    {
        private const string PATH = "Game/Loading/Prefab/LongLoadingUI";

        private static GameObject loadingUI;

        public static void Create()
        {
            // A repeated Create while the overlay exists does nothing instead of stacking a second
            // one.
            if (loadingUI == null)
            {
                loadingUI = GameObjectFactory.Create(PATH, SceneConstant.UIContainer.transform);
            }
        }

        public static void Dispose()
        {
            if (loadingUI != null)
            {
                Object.Destroy(loadingUI);
            }
            // Dropping the reference lets the next Create build a fresh overlay.
            loadingUI = null;
        }
    }
}
