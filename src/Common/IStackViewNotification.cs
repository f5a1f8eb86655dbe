/*
 * Lets an object hear when a StackView starts and finishes moving in or out.
 */
namespace Game.Common
{
    public interface IStackViewNotification
    {
        void OnMoveOutStartHandler(StackView stackView);
        void OnMoveInStartHandler(StackView stackView);
        void OnMoveOutCompleteHandler(StackView stackView);
        void OnMoveInCompleteHandler(StackView stackView);
    }
}
