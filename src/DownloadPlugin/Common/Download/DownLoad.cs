/*
 * Runs one HTTP request for a URL as a coroutine on the given MonoBehaviour, writes the response
 * bytes to the save path and then passes them to onComplete. On a request error nothing is
 * written, and onError receives the message, this object and versionFileDownLoadError, so the
 * handler can call StartDownLoad again for the same URL and path.
 */
using System.Collections;
using Game.DownloadPlugin.Download.delegates;
using Game.DownloadPlugin.Download.Manager;
using UnityEngine;

namespace Game.DownloadPlugin.Common.Download
{
    /// <summary>
    /// fetches one file from the resource server and saves it; StartDownLoad again retries it
    /// </summary>
    public class DownLoad
    {
        public DelegateConstants.DlgOnDownBytesComplete onComplete;
        public DelegateConstants.DownLoadErrorCallback onError;
        /// <summary>
        /// Passed back unchanged through onError; DownLoadManager sets it for the version file and
        /// leaves it null for asset bundles.
        /// </summary>
        public DelegateConstants.VersionFileDownLoadError versionFileDownLoadError;

        /// <summary>
        /// Hosts the coroutine; Unity stops it if this behaviour's GameObject is destroyed or
        /// deactivated, and then neither callback fires.
        /// </summary>
        private MonoBehaviour runner;
        private string url;
        private string savePath;

        public DownLoad(MonoBehaviour runner, string url, string savePath)
        {
            this.runner = runner;
            this.url = url;
            this.savePath = savePath;
        }

        public void StartDownLoad()
        {
            runner.StartCoroutine(Load());
        }

        private IEnumerator Load()
        {
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                if (onError != null)
                {
                    onError(www.error, this, versionFileDownLoadError);
                }
                yield break;
            }
            // The file is saved before onComplete runs, so the callback may read it from disk.
            FileManager.WriteAllBytes(savePath, www.bytes);
            if (onComplete != null)
            {
                onComplete(www.bytes);
            }
        }
    }
}
