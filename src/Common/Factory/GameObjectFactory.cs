/*
 * Builds GameObjects from prefabs under Resources and places them under a parent, either directly
 * or through InstantiateController when a position, size or scale must be set; the background
 * helpers put a background prefab behind all siblings.
 */
using Game.Common.View;
using UnityEngine;

namespace Game.Common.Factory
{
    /// <summary>
    /// プレハブからGameObjectを生成する
    /// </summary>
    public class GameObjectFactory
    {
        private const string BG_PATH = "Game/Common/Prefab/Bg";
        private const string EVENT_BG_PATH = "Game/Common/Prefab/EventBg";

        /// <summary>
        /// プレハブを生成して親の下に置く。名前はパスの最後の部分
        /// </summary>
        public static GameObject Create(string path, Transform parent, bool isASC = true, bool instantiateInWorldSpace = false)
        {
            // Resources.Load reads the prefab by its path relative to a Resources folder, and a
            // fresh copy is made on each call.
            GameObject go = Object.Instantiate(Resources.Load<GameObject>(path));
            go.name = GetName(path);
            // With instantiateInWorldSpace false, the prefab's local position, rotation and scale
            // are kept relative to the new parent.
            go.transform.SetParent(parent, instantiateInWorldSpace);

            if (!isASC)
            {
                // Index 0 makes it the first child, which UI draws underneath the others.
                go.transform.SetSiblingIndex(0);
            }

            return go;
        }

        public static GameObject Create(string path, Vector2 anchoredPosition, Vector2 sizeDelta, Vector3 scale, Transform parent)
        {
            return InstantiateController.GetInstance().InstantiateGameObject(path, anchoredPosition, sizeDelta, scale, parent);
        }

        /// <summary>
        /// 背景を親の一番後ろに作る
        /// </summary>
        public static GameObject Create(Transform parent)
        {
            return Create(BG_PATH, parent, false);
        }

        /// <summary>
        /// イベントの背景を親の一番後ろに作る
        /// </summary>
        public static GameObject CreateEventBg(Transform parent)
        {
            return Create(EVENT_BG_PATH, parent, false);
        }

        public static GameObject Instantiate(string path, Transform parent)
        {
            return Create(path, parent);
        }

        public static GameObject Instantiate(string path, Vector3 position, Vector3 scale, Transform parent)
        {
            return InstantiateController.GetInstance().InstantiateGameObject(path, position, scale, parent);
        }

        public static GameObject Instantiate(GameObject go)
        {
            return Object.Instantiate(go);
        }

        private static string GetName(string path)
        {
            string[] pathSplit = path.Split('/');
            // Example: "Game/Common/Prefab/Bg" gives "Bg"; a path without '/' is used whole.
            return pathSplit[pathSplit.Length - 1];
        }
    }
}
