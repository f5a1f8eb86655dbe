/*
 * Runs one transition between an outgoing and an incoming stack view with DOTween, sliding for a
 * move configuration and fading otherwise. Each tween's completion goes through
 * StackViewSendMessage, which clears the input-blocking CanvasGroup that ViewController.Push puts
 * on the scene container, destroys the outgoing view, and forwards the event to the view by
 * SendMessage. ViewController adds a fresh instance of this component to the shared coroutine
 * object for each transition, and the instance destroys itself after forwarding.
 */
using DG.Tweening;
using Game.Common;
using Game.Common.Factory;
using DG.Tweening.Plugins.Options;
using Game.Common.View.AnimationConfiguration;
using Game.Common.Scene;
using UnityEngine;

namespace Game.Common.View
{
    public class ViewAnimationController : MonoBehaviour
    {
        public void Animate(StackView moveOutStackView, StackView moveInStackView, StackViewAnimationConfiguration stackViewAnimationConfiguration)
        {
            float duration = stackViewAnimationConfiguration.Duration;

            // With no outgoing view, no out-complete callback will remove the scene container's
            // blocking CanvasGroup, so it is removed at once.
            if (moveOutStackView == null)
            {
                CanvasGroup group = SceneConstant.sceneContainer.gameObject.GetComponent<CanvasGroup>();
                if (group != null)
                {
                    Destroy(group);
                }
            }

            if (stackViewAnimationConfiguration is StackViewMoveAnimationConfiguration)
            {
                // The incoming view is placed at the start position before the tween, so it always
                // slides from the configured offset.
                moveInStackView.transform.localPosition = stackViewAnimationConfiguration.MoveInStackViewStartPosition;
                moveInStackView.SendMessage(StackViewNotificationEnum.OnMoveInStartHandler.ToString(), moveInStackView, SendMessageOptions.DontRequireReceiver);
                moveInStackView.transform.DOLocalMove(stackViewAnimationConfiguration.MoveInStackViewTargetPosition, duration, stackViewAnimationConfiguration.Snapping)
                    .OnComplete(() => StackViewSendMessage(moveInStackView, StackViewNotificationEnum.OnMoveInCompleteHandler.ToString()));

                if (moveOutStackView != null)
                {
                    moveOutStackView.SendMessage(StackViewNotificationEnum.OnMoveOutStartHandler.ToString(), moveOutStackView, SendMessageOptions.DontRequireReceiver);
                    moveOutStackView.transform.DOLocalMove(stackViewAnimationConfiguration.MoveOutStackViewTargetPosition, duration, stackViewAnimationConfiguration.Snapping)
                        .OnComplete(() => StackViewSendMessage(moveOutStackView, StackViewNotificationEnum.OnMoveOutCompleteHandler.ToString()));
                }
                return;
            }

            // Fade path: a temporary CanvasGroup at alpha 0 is tweened to
            // FadeInStackViewStartAlpha (1 by default) and removed when the tween completes.
            CanvasGroup fadeInGroup = moveInStackView.gameObject.AddComponent<CanvasGroup>();
            fadeInGroup.alpha = 0;
            fadeInGroup.DOFade(stackViewAnimationConfiguration.FadeInStackViewStartAlpha, duration)
                .OnComplete(() => StackViewSendMessage(moveInStackView, StackViewNotificationEnum.OnFadeInCompleteHandler.ToString(), fadeInGroup));

            if (moveOutStackView != null)
            {
                CanvasGroup fadeOutGroup = moveOutStackView.gameObject.AddComponent<CanvasGroup>();
                fadeOutGroup.DOFade(stackViewAnimationConfiguration.FadeOutStackViewTargetAlpha, duration)
                    .OnComplete(() => StackViewSendMessage(moveOutStackView, StackViewNotificationEnum.OnFadeOutCompleteHandler.ToString()));
            }
        }

        private void StackViewSendMessage(StackView stackView, string methodName, CanvasGroup canvasGroup = null)
        {
            // On outgoing completion, the scene container's blocking group is removed and the
            // outgoing view is destroyed.
            if (methodName == StackViewNotificationEnum.OnMoveOutCompleteHandler.ToString() || methodName == StackViewNotificationEnum.OnFadeOutCompleteHandler.ToString())
            {
                CanvasGroup group = SceneConstant.sceneContainer.gameObject.GetComponent<CanvasGroup>();

                if (group != null)
                {
                    Destroy(group);
                }

                stackView.Destroy();
            }
			
			if (methodName == StackViewNotificationEnum.OnFadeInCompleteHandler.ToString())
			{
				Destroy(canvasGroup);
			}

            // DontRequireReceiver lets views without a matching handler ignore the message.
            stackView.SendMessage(methodName, stackView, SendMessageOptions.DontRequireReceiver);

            // Removes this per-transition component.
            Destroy(this);
        }
    }
}
