/*
 * Loops a squash-and-stretch scale on its own object: StartAnimation tweens to scale1,
 * TweenComplete then tweens to scale2 and calls StartAnimation again, and the loop continues while
 * play is true.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.Main.Shop
{
    public class FlickerAnimation : MonoBehaviour
    {
        public Vector3 scale1 = new Vector3(0.8f, 1.3f, 1);
        public Vector3 scale2 = new Vector3(1.2f, 0.9f, 1);
        public float interval1 = 0.3f;
        public float interval2 = 0.3f;
        private GameObject target;
        public bool play;

        private void Start()
        {
            StartPlay();
        }

        public void StartPlay()
        {
            target = gameObject;
            play = true;
            StartAnimation();
        }

        public void StopPlay()
        {
            // Stops the loop only at the next StartAnimation check. A running scale1 tween and the
            // scale2 tween after it still finish, so the object comes to rest at scale2.
            play = false;
        }

        public void StartAnimation()
        {
            if (play)
            {
                target.transform.DOScale(scale1, interval1).OnComplete(TweenComplete);
            }
        }

        public void TweenComplete()
        {
            target.transform.DOScale(scale2, interval2).OnComplete(StartAnimation);
        }
    }
}
