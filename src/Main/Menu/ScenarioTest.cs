/*
 * Debug screen that plays one scenario from a typed type number, path and name.
 */
using Game.Common.GlobalData;
using Game.Common.View;
using Game.Scenario;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Menu
{
    public class ScenarioTest : MonoBehaviour
    {
        public Button backBtn;
        public Button playBtn;
        public InputField type;
        public InputField path;
        public InputField name;

        void Start()
        {
            backBtn.onClick.AddListener(BackBtnClickHandler);
            playBtn.onClick.AddListener(PlayBtnClickHandler);
        }

        private void BackBtnClickHandler()
        {
            ViewController.GetInstance().Back(null, true);
        }

        /// <summary>
        /// Nothing plays if any field is blank or a GameObject named Scenario already exists. The
        /// type field must hold an integer, because int.Parse throws otherwise.
        /// </summary>
        private void PlayBtnClickHandler()
        {
            if (type.text.Trim().Length <= 0 || path.text.Trim().Length <= 0 || name.text.Trim().Length <= 0)
                return;
            GameObject scenario = GameObject.Find("Scenario");
            if (scenario != null)
                return;
            ScenarioController.GetInstance().PlaySingle(int.Parse(type.text.Trim()), path.text.Trim(), name.text.Trim(), 
                ScenarioEntrance.None, null, true);
        }
    }
}
