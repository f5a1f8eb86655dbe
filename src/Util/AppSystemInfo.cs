/*
 * Wraps PlayerPrefs keys for the player's UUID, device ID and version file hash, and each setter
 * saves PlayerPrefs at once. ResFileVersionInfoHashCode is a separate in-memory string that is not
 * stored.
 */
using System;
using UnityEngine;

namespace Game.Util
{
    /// <summary>
    /// 端末に保存するプレイヤーのUUID・デバイスID・バージョンファイルのハッシュ
    /// </summary>
    public class AppSystemInfo
    {
        private const string PLAYER_UUID_KEY = "PLAYER_UUID";
        private const string PLAYER_DEVICE_ID_KEY = "PLAYER_DEVICE_ID";
        private const string VERSION_FILE_HASH_CODE_KEY = "VERSION_FILE_HASH_CODE";

        public static string ResFileVersionInfoHashCode = string.Empty;

        public static string HashCodeForVersionFile
        {
            get
            {
                return PlayerPrefs.GetString(VERSION_FILE_HASH_CODE_KEY, string.Empty);
            }
            set
            {
                PlayerPrefs.SetString(VERSION_FILE_HASH_CODE_KEY, value);
                PlayerPrefs.Save();
            }
        }

        public static string GetPlayerUuid()
        {
            // An empty stored value counts as absent. A new GUID is then made and saved, so later
            // calls return that same GUID until the prefs are cleared.
            string uuid = PlayerPrefs.GetString(PLAYER_UUID_KEY, string.Empty);
            if (string.IsNullOrEmpty(uuid))
            {
                uuid = PlayerUuidGenerate();
            }
            return uuid;
        }

        public static string PlayerUuidGenerate()
        {
            string uuid = Guid.NewGuid().ToString();
            PlayerPrefs.SetString(PLAYER_UUID_KEY, uuid);
            PlayerPrefs.Save();
            return uuid;
        }

        public static string GetPlayerDeviceId()
        {
            // Returns an empty string until PlayerDeviceOveride has stored a value; unlike the
            // UUID, no device ID is generated here.
            return PlayerPrefs.GetString(PLAYER_DEVICE_ID_KEY, string.Empty);
        }

        public static void PlayerDeviceOveride(string deviceId)
        {
            PlayerPrefs.SetString(PLAYER_DEVICE_ID_KEY, deviceId);
            PlayerPrefs.Save();
        }
    }
}
