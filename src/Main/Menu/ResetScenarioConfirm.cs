/*
 * Yes/no dialog for resetting the scenario. Start sets the texts and wires both buttons. Confirm
 * plays "tap", invokes the ResetConfirmBtnClick delegate and closes the dialog. Cancel plays
 * "cancel" and closes the dialog. The caller must assign the delegate before confirm is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common;
using Game.Common.Sound;
using Game.Common.Language;

namespace Game.Main.Menu
{
    public class ResetScenarioConfirm : MonoBehaviour
    {
        public Text title;
        public Text mainText;
        public Button confirmBtn;
        public Button cancleBtn;
        public ResetConfirmDelegate ResetConfirmBtnClick;

        // Use this for initialization
        void Start()
        {
            SetSTATICText();

            confirmBtn.onClick.AddListener(ConfirmBtnOnclickHandler);
            cancleBtn.onClick.AddListener(CancleBtnOnclickHandler);
        }

        void SetSTATICText()
        {
            title.text = LanguageJP.MENU_SCENARIOSWITCH_RESETSCENARIOCONFIRM_TITLE;
            mainText.text = LanguageJP.MENU_SCENARIOSWITCH_RESETSCENARIOCONFIRM_MAINTEXT;
            confirmBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_SCENARIOSWITCH_RESETSCENARIOCONFIRM_CONFIRMBTNTEXT;
            cancleBtn.GetComponentInChildren<Text>().text = LanguageJP.NO_BTN;
        }

        void ConfirmBtnOnclickHandler()
        {
            SoundControll.getInstance().CreateSound("tap");
            // With no delegate assigned, confirm only plays the sound and the dialog stays open.
            if (ResetConfirmBtnClick != null)
            {
                ResetConfirmBtnClick();
                // Destroy takes effect at the end of the frame, so the log line below still runs.
                Destroy(gameObject);
                Debuger.Log("confirm reset");
            }
        }

        void CancleBtnOnclickHandler()
        {
            SoundControll.getInstance().CreateSound("cancel");
            Destroy(gameObject);
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnDestroy()
        {
            confirmBtn.onClick.RemoveListener(ConfirmBtnOnclickHandler);
            cancleBtn.onClick.RemoveListener(CancleBtnOnclickHandler);
        }

        /// <summary>
        /// Parameterless callback type that the creator assigns to ResetConfirmBtnClick.
        /// </summary>
        public delegate void ResetConfirmDelegate();
    }
}
