/*
 * Reads the server base URL once from GAME_SERVER_URL, falling back to a local address, and
 * derives the API format string and the resource folder from it.
 */
using System;

namespace Game.Common.Net
{
    /// <summary>
    /// サーバーの接続先（環境変数 GAME_SERVER_URL で指定）
    /// </summary>
    public class ServiceConfig
    {
        /// <summary>
        /// Declared first because static initializers run in order and the two fields below read
        /// it.
        /// </summary>
        public static string COMMON_SERVER_IP_ADDRESS = ServerUrl();

        public static string BUSINESS_SERVER_STRING = COMMON_SERVER_IP_ADDRESS + "/{0}";

        public static string RESOURCES_FILE_DIR = COMMON_SERVER_IP_ADDRESS + "/resources/";

        private static string ServerUrl()
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(url))
            {
                url = "http://127.0.0.1:8080";
            }
            // Trimming the trailing slash keeps "/{0}" from producing a double slash.
            return url.TrimEnd('/');
        }
    }
}
