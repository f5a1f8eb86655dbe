/*
 * Fever banner animation: the image starts almost transparent at five times its size and waits
 * half a second. It then shrinks linearly to normal size over 0.8 seconds, after which ImageLeave
 * takes over.
 */
using DG.Tweening;
using Game.Common.Sound;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Game.Common;
using Game.Common.Factory;
using Game.Common.Scene;

namespace Game.Main.Battle
{

    public partial class FeverAnima : MonoBehaviour
    {
        public Image feverImage;

        void Awake()
        {
            //初始状态全透明
            this.feverImage.color = new Color(this.feverImage.color.r, this.feverImage.color.g, this.feverImage.color.b, 0.01f);

            //五倍大小
            this.feverImage.transform.localScale = new Vector3(5, 5, 5);
        }

        IEnumerator Start()
        {
            yield return new WaitForSeconds(0.5f);
            this.ShowSlow();
        }
        private void ShowSlow() {
            this.feverImage.transform.DOScale(Vector3.one,0.8f).SetEase(Ease.Linear).OnComplete(ImageLeave);
        }
        //Image动画消失
        private void DestroyGameObject()
        {
            Destroy(this.gameObject);
        }
    }
}
