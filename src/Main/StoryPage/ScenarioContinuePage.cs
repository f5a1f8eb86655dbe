/*
 * Tap target shown between scenario steps; a tap shows any pending chapter bonus, advances the
 * scenario, removes this page, and lets the StoryResult page show its heart effect against the
 * pre-scenario character group.
 */
namespace Game.Main.StoryPage
{
	using UnityEngine;
	using UnityEngine.EventSystems;
	using Game.Common.Factory;
	using Scenario;
	using Common.Scene;

	public class ScenarioContinuePage : MonoBehaviour, IPointerClickHandler
    {
		void Start () {
			GameObjectFactory.Create (gameObject.transform);
		}

		public void OnPointerClick (PointerEventData eventData) {
			if (ScenarioController.GetInstance ().isShowChapterBonus) {
				ScenarioController.GetInstance ().ShowBonus ();			
			}
			ScenarioController.GetInstance ().CheckNextStep ();
			// Destroy only takes effect at the end of the frame, so the lookup below still runs.
			Destroy (this.gameObject);

			Transform t = SceneConstant.sceneContainer.pageContainer.FindChild ("StoryResult");

			if (t != null) {
				StoryResult script = t.GetComponent<StoryResult> ();
				script.SetBeforePlayerCharacterGroup (ScenarioAPISender.GetInstance ().beforePlayerCharacterGroup);
                script.canShowHeartEffect = true;
			}
         }
    }
}
