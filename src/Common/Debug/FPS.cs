/*
 * Shows an average frame rate, recomputed whenever at least half a second of unscaled time has
 * passed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.Common.Debug
{
    /// <summary>
    /// デバッグプレイヤーのフレームレート表示。0.5秒ごとに数え直す
    /// </summary>
    public class FPS : MonoBehaviour
    {
        private const float INTERVAL = 0.5f;

        public Text fpsText;

        private int frames;
        private float elapsed;

        private void Update()
        {
            frames++;
            elapsed += Time.unscaledDeltaTime;
            if (elapsed >= INTERVAL)
            {
                // Unscaled time keeps the rate correct when timeScale changes; e.g. 31 frames over
                // 0.52 s shows FPS 59.6.
                fpsText.text = string.Format("FPS {0:F1}", frames / elapsed);
                frames = 0;
                elapsed = 0f;
            }
        }
    }
}
