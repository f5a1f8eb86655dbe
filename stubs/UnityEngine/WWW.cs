// Stand-in for the Unity engine's WWW: a real HTTP request (GET, or POST with postData) or a file:// read,
// finished on the engine's next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
        private static readonly List<WWW> inFlight = new List<WWW>();
        private static readonly TimeSpan timeout = TimeSpan.FromSeconds(60);

        private readonly Task<Result> task;
        private Result result;

        private class Result
        {
            public byte[] bytes = new byte[0];
            public string error;
            public Dictionary<string, string> headers = new Dictionary<string, string>();
        }

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)
                ? Task.Run(() => ReadFile(url))
                : Send(url, postData, headers);
            inFlight.Add(this);
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return result != null; }
        }

        public float progress
        {
            // Progress jumps from 0 straight to 1 when Settle fills the result, unlike Unity's
            // WWW, which reports partial download progress.
            get { return isDone ? 1f : 0f; }
        }

        public byte[] bytes
        {
            get { return result == null ? new byte[0] : result.bytes; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public string error
        {
            get { return result == null ? null : result.error; }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return result == null ? new Dictionary<string, string>() : result.headers; }
        }

        public AssetBundle assetBundle
        {
            get { return result == null || result.error != null ? null : AssetBundle.LoadFromMemory(result.bytes); }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public void Dispose()
        {
            // Dispose only drops the request from the list Settle finishes, so isDone then stays
            // false. The HTTP call is not cancelled, unlike Unity, which aborts the request.
            inFlight.Remove(this);
        }

        private static Result ReadFile(string url)
        {
            Result r = new Result();
            string path = Uri.UnescapeDataString(url.Substring("file://".Length));
            try
            {
                r.bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                r.error = "Couldn't open file " + path + ": " + e.Message;
            }
            return r;
        }

        private static async Task<Result> Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Result r = new Result();
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        if (string.Equals(header.Key, "Content-Length", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        if (request.Content != null && header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Content.Headers.Remove(header.Key);
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                        else
                        {
                            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                }
                using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    r.bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    string status = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    r.headers["STATUS"] = status;
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers.Concat(response.Content.Headers))
                    {
                        r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    }
                    if ((int)response.StatusCode >= 400)
                    {
                        r.error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                r.error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            return r;
        }

        // Called at the start of each frame: waits for the requests in flight and finishes them.
        internal static void Settle()
        {
            if (inFlight.Count == 0)
            {
                return;
            }
            WWW[] pending = inFlight.ToArray();
            inFlight.Clear();
            // This blocks the calling thread until every pending request finishes or 60 seconds
            // pass, unlike Unity's WWW, which never holds up a frame.
            Task.WaitAll(pending.Select(w => (Task)w.task).ToArray(), timeout);
            foreach (WWW w in pending)
            {
                if (w.task.IsCompleted)
                {
                    w.result = w.task.Result;
                }
                else
                {
                    w.result = new Result { error = "Request timeout" };
                }
            }
        }

        internal static void DropAll()
        {
            inFlight.Clear();
        }
    }
}
