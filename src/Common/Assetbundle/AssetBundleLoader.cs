/*
 * Loads the file at LocalPathWrite plus the name plus .assetbundle synchronously through
 * AssetBundle.CreateFromFile. It then registers the bundle in AssetBundlePool under that name and
 * sets the bundle's name to match.
 */
using Game.DownloadPlugin.Download;
using UnityEngine;

namespace Game.Common.Assetbundle
{
	public class AssetBundleLoader : MonoBehaviour
	{
		private AssetBundle loadedAssetBundle;

		public AssetBundle assetBundle
		{
			get
			{
				return loadedAssetBundle;
			}
		}

		public void Load(string assetBundleName)
		{
			loadedAssetBundle = AssetBundle.CreateFromFile(ProjectSystemInfo.LocalPathWrite + assetBundleName + ".assetbundle");
			AssetBundlePool.Add(assetBundleName, loadedAssetBundle);
			loadedAssetBundle.name = assetBundleName;
		}
	}
}
