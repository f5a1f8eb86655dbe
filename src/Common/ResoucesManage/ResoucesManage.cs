/*
 * Loads a typed asset either from Resources or from an AssetBundle cached in AssetPool, depending
 * on the static isLoadLocalResource flag.
 */
namespace Game.Common.ResoucesManage
{
    using System;
    using System.Linq;
    using UnityEngine;

    public class ResoucesManage
    {
        public static bool isLoadLocalResource = false;

        /// <summary>
        /// 返回加载好的object
        /// </summary>
        public static T Load<T>(ResourceType resourceType, string assetBundleKey, string key) where T : UnityEngine.Object
        {
            if (isLoadLocalResource)
            {
                // In local mode, assetBundleKey is used as the Resources path and key is ignored.
                return Resources.Load<T>(assetBundleKey);
            }
            T t = default(T);
            AssetBundle bundle = AssetPool.Get(resourceType, assetBundleKey);
            if (bundle != null)
            {
                // Returns null, the default, when the bundle is not cached or does not contain
                // key.
                if (bundle.Contains(key))
                {
                    t = bundle.LoadAsset<T>(key);
                }
            }
            return t;
        }
    }
}
