/*
 * Names for stack view notifications: move-out and move-in start and completion, plus fade-out and
 * fade-in completion.
 */
namespace Game.Common
{
    public enum StackViewNotificationEnum
    {
        OnMoveOutStartHandler,
        OnMoveInStartHandler,
        OnMoveOutCompleteHandler,
        OnMoveInCompleteHandler,
        OnFadeOutCompleteHandler,
        OnFadeInCompleteHandler
    }
}
