using Game.Common.Factory;
using Game.Common.Scene;

namespace Game.Common.Util
{
    public class EventExpireDetectiveManager
    {
        /// <summary>
        /// the event has ended: leave the event pages for MyPage
        /// </summary>
        public static void CreateMyPage()
        {
            StackViewFactory.Create("Game/Main/MyPage/Prefab/MyPage", SceneConstant.sceneContainer.pageContainer, true);
        }
    }
}
