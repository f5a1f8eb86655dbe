/*
 * Plays a one-off mission clear banner: the bar stretches open, the mission image pops in, both
 * squash down, then closeHandler runs and the object is destroyed, about 2 s after Start.
 */
namespace Game.Main.StoryPage {
    using DG.Tweening;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;



    public class MissionClearAnim : MonoBehaviour {
        public delegate void CloseHandlerDelegate();

        public CloseHandlerDelegate closeHandler;

        public Image horizontalImage;
        public Image missionImage;


        private void Awake() {
            // These starting scales make the bar thin and the image invisible before the tweens
            // begin.
            horizontalImage.transform.localScale = new Vector3(1, 0.3f, 1);
            missionImage.transform.localScale = Vector3.zero;
        }

        IEnumerator Start() {
            horizontalImage.transform.DOScaleY(1, 0.3f).SetDelay(.5f).SetEase(Ease.OutBack).OnComplete(ShowMissionImage);
            yield return 0;
        }


        void ShowMissionImage() {
            missionImage.transform.DOScale(Vector3.one, 0.3f).SetDelay(0.1f)
                .SetEase(Ease.OutBack).OnComplete(HideHorizontalImage);
        }


        void HideHorizontalImage() {
            // Only the bar's tween ends the sequence; both images shrink with the same timing.
            horizontalImage.transform.DOScaleY(.2f, 0.3f).SetDelay(.5f).OnComplete(DestroyGameObject);
            missionImage.transform.DOScaleY(.2f, 0.3f).SetDelay(.5f);
        }


        void DestroyGameObject() {
            if (closeHandler != null) {
                closeHandler();
            }
            // closeHandler is called before destruction, while this object still exists.
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
}
