/*
 * Keeps loaded resources in static two-level caches shared by the whole process. The outer key is
 * the ResourceType name from ToString() and the inner key is a caller-chosen string. Add sends a
 * value by its runtime type into one of four stores (AssetBundle, Texture, AudioClip, string) and
 * silently drops a value of any other type. Adding under an existing key replaces the entry
 * without unloading it. Only AssetBundles can be read back or released here: Get returns null on
 * any miss, and Dispose and DisposeAll unload bundles with Unload(true) and drop them from the
 * cache.
 */
namespace Game.Common.ResoucesManage
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;

    internal class AssetPool
    {
        /// <summary>
        /// 存放已加载的资源
        /// </summary>
        private static Dictionary<string, Dictionary<string, AssetBundle>> resourcesAssetBundleData = new Dictionary<string, Dictionary<string, AssetBundle>>();
        /// <summary>
        /// The Texture, AudioClip and string stores use the same two-level layout, but this class
        /// has no getter or dispose path for them.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Texture>> resourcesTextureData = new Dictionary<string, Dictionary<string, Texture>>();
        private static Dictionary<string, Dictionary<string, AudioClip>> resourcesAudioClipData = new Dictionary<string, Dictionary<string, AudioClip>>();
        private static Dictionary<string, Dictionary<string, string>> resourcesStringData = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// 添加资源
        /// </summary>
        public static void Add<T>(ResourceType resourceType, string key, T data)
        {
            // Type tests run in order and the first match wins. Null data fails every "is" test
            // and is not stored, and neither is any type outside these four.
            if (data is AssetBundle)
            {
                AddAssetBundle(resourceType, key, data as AssetBundle);
            }
            else if (data is Texture)
            {
                AddTexture(resourceType, key, data as Texture);
            }
            else if (data is AudioClip)
            {
                AddAudioClip(resourceType, key, data as AudioClip);
            }
            else if (data is string)
            {
                AddString(resourceType, key, data as string);
            }
        }

        public static void AddAssetBundle(ResourceType resourceType, string key, AssetBundle assetBundle)
        {
            // Creates the bucket for this resource type on first use, so the lookup that follows
            // always finds it.
            if (!resourcesAssetBundleData.ContainsKey(resourceType.ToString()))
            {
                resourcesAssetBundleData.Add(resourceType.ToString(), new Dictionary<string, AssetBundle>());
            }
            if (resourcesAssetBundleData.ContainsKey(resourceType.ToString()))
            {
                Dictionary<string, AssetBundle> dictionaryDic = resourcesAssetBundleData[resourceType.ToString()];
                // An existing entry is overwritten. This method does not unload the bundle it
                // replaces.
                if (dictionaryDic.ContainsKey(key))
                {
                    dictionaryDic[key] = assetBundle;
                }
                else
                {
                    dictionaryDic.Add(key, assetBundle);
                }
            }
        }

        /// <summary>
        /// Uses the same insert-or-replace steps as AddAssetBundle, applied to the texture store.
        /// </summary>
        public static void AddTexture(ResourceType resourceType, string key, Texture texture)
        {
            if (!resourcesTextureData.ContainsKey(resourceType.ToString()))
            {
                resourcesTextureData.Add(resourceType.ToString(), new Dictionary<string, Texture>());
            }
            if (resourcesTextureData.ContainsKey(resourceType.ToString()))
            {
                Dictionary<string, Texture> dictionaryDic = resourcesTextureData[resourceType.ToString()];
                if (dictionaryDic.ContainsKey(key))
                {
                    dictionaryDic[key] = texture;
                }
                else
                {
                    dictionaryDic.Add(key, texture);
                }
            }
        }

        public static void AddAudioClip(ResourceType resourceType, string key, AudioClip audioClip)
        {
            if (!resourcesAudioClipData.ContainsKey(resourceType.ToString()))
            {
                resourcesAudioClipData.Add(resourceType.ToString(), new Dictionary<string, AudioClip>());
            }
            if (resourcesAudioClipData.ContainsKey(resourceType.ToString()))
            {
                Dictionary<string, AudioClip> dictionaryDic = resourcesAudioClipData[resourceType.ToString()];
                if (dictionaryDic.ContainsKey(key))
                {
                    dictionaryDic[key] = audioClip;
                }
                else
                {
                    dictionaryDic.Add(key, audioClip);
                }
            }
        }

        public static void AddString(ResourceType resourceType, string key, string text)
        {
            if (!resourcesStringData.ContainsKey(resourceType.ToString()))
            {
                resourcesStringData.Add(resourceType.ToString(), new Dictionary<string, string>());
            }
            if (resourcesStringData.ContainsKey(resourceType.ToString()))
            {
                Dictionary<string, string> dictionaryDic = resourcesStringData[resourceType.ToString()];
                if (dictionaryDic.ContainsKey(key))
                {
                    dictionaryDic[key] = text;
                }
                else
                {
                    dictionaryDic.Add(key, text);
                }
            }
        }

        /// <summary>
        /// Reads only the AssetBundle store. It returns null when either the type bucket or the key
        /// is absent, so callers must null-check the result.
        /// </summary>
        public static AssetBundle Get(ResourceType resourceType, string key)
        {
            if (resourcesAssetBundleData.ContainsKey(resourceType.ToString()))
            {
                Dictionary<string, AssetBundle> dictionaryDic = resourcesAssetBundleData[resourceType.ToString()];
                if (dictionaryDic.ContainsKey(key))
                {
                    return dictionaryDic[key];
                }
            }
            return null;
        }

        public static void Dispose(ResourceType resourceType, string key)
        {
            // A non-null result from Get means the type bucket exists, so GetDictionary below
            // cannot return null here.
            AssetBundle assetBundle = Get(resourceType, key);
            if (assetBundle != null)
            {
                // Unload(true) also destroys objects already loaded from the bundle, so assets
                // taken from it stop being usable.
                assetBundle.Unload(true);
                GetDictionary(resourceType).Remove(key);
            }
        }

        private static Dictionary<string, AssetBundle> GetDictionary(ResourceType resourceType)
        {
            if (resourcesAssetBundleData.ContainsKey(resourceType.ToString()))
            {
                return resourcesAssetBundleData[resourceType.ToString()];
            }
            return null;
        }

        public static void DisposeAll()
        {
            // Unloads every cached bundle first and then empties the store with one Clear after
            // the loops, because removing entries while enumerating the dictionary would throw.
            // The texture, audio and string stores are left as they are.
            foreach (KeyValuePair<string, Dictionary<string, AssetBundle>> typeDemo in resourcesAssetBundleData)
            {
                foreach (KeyValuePair<string, AssetBundle> keyValuePair in typeDemo.Value)
                {
                    keyValuePair.Value.Unload(true);
                }
            }
            resourcesAssetBundleData.Clear();
        }
    }
}
