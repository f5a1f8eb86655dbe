/*
 * Fades feverImage out over 0.5 s after a 0.5 s delay, then calls DestroyGameObject, so the object
 * goes away about 1 s after ImageLeave.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.Main.Battle
{
    public partial class FeverAnima
    {
        private const float LEAVE_DELAY = 0.5f;
        private const float LEAVE_DURATION = 0.5f;

        //Imageが消えてから自身を削除する
        private void ImageLeave()
        {
            this.feverImage.DOFade(0f, LEAVE_DURATION).SetDelay(LEAVE_DELAY).OnComplete(DestroyGameObject);
        }
    }
}
