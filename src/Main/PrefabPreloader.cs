using System.Collections;
using UnityEngine;

namespace Game.Main
{
    /// <summary>
    /// loads the prefabs the main scene opens first, one a frame, before it opens them
    /// </summary>
    public class PrefabPreloader : MonoBehaviour
    {
        private static readonly string[] PRELOAD_PATHS =
        {
            "Game/Main/MyPage/Prefab/HeaderContainer",
            "Game/Main/MyPage/Prefab/MyPage",
            "Game/Main/MyPage/Prefab/PlayerAvatarImage"
        };

        public IEnumerator StartPreLoad()
        {
            foreach (string path in PRELOAD_PATHS)
            {
                Resources.Load<GameObject>(path);
                yield return null;
            }
        }
    }
}
