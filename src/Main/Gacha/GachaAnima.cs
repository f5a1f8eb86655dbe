/*
 * Plays a timed intro: the white overlay starts opaque and fades out, the background and title
 * slide to x 0, then the overlay fades back in and the object destroys itself. Each tween's
 * OnComplete starts the next step, so TitleMove runs at about 0.7 s, WhiteBgFade at 1.0 s and
 * destruction at 2.2 s.
 */
using UnityEngine;
using DG.Tweening;
using Game.Common.GlobalData;
using Game.Common.View;
using Game.Common.Factory;
using Game.Common.Data;
using Game.Common.Language;
using Game.Common.Api.Model;
using Game.Util;
using Game.Common.Scene;
using Game.Common.Assetbundle;
using Game.Api.Model.PlayerSignIn;
using UnityEngine.UI;
using Game.Common.Sound;
using Game.Main.Menu;

namespace Game.Main.Gacha
{
    public class GachaAnima : MonoBehaviour
    {
        public Image bg;

        public Image title;

        public Image whiteBg;

        void Start()
        {
            whiteBg.color = new Color(whiteBg.color.r, whiteBg.color.g, whiteBg.color.b, 1);
            whiteBg.DOColor(new Color(whiteBg.color.r, whiteBg.color.g, whiteBg.color.b, 0), 0.5f).SetDelay(0.2f).OnComplete(TitleMove);
        }

        private void TitleMove()
        {
            // Only the title's tween continues the chain; the 0.1 s background slide finishes
            // before it and triggers nothing.
            bg.GetComponent<Transform>().DOLocalMoveX(0, 0.1f).SetEase(Ease.OutQuint);
            title.GetComponent<Transform>().DOLocalMoveX(0, 0.2f).SetDelay(0.1f).SetEase(Ease.InOutCirc).OnComplete(WhiteBgFade);
        }

        private void WhiteBgFade()
        {
            whiteBg.DOColor(new Color(whiteBg.color.r, whiteBg.color.g, whiteBg.color.b, 1), 0.5f).SetDelay(0.7f).OnComplete(DestroyGameObject);
        }

        private void DestroyGameObject()
        {
            Destroy(gameObject);
        }
    }
}
