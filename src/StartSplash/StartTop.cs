/*
 * Runs the title screen intro. Both images start transparent, a coroutine fades in the title and
 * then the tap-start prompt, and the white background stops catching touches only when that chain
 * ends. The skip button jumps straight to that end state.
 */
using DG.Tweening;
using Game.Common.Language;
using System.Collections;
using Game.Common.Api.BusinessEntities;
using Game.Common.Data;
using Game.Common.Popup;
using Game.Common.Factory;
using Game.Common.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace Game.StartSplash
{
    public class StartTop : MonoBehaviour
    {
        public Image        whiteBg;
        public Button       topSkipBtn;
        public Image        titleImage;
        public Image        tapstartImage;
        public Text          versionText;

        /// <summary>
        /// Alpha is zeroed in Awake so the images are hidden before the first frame is drawn,
        /// whatever alpha the prefab had; RGB is kept.
        /// </summary>
        private void Awake()
        {
            titleImage.color    = new Color(titleImage.color.r,      titleImage.color.g,      titleImage.color.b, 0);
            tapstartImage.color = new Color(tapstartImage.color.r,   tapstartImage.color.g,   tapstartImage.color.b, 0);
        }

        private void Start()
        {
            versionText.text = string.Format(LanguageJP.VERSION_TEXT, "1.0.0");
            topSkipBtn.onClick.AddListener(TopSkipBtnOnClickHandler);
        }

        /// <summary>
        /// fade in the title image after a short delay
        /// </summary>
        /// <returns></returns>
        public IEnumerator ShowImage()
        {
            // This has an effect only when run with StartCoroutine. Timeline: a 0.8 s wait, a 1.5
            // s title fade, then a 0.5 s prompt fade, so input opens about 2.8 s after start.
            yield return new WaitForSeconds(0.8f);
            titleImage.DOColor(new Color(titleImage.color.r, titleImage.color.g, titleImage.color.b, 1), 1.5f).OnComplete(ShowTitleImage);
        }

        /// <summary>
        /// when ShowImage method completes, call this。 play the bottom image
        /// </summary>
        private void ShowTitleImage()
        {
            tapstartImage.DOColor(new Color(tapstartImage.color.r, tapstartImage.color.g, tapstartImage.color.b, 1), 0.5f).OnComplete(CanClick);
        }

        private void CanClick()
        {
            // Turning off blocksRaycasts lets taps pass through the white background to the
            // controls beneath it.
            whiteBg.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }

        /// <summary>
        /// when the user click skip button, skip the splash animations and play the end status of the animations
        /// </summary>
        private void TopSkipBtnOnClickHandler()
        {
            // DOTween.Clear kills every tween in the game, not only these, so the fade chain stops
            // and its OnComplete callbacks never fire; that is why CanClick is called by hand
            // below.
            DOTween.Clear();
            gameObject.BroadcastMessage("FadeSkip");
            titleImage.color    = new Color(titleImage.color.r,   titleImage.color.g,   titleImage.color.b, 1);
            tapstartImage.color = new Color(tapstartImage.color.r,tapstartImage.color.g,tapstartImage.color.b,1);
            CanClick();
            topSkipBtn.enabled = false;
        }
    }
}
