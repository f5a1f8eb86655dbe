/*
 * Single-use component that hands a named asset bundle to a callback. The bundle comes from
 * AssetBundlePool when it is cached, or else from a temporary AssetBundleLoader that loads it
 * synchronously and pools it. The callback runs before this component destroys itself, and on a
 * miss the loader is destroyed as well.
 */
using Game.Common.Delegate;
using Game.Common.Scene;
using UnityEngine;

namespace Game.Common.Assetbundle
{
	public class AssetBundleGetter : MonoBehaviour
	{
		public void Get(string assetBundleName, DelegateConstant.AssetBundleDelegate assetBundleDelegate)
		{
			AssetBundle assetBundle = AssetBundlePool.Get(assetBundleName);
			if (assetBundle != null)
			{
				assetBundleDelegate(assetBundle);
				UnityEngine.Object.Destroy(this);
			}
			else
			{
				GetAssetBundle(assetBundleName, assetBundleDelegate);
			}
		}

		private void GetAssetBundle(string assetBundleName, DelegateConstant.AssetBundleDelegate assetBundleDelegate)
		{
			AssetBundleLoader assetBundleLoader = SceneConstant.coroutine.AddComponent<AssetBundleLoader>();
			assetBundleLoader.Load(assetBundleName);
			assetBundleDelegate(assetBundleLoader.assetBundle);
			UnityEngine.Object.Destroy(assetBundleLoader);
			UnityEngine.Object.Destroy(this);
		}
	}
}
