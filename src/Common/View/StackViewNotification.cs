/*
 * Base MonoBehaviour with empty virtual handlers; ViewAnimationController invokes these by name
 * through SendMessage, so subclasses override only the events they need.
 */
using Game.Common;
using UnityEngine;

namespace Game.Common.View
{
    public class StackViewNotification : MonoBehaviour, IStackViewNotification
    {
        public virtual void OnMoveOutStartHandler(StackView stackView) { }
        public virtual void OnMoveInStartHandler(StackView stackView) { }
        public virtual void OnMoveOutCompleteHandler(StackView stackView) { }
        public virtual void OnMoveInCompleteHandler(StackView stackView) { }
    }
}
