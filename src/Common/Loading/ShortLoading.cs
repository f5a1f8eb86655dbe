/*
 * Fades a loading overlay's CanvasGroup to zero with DOTween and then destroys the object.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.Common.Loading
{
    public class ShortLoading : MonoBehaviour
    {
        private const float FADE_DURATION = 0.5f;

        /// <summary>
        /// 消えてから自分を削除する
        /// </summary>
        public void FadeOut()
        {
            // Needs a CanvasGroup on the same object; destruction waits 0.5 s for OnComplete.
            GetComponent<CanvasGroup>().DOFade(0, FADE_DURATION).OnComplete(() => Destroy(gameObject));
        }
    }
}
