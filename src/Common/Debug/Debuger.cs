/*
 * Forwards messages to Unity's console only while the static EnableLog switch is on; the global
 * using puts this namespace in scope for every file in the project.
 */
global using Game.Common.Debug;

namespace Game.Common.Debug
{
    /// <summary>
    /// デバッグログ（デバッグプレイヤーのみ出力）
    /// </summary>
    public class Debuger
    {
        public static bool EnableLog = false;

        public static void Log(object message)
        {
            if (EnableLog)
            {
                UnityEngine.Debug.Log(message);
            }
        }

        public static void LogError(object message)
        {
            if (EnableLog)
            {
                UnityEngine.Debug.LogError(message);
            }
        }
    }
}
