using UnityEngine;
using UnityEngine.UI;

namespace Game.Common.PhotoMusicView
{
    /// <summary>
    /// a full screen picture of a photo view: tapped, it fades away
    /// </summary>
    public class PhotoMusicViewThumb : MonoBehaviour
    {
        public Button viewThumbButton;

        public Image viewThumbImage;

        public CanvasGroup canvasGroup;

        public CanvasGroup subCanvasGroup;
    }
}
