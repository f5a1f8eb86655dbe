/*
 * Static name-to-bundle cache shared by the loaders and fetchers. Add keeps the first bundle
 * stored under a name, and Get returns null on a miss. Dispose and DisposeAll unload bundles
 * together with their loaded objects before dropping entries, while ClearAssetBundle only drops
 * the entry without unloading.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Common.Assetbundle
{
	public class AssetBundlePool
	{
		private static Dictionary<string, AssetBundle> assetBundlePool = new Dictionary<string, AssetBundle>();

		public static void ClearAssetBundle(string key)
		{
			assetBundlePool.Remove(key);
		}

		public static List<string> GetAssetBundleNames()
		{
			List<string> list = new List<string>();
			foreach (KeyValuePair<string, AssetBundle> item in assetBundlePool)
			{
				// Dictionary keys are already unique, so this check never skips a key.
				if (!list.Contains(item.Key))
				{
					list.Add(item.Key);
				}
			}
			return list;
		}

		public static int GetAssetBundleCountInPool()
		{
			return assetBundlePool.Keys.Count;
		}

		public static AssetBundle Get(string str)
		{
			if (assetBundlePool.ContainsKey(str))
			{
				return assetBundlePool[str];
			}
			return null;
		}

		public static void Add(string str, AssetBundle assetBundle)
		{
			if (!assetBundlePool.ContainsKey(str))
			{
				assetBundlePool.Add(str, assetBundle);
			}
		}

		public static void Dispose(string str)
		{
			// Unlike Get, the indexer throws KeyNotFoundException for an unknown name, and a null
			// entry stays in the pool.
			AssetBundle assetBundle = assetBundlePool[str];
			if (assetBundle != null)
			{
				assetBundle.Unload(true);
				assetBundlePool.Remove(str);
			}
		}

		public static void DisposeAll()
		{
			foreach (AssetBundle value in assetBundlePool.Values)
			{
				value.Unload(true);
			}
			assetBundlePool.Clear();
		}
	}
}
