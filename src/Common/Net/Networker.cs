/*
 * Posts JSON to the game API from a coroutine and reports the outcome through one callback. Each
 * request carries identity headers, and adds the access token, client version and resource version
 * only when they are set. On success the callback gets the response parsed as T with status OK. On
 * an HTTP error it gets the error text as both the object and the status, so callers must check
 * the status before casting the object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Game.Common.CommonConstants;
using Game.Common.GlobalData;
using Game.Util;
using LitJson;
using UnityEngine;

namespace Game.Common.Net
{
    /// <summary>
    /// APIの通信処理
    /// </summary>
    public class Networker
    {
        public const string OK = "OK";

        /// <summary>
        /// status is OK on success; otherwise it is the error text.
        /// </summary>
        public delegate void ResponseCallback(object obj, string status);

        /// <summary>
        /// JSONをPOSTし、返ってきたJSONをTに変換してコールバックに渡す
        /// HTTPエラーの場合はエラー文字列（"404 Not Found"など）を渡す
        /// </summary>
        public static IEnumerator Post<T>(string url, string json, ResponseCallback callback)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json; charset=UTF-8");
            headers.Add("UUID", AppSystemInfo.GetPlayerUuid());
            headers.Add("Device-ID", AppSystemInfo.GetPlayerDeviceId());
            // Empty values are left out entirely rather than sent as blank headers.
            if (!string.IsNullOrEmpty(PlayerSenceData.accessToken))
            {
                headers.Add("Access-Token", PlayerSenceData.accessToken);
            }
            if (!string.IsNullOrEmpty(ConstantsManager.GetInstance().CLIENT_VERSION))
            {
                headers.Add("Client-Version", ConstantsManager.GetInstance().CLIENT_VERSION);
            }
            if (!string.IsNullOrEmpty(ConstantsManager.GetInstance().RESOURCE_VERSION))
            {
                headers.Add("Resource-Version", ConstantsManager.GetInstance().RESOURCE_VERSION);
            }
            headers.Add("Device-Platform", "android");

            WWW www = new WWW(url, Encoding.UTF8.GetBytes(json), headers);
            // The coroutine resumes only after the request finishes or fails.
            yield return www;

            Debuger.Log("url: " + url + " request: " + json);
            if (!string.IsNullOrEmpty(www.error))
            {
                Debuger.Log("www.error: " + www.error);
                callback(www.error, www.error);
            }
            else
            {
                Debuger.Log("response: " + www.text);
                callback(JsonMapper.ToObject<T>(www.text), OK);
            }
        }
    }
}
