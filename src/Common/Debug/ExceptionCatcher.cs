/*
 * Puts the message of each logged exception into a UI text: Awake subscribes to Unity's global log
 * event and OnDestroy unsubscribes, so the handler is attached only while the component lives.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.Common.Debug
{
    /// <summary>
    /// デバッグプレイヤーの例外検知。起きた例外を画面に出す
    /// </summary>
    public class ExceptionCatcher : MonoBehaviour
    {
        public Text exceptionText;

        private void Awake()
        {
            Application.logMessageReceived += LogMessageReceivedHandler;
        }

        private void OnDestroy()
        {
            Application.logMessageReceived -= LogMessageReceivedHandler;
        }

        private void LogMessageReceivedHandler(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
            {
                // Only the message is shown; the stack trace is dropped and each new exception
                // overwrites the previous one.
                exceptionText.text = condition;
            }
        }
    }
}
