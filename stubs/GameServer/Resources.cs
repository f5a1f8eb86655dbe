// Stand-in for the game's resource server: the version file (a header, then "asset bundle name,hash" a bundle),
// the asset bundles named by AssetBundleName (a few bytes each, which change with the state's resource version:
// the engine stand-in gives blank assets from any bundle file) and the scenario files under utagefiles/.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Game.Common.Assetbundle;

namespace GameServer
{
    public static class Resources
    {
        public const string RESOURCES_DIR = "resources/";
        public const string VERSION_FILE = "versionfile.csv";
        public const string ASSET_BUNDLE_EXTENSION = ".assetbundle";
        public const string UTAGE_DIR = "utagefiles/";

        public static byte[] Get(Server server, string path)
        {
            if (path == RESOURCES_DIR + VERSION_FILE)
            {
                return VersionFile(server.State.resource_version);
            }
            if (path.StartsWith(RESOURCES_DIR) && path.EndsWith(ASSET_BUNDLE_EXTENSION))
            {
                string name = path.Substring(RESOURCES_DIR.Length, path.Length - RESOURCES_DIR.Length - ASSET_BUNDLE_EXTENSION.Length);
                if (Enum.GetNames(typeof(AssetBundleName)).Contains(name))
                {
                    return AssetBundle(name, server.State.resource_version);
                }
            }
            if (path.StartsWith(Api.MyPage.WEBVIEW_DIR))
            {
                return Api.MyPage.WebPage(server.Master, path.Substring(Api.MyPage.WEBVIEW_DIR.Length), server.Clock());
            }
            if (path.StartsWith(UTAGE_DIR))
            {
                return UtageFile(server, path.Substring(UTAGE_DIR.Length));
            }
            throw new ApiError(404, "no file " + path);
        }

        public static byte[] AssetBundle(string name, int version)
        {
            return Encoding.UTF8.GetBytes("AssetBundle " + name + " " + version);
        }

        /// <summary>
        /// the resource version as the client sends it (Resource-Version): the version file's MD5
        /// </summary>
        public static string Version(State state)
        {
            return Convert.ToHexString(MD5.HashData(VersionFile(state.resource_version))).ToLower();
        }

        public static byte[] VersionFile(int version)
        {
            StringBuilder text = new StringBuilder("name,hash\n");
            foreach (string name in Enum.GetNames(typeof(AssetBundleName)))
            {
                text.Append(name).Append(',').Append(Convert.ToHexString(MD5.HashData(AssetBundle(name, version))).ToLower()).Append('\n');
            }
            return Encoding.UTF8.GetBytes(text.ToString());
        }

        /// <summary>
        /// Boot.tsv lists the scenario files of the master data; a scenario file holds its label
        /// </summary>
        private static byte[] UtageFile(Server server, string file)
        {
            StringBuilder text = new StringBuilder();
            if (file == "Boot.tsv")
            {
                text.Append("FileName\n");
                foreach (string name in server.Master.Rows("m_scenario").Select(r => Master.Str(r, "utage_file_path") + "/" + Master.Str(r, "utage_file_name")).Distinct())
                {
                    text.Append(name).Append('\n');
                }
            }
            else
            {
                text.Append('*').Append(System.IO.Path.GetFileNameWithoutExtension(file)).Append('\n');
            }
            return Encoding.UTF8.GetBytes(text.ToString());
        }
    }
}
