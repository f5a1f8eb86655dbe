/*
 * Brings the asset bundles in the local data folder up to date. It downloads the server's version
 * file, compares its hashes with the version file kept from the last complete update, downloads
 * the changed or missing bundles one after another, and finally replaces the local version file.
 * Init must supply the server paths before StartDownload. The callbacks share state in fields:
 * versionFileBytes holds the new file until the end, and downloadList with downloadedCount drives
 * the sequential bundle loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Game.DownloadPlugin.Common.Download;
using Game.DownloadPlugin.Download.delegates;
using Game.DownloadPlugin.Download.Model;
using Game.Util;
using UnityEngine;

namespace Game.DownloadPlugin.Download.Manager
{
    /// <summary>
    /// keeps the asset bundles in the local data folder up to date with the resource server:
    /// 1 fetch the version file (csv, a header then one "asset bundle name,hash" record a bundle)
    /// 2 fetch each bundle that is missing or whose hash differs from the last version file
    /// 3 keep the version file as the local one and tell the caller
    /// </summary>
    public class DownLoadManager : MonoBehaviour
    {
        public const string VERSION_FILE = "ResFileVersionInfo.csv";
        public const string VERSION_FILE_NEW = "ResFileVersionInfoNew.csv";
        private const string ASSET_BUNDLE_EXTENSION = ".assetbundle";

        private static DownLoadManager instance;

        public DelegateConstants.AssetBundleDownloadCompleteDelegate AssetBundleDownloadComplete;
        public DelegateConstants.DownloadPageViewLoad onDownloadPageView;
        public DelegateConstants.DownLoadErrorCallback onDownLoadError;
        public DelegateConstants.onProgressChange progressChangeCallBack;

        private ParameterData parameterData;
        private byte[] versionFileBytes;
        private List<string> downloadList = new List<string>();
        private int downloadedCount;

        public static DownLoadManager Instance()
        {
            if (instance == null)
            {
                instance = new GameObject("DownLoadManager").AddComponent<DownLoadManager>();
            }
            return instance;
        }

        public void Init(ParameterData parameterData)
        {
            this.parameterData = parameterData;
        }

        public void StartDownload()
        {
            DownloadVersionFile();
        }

        private void DownloadVersionFile()
        {
            // The new version file is saved under a separate name, so the old one stays readable
            // for comparison until every bundle has arrived.
            DownLoad download = new DownLoad(this, parameterData.versionFilePath, FileManager.PathFormat(VERSION_FILE_NEW));
            download.onComplete = VersionFileDownloadComplete;
            download.onError = DownLoadError;
            download.versionFileDownLoadError = DownloadVersionFile;
            download.StartDownLoad();
        }

        private void VersionFileDownloadComplete(byte[] bytes)
        {
            versionFileBytes = bytes;
            // MD5 of the raw file bytes as 32 lowercase hex digits; it becomes the current
            // resource version only in DownloadComplete.
            AppSystemInfo.ResFileVersionInfoHashCode = HashCode(bytes);

            Dictionary<string, string> newVersion = ReadVersionFile(Encoding.UTF8.GetString(bytes));
            Dictionary<string, string> oldVersion = new Dictionary<string, string>();
            if (FileManager.Exists(FileManager.PathFormat(VERSION_FILE)))
            {
                oldVersion = ReadVersionFile(File.ReadAllText(FileManager.PathFormat(VERSION_FILE)));
            }

            downloadList.Clear();
            downloadedCount = 0;
            foreach (KeyValuePair<string, string> bundle in newVersion)
            {
                string oldHash;
                // A bundle is fetched when the old file lacks it, lists a different hash for it,
                // or its .assetbundle file is missing locally; bundles that appear only in the old
                // file are neither fetched nor deleted.
                if (!oldVersion.TryGetValue(bundle.Key, out oldHash) || oldHash != bundle.Value
                    || !FileManager.Exists(FileManager.PathFormat(bundle.Key + ASSET_BUNDLE_EXTENSION)))
                {
                    downloadList.Add(bundle.Key);
                }
            }

            // The download page is shown only when something needs fetching; with an empty list,
            // the next call completes at once.
            if (downloadList.Count > 0 && onDownloadPageView != null)
            {
                onDownloadPageView();
            }
            DownloadNextAssetBundle();
        }

        private void DownloadNextAssetBundle()
        {
            // downloadedCount is both the progress count and the index of the next bundle, so
            // downloads run one at a time in list order.
            if (downloadedCount >= downloadList.Count)
            {
                DownloadComplete();
                return;
            }
            string fileName = downloadList[downloadedCount] + ASSET_BUNDLE_EXTENSION;
            DownLoad download = new DownLoad(this, parameterData.assetbundleFilePath + fileName, FileManager.PathFormat(fileName));
            download.onComplete = AssetBundleDownloadCompleteHandler;
            download.onError = DownLoadError;
            download.StartDownLoad();
        }

        private void AssetBundleDownloadCompleteHandler(byte[] bytes)
        {
            downloadedCount++;
            if (progressChangeCallBack != null)
            {
                // Fraction of bundles done: 3 of 12 gives 0.25, and the value reaches 1 on the
                // last bundle.
                progressChangeCallBack((float)downloadedCount / downloadList.Count);
            }
            DownloadNextAssetBundle();
        }

        private void DownloadComplete()
        {
            // Written only after all bundles succeed; if a run stops earlier, the next run
            // compares against the old file again and fetches every changed bundle, including ones
            // already saved.
            FileManager.WriteAllBytes(FileManager.PathFormat(VERSION_FILE), versionFileBytes);
            FileManager.DeleteFile(FileManager.PathFormat(VERSION_FILE_NEW));
            AppSystemInfo.HashCodeForVersionFile = AppSystemInfo.ResFileVersionInfoHashCode;
            Game.Common.CommonConstants.ConstantsManager.GetInstance().RESOURCE_VERSION = AppSystemInfo.HashCodeForVersionFile;
            if (AssetBundleDownloadComplete != null)
            {
                AssetBundleDownloadComplete();
            }
        }

        /// <summary>
        /// With no onDownLoadError set, an error ends the update silently; bundle errors pass a
        /// null retry delegate, so the caller retries those through the DownLoad object.
        /// </summary>
        private void DownLoadError(string error, DownLoad download, DelegateConstants.VersionFileDownLoadError versionFileDownLoadError)
        {
            if (onDownLoadError != null)
            {
                onDownLoadError(error, download, versionFileDownLoadError);
            }
        }

        private static Dictionary<string, string> ReadVersionFile(string text)
        {
            Dictionary<string, string> version = new Dictionary<string, string>();
            CachedCsvReader reader = new CachedCsvReader(new StringReader(text), true);
            while (reader.ReadNextRecord())
            {
                // Column 0 is the bundle name and column 1 its hash; each record needs both, and a
                // repeated name keeps its last hash.
                version[reader[0]] = reader[1];
            }
            return version;
        }

        private static string HashCode(byte[] bytes)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", string.Empty).ToLower();
            }
        }
    }
}
