/*
 * Lazily creates one shared instance whose public string fields hold header values such as the
 * UUID, device id and versions. These fields stay null until other code assigns them.
 */
namespace Game.Common.CommonConstants
{
    /// <summary>
    /// 通信ヘッダなどに使う値を保持する
    /// </summary>
    public class ConstantsManager
    {
        private static ConstantsManager instance;

        public string PLAYER_UUID_VALUE;
        public string PLAYER_DEVICE_ID_VALUE;
        public string CLIENT_VERSION;
        public string RESOURCE_VERSION;
        public string CHARGE_VERIFY_API;
        public string SERVER_IP;

        public static ConstantsManager GetInstance()
        {
            if (instance == null)
            {
                instance = new ConstantsManager();
            }
            return instance;
        }
    }
}
