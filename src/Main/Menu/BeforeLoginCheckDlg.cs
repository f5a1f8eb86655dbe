/*
 * Runs a serial-code check dialog. Each edit caches the text and raises a flag, and on the next
 * frame Update enables the check button only when the trimmed code has at least ten characters. A
 * click attaches a BELSerialCodeReceiveLogic component to this object, hands it the code and
 * SendCheckNumFinish as callback, then sets launch. The callback turns the response's
 * receive_status into a success dialog or a failure popup. It then destroys this dialog on every
 * path.
 */
#region

using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Delegate;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Sound;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Game.Main.Menu
{
    public class BeforeLoginCheckDlg : MonoBehaviour
    {
        public InputField numValue;

        public Button checkNumBtn;
        public GameObject checkBtnNotActive;
        public Button closeBtn;

        /// <summary>
        /// Dirty flag so Update re-evaluates the button only after an edit; until the first edit
        /// the button keeps whatever state the prefab gives it.
        /// </summary>
        private bool isChange = false;

        /// <summary>
        /// Latest text from the change listener, and the value actually sent on click; empty until
        /// the first edit.
        /// </summary>
        private string checkValue = string.Empty;

        private void Start()
        {
            numValue.onValueChange.AddListener(NumValueChangeCheck);

            checkNumBtn.onClick.AddListener(CheckNumBtnClickHandler);
            closeBtn.onClick.AddListener(CloseBtnClickHandler);
        }

        private void NumValueChangeCheck(string value)
        {
            checkValue = value;
            isChange = true;
        }

        private void Update()
        {
            if (isChange)
            {
                // Example: "12345 67890" trims to 11 characters and enables the button; "
                // 123456789 " trims to 9, so the button component is disabled and the inactive
                // overlay is shown.
                if (checkValue.Trim().Length >= 10)
                {

                    checkNumBtn.enabled = true;
                    checkBtnNotActive.SetActive(false);
                }

                else
                {
                    checkNumBtn.enabled = false;
                    checkBtnNotActive.SetActive(true);
                }

                // Clearing the flag makes later frames skip this work until the next edit.
                isChange = false;
            }
        }

        private void CheckNumBtnClickHandler()
        {
            SoundControll.getInstance().CreateSound("tap");
            

            // Only blank text is rejected here; the ten-character minimum is kept by the button
            // being disabled below that length.
            if (numValue.text.Trim().Length > 0)
            {
                // The logic lives on this dialog's GameObject, so it is destroyed along with the
                // dialog.
                BELSerialCodeReceiveLogic bELSerialCodeReceiveLogic = gameObject.AddComponent<BELSerialCodeReceiveLogic>();

                bELSerialCodeReceiveLogic.serialCode = checkValue.Trim();
                // Code and callback are assigned before launch is set, so both are in place when
                // the logic is started.
                bELSerialCodeReceiveLogic.functionDel = SendCheckNumFinish;

                bELSerialCodeReceiveLogic.launch = true;
            }
        }


        private void SendCheckNumFinish(bool succeed, object obj)
        {
            // The as-cast yields null for anything that is not a BELResponse; the response is only
            // read when succeed is true.
            var response = obj as BELResponse;

            if (succeed)
            {
                // Status 1 opens the success dialog, and 2 to 5 each show the shared failure title
                // with their own main text and an OK button. Any other status shows nothing.
                switch (response.API_INFO.receive_status)
                {
                    case 1:
                        // The success dialog is parented to the UI container rather than to this
                        // dialog, so it survives the Destroy below.
                        var successDlg = GameObjectFactory.Create("Game/Main/Menu/Prefab/BeforeLoginSuccessDlg", SceneConstant.UIContainer.transform);
                        break;

                    case 2:
                        string existTitle = LanguageJP.MENU_BEFORELOGIN_CHECKNUM_FAIL_TITLE;
                        string existMainText = LanguageJP.MENU_BEFORELOGIN_CHECKNUM_FAIL_MAINTEXT_FAIL;

                            var buttonsExist = new System.Collections.Generic.List<ConfirmButton>();
                            buttonsExist.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null,
                                true, true));
                            PopupDlgController.Popup(existTitle, existMainText, buttonsExist);

                        break;

                    case 3:
                        string timeoutTitle = LanguageJP.MENU_BEFORELOGIN_CHECKNUM_FAIL_TITLE;
                        string timeoutMainText = LanguageJP.MENU_BEFORELOGIN_CHECKNUM_FAIL_MAINTEXT_TIMEOUT;


                            var buttonsTimeout = new System.Collections.Generic.List<ConfirmButton>();
                            buttonsTimeout.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null,
                                true, true));
                            PopupDlgController.Popup(timeoutTitle, timeoutMainText, buttonsTimeout);

                        break;

                    case 4:
                        string receivedTitle = LanguageJP.MENU_BEFORELOGIN_CHECKNUM_FAIL_TITLE;
                        string receivedMainText = LanguageJP.MENU_BEFORELOGIN_CHECKNUM_FAIL_MAINTEXT_RECEIVED;

                            var buttonsReceived = new System.Collections.Generic.List<ConfirmButton>();
                            buttonsReceived.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null,
                                true, true));
                            PopupDlgController.Popup(receivedTitle, receivedMainText, buttonsReceived);

                        break;

                    case 5:
                        string repeatTitle = LanguageJP.MENU_BEFORELOGIN_CHECKNUM_FAIL_TITLE;
                        string repeatMainText = LanguageJP.MENU_BEFORELOGIN_CHECKNUM_FAIL_REPEAT_RECEIVED;

                            var buttonRepeat = new System.Collections.Generic.List<ConfirmButton>();
                            buttonRepeat.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null, true,
                                true));
                            PopupDlgController.Popup(repeatTitle, repeatMainText, buttonRepeat);

                        break;
                }
            }

            // Reached for every outcome, so a call reporting failure closes the dialog without any
            // popup.
            Destroy(gameObject);
        }

        private void CloseBtnClickHandler()
        {
            SoundControll.getInstance().CreateSound("cancel");

            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            // Only the two button listeners are detached here; the input field's listener is
            // registered in Start.
            checkNumBtn.onClick.RemoveListener(CheckNumBtnClickHandler);
            closeBtn.onClick.RemoveListener(CloseBtnClickHandler);
        }
    }
}
