/*
 * Plays a short fade-in of a light image and then removes itself, reporting to a callback on the
 * way out. Awake makes the light transparent. Start spawns the factory content under this object
 * and fades alpha to 1 over 0.5 s after a 0.1 s delay. When the tween completes, it waits 0.2 s
 * more before destroying, about 0.8 s in total. SetData stores the material that OnDestroy passes
 * to clickCallBack.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Factory;
using Game.Common.Api.Model;
using DG.Tweening;

namespace Game.Main.StoryPage
{
    public class ContinuePage : MonoBehaviour
    {

        public CanvasGroup canvasGroup;
        public Image lightImage;

        private BELGachaCollectionMeterial gachaCollectionMeterial;

        // 代理の宣言　ここから
        public delegate void ClickCallBackDelegate(BELGachaCollectionMeterial gachaCollectionMeterial);
        public ClickCallBackDelegate clickCallBack = null;
        // 代理の宣言　ここまで

        void Awake()
        {
            lightImage.color = new Color(lightImage.color.r, lightImage.color.g, lightImage.color.b, 0.0f);
        }

        // Use this for initialization
        void Start()
        {
            GameObjectFactory.Create(gameObject.transform);

            ShortcutExtensions.DOColor(lightImage, 
                new Color(lightImage.color.r, lightImage.color.g, lightImage.color.b, 1.0f), 0.5f)
                .OnComplete(DestroyMethed).SetDelay(0.1f);
        }

        public void SetData(BELGachaCollectionMeterial gachaCollectionMeterial)
        {
            this.gachaCollectionMeterial = gachaCollectionMeterial;
        }

        private void DestroyMethed()
        {
            StartCoroutine(DestroyGameObject());
        }

        private IEnumerator DestroyGameObject()
        {
            yield return new WaitForSeconds(0.2f);
            UnityEngine.Object.Destroy(gameObject);
        }

        void OnDestroy()
        {
            // Runs on any destruction, not only after the fade; if SetData was never called the
            // callback receives null.
            if (clickCallBack != null)
            {// 代理の呼ぶ
                clickCallBack(gachaCollectionMeterial);
            }
        }
    }
}
