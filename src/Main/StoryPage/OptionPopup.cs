/*
 * Lets the player adjust scenario message speed and window opacity with two sliders, storing both
 * in PlayerPrefs and applying them at once to a running scenario.
 */
namespace Game.Main.StoryPage {
    using Common.Language;
	using Scenario;
	using UnityEngine;
    using UnityEngine.UI;


    public class OptionPopup : MonoBehaviour
    {
        public Slider SpeedSlider;
        public Slider DepthSlider;
        public Button cancelBtn;
        public const string SPEED_VALUE = "SPEED_VALUE";
        public const string DEPTH_VALUE = "DEPTH_VALUE";

        int SPEED_NUM;
        int DEPTH_NUM;

        void Start()
        {
            // Saved values default to 50 for speed and 100 for depth when nothing is stored yet.
            SpeedSlider.value = (float)PlayerPrefs.GetInt(SPEED_VALUE, 50);
            DepthSlider.value = (float)PlayerPrefs.GetInt(DEPTH_VALUE, 100);

            cancelBtn.onClick.AddListener(CancelBtnOnClickHandler);
        }

        void OnDestroy()
        {
            cancelBtn.onClick.RemoveListener(CancelBtnOnClickHandler);
        }

        void CancelBtnOnClickHandler()
        {
            Destroy(this.gameObject);
        }

        public void SpeedValueChange(float single)
        {
            // The slider value is truncated to an int, stored, then scaled by 1/100, so 50 gives a
            // message speed of 0.5.
            SPEED_NUM = (int)single;
            PlayerPrefs.SetInt(SPEED_VALUE, SPEED_NUM);
            if (ScenarioController.GetInstance().scenario != null) {
                ScenarioController.GetInstance().scenario.advEngine.Config.MessageSpeed = SPEED_NUM / 100f;
            }
        }

        public void DepthValueChange(float single)
        {
            // Depth is inverted into transparency: 100 gives 0 and 30 gives 0.7.
            DEPTH_NUM = (int)single;
            PlayerPrefs.SetInt(DEPTH_VALUE, DEPTH_NUM);
            if (ScenarioController.GetInstance().scenario != null) {
                ScenarioController.GetInstance().scenario.advEngine.Config.MessageWindowTransparency = 1.0f - (float)DEPTH_NUM / 100.0f;
            }
        }
    }
}
