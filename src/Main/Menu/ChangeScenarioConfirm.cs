#region

using Game.Common.Language;
using Game.Common.Sound;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Game.Main.Menu
{
    /// <summary>
    /// Confirms a scenario change: SetData shows the current scenario title, and the change button
    /// invokes the owner-assigned ChangeConfirmBtnClick delegate, then destroys the dialog. The
    /// close button destroys it without calling anything.
    /// </summary>
    public class ChangeScenarioConfirm : MonoBehaviour
    {
        public Button changeScenarioBtn;
        public Button closeBtn;
        
        public Text currentScenarioText;

        public delegate void ChangeConfirmDelegate();

        /// <summary>
        /// Assigned by the code that opens this dialog; it holds the actual change action.
        /// </summary>
        public ChangeConfirmDelegate ChangeConfirmBtnClick;



        // Use this for initialization
        private void Start()
        {
            changeScenarioBtn.onClick.AddListener(ChangeScenarioBtnClickHandle);
            closeBtn.onClick.AddListener(CloseBtnClickHandle);
        }

        public void SetData(string title)
        {
            currentScenarioText.text = title;
        }

        private void ChangeScenarioBtnClickHandle()
        {
            SoundControll.getInstance().CreateSound("tap");

            // With no delegate assigned, the change button only plays its sound and the dialog
            // stays open.
            if (ChangeConfirmBtnClick != null)
            {
                ChangeConfirmBtnClick();

                // Destroy takes effect at the end of the frame, so the log line after it still
                // runs.
                Destroy(gameObject);

                Debuger.Log("change scenario...");
            }
        }

        private void CloseBtnClickHandle()
        {
            SoundControll.getInstance().CreateSound("cancel");
            Destroy(gameObject);
        }

        // Update is called once per frame
        private void Update()
        {
        }

        private void OnDestroy()
        {
            changeScenarioBtn.onClick.RemoveListener(ChangeScenarioBtnClickHandle);
            closeBtn.onClick.RemoveListener(CloseBtnClickHandle);
        }
    }
}
