/*
 * A full-screen end page that hides the header while enabled, if one exists, and opens the event
 * my page on any pointer click.
 */
using Game.Common.Factory;
using Game.Common.Scene;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Events.StoryPage
{
	public class EventScenarioEndPage : MonoBehaviour, IPointerClickHandler
	{
		public void OnPointerClick(PointerEventData eventData)
		{
			// Passes false as the last flag, whereas the other event pages pass true.
			StackViewFactory.Create ("Game/Events/MyPage/Prefab/EventMyPage", SceneConstant.sceneContainer.pageContainer, false);
		}

		void OnEnable()
		{
			//隐藏最上面的上方UI(object)
			if (SceneConstant.sceneContainer.header != null) {
				SceneConstant.sceneContainer.header.Hide();
			}
		}
	}
}
