/*
 * Moves Icon back and forth between anchorToPos and anchorFromPos, each leg lasting during
 * seconds. Each tween's OnComplete starts the opposite leg, so once actionTo or actionFrom runs,
 * the motion repeats endlessly. Start only records the icon's starting local position.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.Main.Prologue
{
    public class IconAnimation : MonoBehaviour
    {
        public RectTransform Icon;
        public float during = 1f;
        public Vector3 anchorToPos = Vector3.zero;
        public Vector3 anchorFromPos = Vector3.one;
        private Vector3 startPoint;
        private Tweener tween;
        private Tweener tween2;

        void Start()
        {
            startPoint = Icon.localPosition;
        }

        private void actionTo()
        {
            tween2 = Icon.DOAnchorPos(anchorFromPos, during).OnComplete(actionFrom);
        }

        private void actionFrom()
        {
            tween = Icon.DOAnchorPos(anchorToPos, during).OnComplete(actionTo);
        }
    }
}
