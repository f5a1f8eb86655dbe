/*
 * Shows an event checkpoint that needs a point total. Start compares the current event character's
 * points with the checkpoint's required points, fills the labels and progress slider, and switches
 * between the achieved layout, which has the check button, and the not-achieved layout with its
 * warning panel. Pressing check plays a mission clear animation; when it closes, the checkpoint
 * request is sent, and on success the ticket check page opens. The battle button clears the guest
 * list and requests battle guests before opening the event battle page, and the my page button
 * opens the event my page.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Main.StoryPage;
using Game.Common.Data;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.GlobalData;
using Game.Common.Util;
using Game.Common.MasterEntities;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.ConstDef;
using Game.Common.View;
using Game.Common.Scene;
using Game.Scenario;
using Game.Common.Api.BusinessEntities;

namespace Game.Events.StoryPage
{
	public class EventNormalCheckPoint : MonoBehaviour
	{
		public Button battleBtn;
		public Button checkButton;

		public GameObject notAchievePanel;
		public Button mypageBtn;
		
		public Text currentFan;
		public Text achieveFan;
		public Slider slider;
		public Image cleared;
		public Text description;
		public Text currentUnit;
		public Text totalUnit;
		public Text warningText;

		public GameObject NotAchieve;


		void Start()
		{
			Game.Events.Avatar.EventInstance.GetInstance().CreateBgSprite (this.transform);
			battleBtn.onClick.AddListener (new UnityEngine.Events.UnityAction (BattleBtnClickHandler));
			mypageBtn.onClick.AddListener (new UnityEngine.Events.UnityAction (MypageBtnClickHandler));

			int currentPoint = Game.Events.Avatar.EventInstance.GetInstance().GetCurrentEventCharacter().point;
			currentFan.text = currentPoint.ToString();
			achieveFan.text = ScenarioData.ScenarioEventsCheckPoint.point.ToString();
			description.text = ScenarioData.ScenarioEventsCheckPoint.description;
			// The unit name is appended to fixed prefixes for the current and required labels.
			currentUnit.text = "現在の" + Game.Events.Avatar.EventInstance.GetInstance().GetEvent ().unit_name;
			totalUnit.text = "必要" + Game.Events.Avatar.EventInstance.GetInstance().GetEvent ().unit_name;
			slider.enabled = false;
			// The ratio is clamped to 1. For example, 150 of 100 points gives 1, and 40 of 100
			// gives 0.4.
			slider.value = Mathf.Min ((float)currentPoint/ScenarioData.ScenarioEventsCheckPoint.point,1f);

			// Reaching exactly the required points counts as achieved. In the achieved layout the
			// two point labels and the slider sit at fixed positions about 30 units lower than in
			// the other layout.
			if (currentPoint >= ScenarioData.ScenarioEventsCheckPoint.point) 
			{
				notAchievePanel.SetActive (false);
				checkButton.gameObject.SetActive (true);
				currentFan.transform.localPosition = new Vector3 (96, 63, 0);
				slider.transform.localPosition = new Vector3 (0, 5, 0);
				achieveFan.transform.localPosition = new Vector3 (147, -50, 0);
			} 
			else 
			{
				notAchievePanel.SetActive (true);
				NotAchieve.SetActive (true);
				warningText.text = string.Format (LanguageJP.EVENT_CHECK_POINT_WARNING, Game.Events.Avatar.EventInstance.GetInstance().GetEvent ().unit_name);
				checkButton.gameObject.SetActive (false);
				currentFan.transform.localPosition = new Vector3 (96, 94, 0);
				slider.transform.localPosition = new Vector3 (0, 35, 0);
				achieveFan.transform.localPosition = new Vector3 (147, -22, 0);
			}
			// Registered in both cases, although the check button is only shown when the points
			// are achieved.
			checkButton.onClick.AddListener (CheckButtonOnClickHandler);
		}

		/// <summary>
		/// Removes the listeners added in Start. A new UnityAction for the same method and target
		/// compares equal, so it matches the one that was added.
		/// </summary>
		private void OnDestroy()
		{
			checkButton.onClick.RemoveListener (CheckButtonOnClickHandler);
			battleBtn.onClick.RemoveListener (new UnityEngine.Events.UnityAction (BattleBtnClickHandler));
			mypageBtn.onClick.RemoveListener (new UnityEngine.Events.UnityAction (MypageBtnClickHandler));
		}

		/// <summary>
		/// The checkpoint request is not sent here. It is sent only when the animation calls back
		/// through closeHandler.
		/// </summary>
		private void CheckButtonOnClickHandler()
		{

			GameObject checkPointObj = GameObjectFactory.Create ("Game/Common/Prefab/MissionClearAnim",SceneConstant.animeEffectContainer.transform );
			MissionClearAnim clearAnimScript = checkPointObj.GetComponent<MissionClearAnim> ();
			clearAnimScript.closeHandler = new MissionClearAnim.CloseHandlerDelegate(CloseMissionClearAnim);
		}

		void CloseMissionClearAnim()
		{
			SendScenarioCheckpointAPI ();
		}

		void SendScenarioCheckpointAPI()
		{
			BELScenarioEventsCheckpointLogic logic = this.gameObject.AddComponent<BELScenarioEventsCheckpointLogic> ();
			logic.functionDel = BELScenarioCheckpointCompleteHandler;
			logic.launch = true;
		}

		/// <summary>
		/// On failure the page stays as it is.
		/// </summary>
		private void BELScenarioCheckpointCompleteHandler(bool success, System.Object obj)
		{
			if (success) 
			{
				StackViewFactory.Create("Game/Events/StoryPage/Prefab/EventTicketCheck", SceneConstant.sceneContainer.pageContainer, true);

			}
		}

		private void BattleBtnClickHandler()
		{
			// Cleared before each guest request, so the request starts from an empty list.
			GlobalData.PlayerSenceData.eventHadPKGuestList.Clear ();
			BattlePKDataInit ();
		}

		private void BattlePKDataInit()
		{
			BELEventBattlePKGuestLogic logic = this.gameObject.AddComponent<BELEventBattlePKGuestLogic> ();

			logic.functionDel = GuestPlayerLogicCallBack;
			logic.launch = true;
		}

		private void GuestPlayerLogicCallBack(bool success, System.Object obj)
		{
			if (success) 
			{
				StackViewFactory.Create("Game/Events/Battle/Prefab/EventBattle", SceneConstant.sceneContainer.pageContainer, true);
			}
		}

		private void MypageBtnClickHandler()
		{
			StackViewFactory.Create ("Game/Events/MyPage/Prefab/EventMyPage", SceneConstant.sceneContainer.pageContainer, true);
		}
	}
}
