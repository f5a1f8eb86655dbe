/*
 * Overlays MyPage during the tutorial and guides the player to one button. ShowMyPageOfBattle
 * leaves only the battle button active, with a pointing arrow; a click fetches the guest list and
 * then opens the battle page. ShowMyPageOfScenario hides the overlay button so that the real
 * scenario button ends the tutorial.
 */
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Main.MyPage;
using Game.Common.GlobalData;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api;
using Game.Manager;
using Game.Main;
using UnityEngine;
using UnityEngine.UI;
using Game.Util;

namespace Game.Tutorial
{
	public class MyPageTutorial : MonoBehaviour
	{
		public Button		scenarioBtn;
		
		public Button		BattleBtn;
		
		public GameObject	arrowContainer;

	    void Start()
	    {
	        // Invoke finds the method by its name string, so renaming TurorialButtonEnable
	        // silently stops it. After one second it enables both buttons, whatever the Show
	        // methods set.
	        Invoke("TurorialButtonEnable", 1f);
	    }

		public void Suicide()
		{
			Destroy(this.gameObject);
		}

		public void ShowMyPageOfBattle()
		{
			BattleBtn.GetComponent<Image>().sprite = PrefabImage.Get("Game/Tutorial/Prefab/Image/btn_BATTLE");
			scenarioBtn.GetComponent<Image>().sprite = PrefabImage.Get("Game/Tutorial/Prefab/Image/btn_read_scenario_50alpha");
			BattleBtn.enabled = true;
			scenarioBtn.enabled = false;

			BattleBtn.onClick.AddListener(BattleButtonOnClickHandler);
			GameObjectFactory.Create("Game/Tutorial/Prefab/TutorialArrow", arrowContainer.transform);
	        // Rotate adds 45 degrees about z on every call.
	        arrowContainer.transform.Rotate(new Vector3(0, 0, 45));
	    }

        public void ShowMyPageOfScenario()
	    {
            BattleBtn.enabled = false;
            scenarioBtn.enabled = false;
            scenarioBtn.gameObject.SetActive(false);

            // FindChild returns null when no MyPage child exists, which throws here. Each call
            // adds another listener.
            SceneConstant.sceneContainer.pageContainer.transform.FindChild("MyPage").GetComponent<Main.MyPage.MyPage>().scenarioButton.onClick.AddListener(() =>
		    {
                TutorialController.getInstance().DestroyMyPageTutorial();
		    });
		}

		private void BattleButtonOnClickHandler()
		{
            PlayerSenceData.hadPKGuestList.Clear();
            BattlePKDataInit();
		}


        private void BattlePKDataInit()
        {
            BELGuestPlayerListLogic guest = this.gameObject.AddComponent<BELGuestPlayerListLogic>();
            guest.functionDel = GuestPlayerLogicCallBack;
            guest.launch = true;
        }

        void GuestPlayerLogicCallBack(bool success, object obj)
        {
            // On failure nothing happens, and the battle button can be clicked again.
            if (success)
            {
                StackViewFactory.Create("Game/Main/Battle/Prefab/Battle", SceneConstant.sceneContainer.pageContainer,true);
                TutorialController.getInstance().DestroyMyPageTutorial();
            }
        }

        private void TurorialButtonEnable()
        {
            scenarioBtn.enabled = true;
            BattleBtn.enabled = true;

        }
	}

}
