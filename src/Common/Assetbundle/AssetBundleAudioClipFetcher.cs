/*
 * Loads the sound and background-music asset bundles through AssetBundleGetter components and
 * keeps the last one delivered for unloading. Clips are served by name from bundles in
 * AssetBundlePool, through one lazily created shared instance.
 */
using Game.Common.Data;
using Game.Common.Delegate;
using Game.Common.Scene;
using UnityEngine;

namespace Game.Common.Assetbundle
{
	public class AssetBundleAudioClipFetcher
	{
		private string soundName;

		private static AssetBundleAudioClipFetcher ASSETBUNDLE_AUDIOCLIP_FETCHER;

		private AssetBundle assetBundle;

		public static AssetBundleAudioClipFetcher GetInstance()
		{
			if (ASSETBUNDLE_AUDIOCLIP_FETCHER == null)
			{
				ASSETBUNDLE_AUDIOCLIP_FETCHER = new AssetBundleAudioClipFetcher();
			}
			return ASSETBUNDLE_AUDIOCLIP_FETCHER;
		}

		public void Init()
		{
			// Both requests use the same handler, so whichever bundle arrives last is the one
			// stored and later unloaded.
			SceneConstant.coroutine.AddComponent<AssetBundleGetter>().Get(AssetBundleName.Sound.ToString(), GetAssetBundleForAudioClipCompleteHandler);
			SceneConstant.coroutine.AddComponent<AssetBundleGetter>().Get(AssetBundleName.Bgm.ToString(), GetAssetBundleForAudioClipCompleteHandler);
		}

		private void GetAssetBundleForAudioClipCompleteHandler(AssetBundle assetBundle)
		{
			this.assetBundle = assetBundle;
		}

		public void UnloadAssetBundle()
		{
			if (null != assetBundle)
			{
				// Passing true also destroys objects already loaded from this bundle, including
				// clips handed out earlier.
				assetBundle.Unload(true);
				AssetBundlePool.ClearAssetBundle(assetBundle.name);
			}
		}

		public AudioClip GetAudioClip(string s, string assetbundleName)
		{
			soundName = s;
			AssetBundle assetBundle = AssetBundlePool.Get(assetbundleName);
			AssetBundleRequest assetBundleRequest = assetBundle.LoadAssetAsync(soundName);
			// Reading asset on the pending request waits for the load to finish, so the method
			// returns synchronously; a non-AudioClip asset yields null.
			AudioClip result = assetBundleRequest.asset as AudioClip;
			return result;
		}
	}
}
