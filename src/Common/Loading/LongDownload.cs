/*
 * Shows download progress as a fill bar and a percent label, both set from one 0–1 fraction passed
 * to Progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.Common.Loading
{
    /// <summary>
    /// ダウンロードの進み具合を出す
    /// </summary>
    public class LongDownload : MonoBehaviour
    {
        public Image progressBar;
        public Text progressText;

        public void Progress(float progress)
        {
            progressBar.fillAmount = progress;
            // The percent is truncated, not rounded: 0.999 gives 99, and only 1.0 gives 100.
            progressText.text = Mathf.FloorToInt(progress * 100) + "%";
        }
    }
}
