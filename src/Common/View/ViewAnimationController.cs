using DG.Tweening;
using Game.Common;
using Game.Common.Constant;
using Game.Common.Factory;
using DG.Tweening.Plugins.Options;
using Game.Common.Label;
using Game.Common.View.AnimationConfiguration;
using Game.Common.Scene;
using UnityEngine;

namespace Game.Common.View
{
    public class ViewAnimationController : MonoBehaviour
    {
        private void StackViewSendMessage(StackView stackView, string methodName, CanvasGroup canvasGroup = null)
        {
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

            stackView.SendMessage(methodName, stackView, SendMessageOptions.DontRequireReceiver);

            Destroy(this);
        }
    }
}
