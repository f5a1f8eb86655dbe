/*
 * Groups the callback signatures used by the download code: progress as a float, completion
 * signals, a loaded CSV reader with its name, errors that carry the failing DownLoad and an
 * optional version-file error callback, and finished asset bundles or raw bytes.
 */
using UnityEngine;
using Game.DownloadPlugin.Common.Download;
namespace Game.DownloadPlugin.Download.delegates
{
    public class DelegateConstants
    {
        public delegate void onProgressChange(float progress);
        public delegate void AssetBundleDownloadCompleteDelegate();
        public delegate void onLoadCsvDataManager(string csvName, CachedCsvReader cachedCsvReader);

        public delegate void DownloadPageViewLoad();
        public delegate void VersionFileDownLoadError();
        public delegate void DownLoadErrorCallback(string error, DownLoad download, VersionFileDownLoadError versionFileDownLoadError = null);

        public delegate void DlgOnAssetBundleComplete(string str);
        public delegate void DlgOnDownAssetBundleComplete(AssetBundle assetBundle);
        public delegate void DlgOnDownBytesComplete(byte[] bytes);
    }
}
