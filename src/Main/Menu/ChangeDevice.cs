/*
 * Drives the change-device menu through two popup flows. Migrating from an old device asks for a
 * migration code and password, sends them through BELDeviceMigrationLogic and restarts the game on
 * success. Setting a password goes through an optional confirmation popup, then an input popup,
 * then BELUpdatePasswdLogic. Each popup is built from a content prefab, and its content component
 * is kept in a field so the Yes callback can read the inputs later. PasswdClicked snapshots has_pw
 * and the button label for the later steps of that flow.
 */
#region

using Game.Common.Api.BusinessEntities;
using Game.Common.Data;
using Game.Common.Delegate;
using Game.Common.Language;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.View;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Game.Util;

#endregion

namespace Game.Main.Menu
{
    public class ChangeDevice : MonoBehaviour
    {
        public Button oldBtn;
        public Button changePasswd;
        public Button backBtn;

        /// <summary>
        /// Content of the most recent password input popup; DevicePasswdUpdate reads the password
        /// from it.
        /// </summary>
        private ChangeDevicePopup updatePasswdPopup;
        /// <summary>
        /// Content of the migration popup; MigratePopupConfirm validates and reads its inputs.
        /// </summary>
        private ChangeDeviceMigrate changeDeviceMigrate;

        private string btnText;
        /// <summary>
        /// Snapshot of has_pw taken when the password flow starts, so the result message matches
        /// the state before the update.
        /// </summary>
        private bool hasPw;

        private void Start()
        {
            oldBtn.onClick.AddListener(OldMigrateBtnClicked);
            changePasswd.onClick.AddListener(PasswdClicked);
            backBtn.onClick.AddListener(Back);

            TextSetting();
        }

        void TextSetting()
        {
            oldBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_CHANGE_DEVICE_OLD_BTN;
            changePasswd.GetComponentInChildren<Text>().text = LanguageJP.MENU_CHANGE_DEVICE_CONFIRM_BTN;
        }

        void OldMigrateBtnClicked()
        {
            string title = LanguageJP.MENU_CHANGE_DEVICE_CONFIRM_TITLE;
            string viewpath = "Game/Main/Menu/Prefab/ChangeDeviceMigrate";
            var buttons = new List<ConfirmButton>();

            buttons.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.MENU_CHANGE_DEVICE_POP_BTN21, MigratePopupConfirm));
            buttons.Add(new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.NO_BTN));

            GameObject dlg = PopupDlgController.Popup(title, viewpath, buttons, true);

            // The popup returns its root object, from which the migration input component is
            // fetched for the Yes callback.
            changeDeviceMigrate = dlg.GetComponentInChildren<ChangeDeviceMigrate>();
        }

        void MigratePopupConfirm()
        {
            if (!PlayerDataGetter.GetPlayer().has_pw)
            {
                // Finds the confirm dialog's Yes button by its full hierarchy path, so this
                // depends on the popup prefab's layout.
                GameObject yesButton = GameObject.Find("UIContainer/ConfirmDlg/Container/Bottom/YesBtn");
                yesButton.GetComponent<Button>().enabled = false;
            }

            // Invalid input shows the failure popup and sends no request.
            bool isValidInput = changeDeviceMigrate.InputValid();
            if (!isValidInput)
            {
                Debuger.Log("input not valid");

                string failureTitle = LanguageJP.MENU_CHANGE_DEVICE_MIGRATE_FAILURE_TITLE;
                string failureContent = LanguageJP.MENU_CHANGE_DEVICE_MIGRATE_FAILURE_CONTENT;

                var button = new List<ConfirmButton>();
                button.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN));
                PopupDlgController.Popup(failureTitle, failureContent, button);

            }
            else
            {
                BELDeviceMigrationLogic logic = gameObject.AddComponent<BELDeviceMigrationLogic>();

                // InputValid guarantees nine characters, e.g. "123456789" parses to 123456789;
                // nine digits always fit within int's range.
                int encodedMigrateCode = int.Parse(changeDeviceMigrate.GetMigrateCode());
                logic.migration_code = encodedMigrateCode;
                // The password is passed as the Base64 of its trimmed text, as built by
                // ChangeDeviceMigrate.GetPasswd.
                logic.password = changeDeviceMigrate.GetPasswd();

                logic.functionDel = MigrateCallBack;
                logic.launch = true;
            }
        }

        void MigrateCallBack(bool success, object obj)
        {
            if (success)
            {
                string successTitle = LanguageJP.MENU_CHANGE_DEVICE_MIGRATE_SUCCESS_TITLE;
                string successContent = LanguageJP.MENU_CHANGE_DEVICE_MIGRATE_SUCCESS_CONTENT;

                var button = new List<ConfirmButton>();
                // Only the success popup's OK button carries a callback; pressing it restarts the
                // game so the migrated account is loaded.
                button.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, RestartApplication));
                PopupDlgController.Popup(successTitle, successContent, button);

            }
            else
            {
                string failureTitle = LanguageJP.MENU_CHANGE_DEVICE_MIGRATE_FAILURE_TITLE;
                string failureContent = LanguageJP.MENU_CHANGE_DEVICE_MIGRATE_FAILURE_CONTENT;

                var button = new List<ConfirmButton>();
                button.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN));
                PopupDlgController.Popup(failureTitle, failureContent, button);
            }
        }

        void RestartApplication()
        {
            SceneConstant.gameStartup.Restart();
        }

        void PasswdClicked()
        {
            hasPw = PlayerDataGetter.GetPlayer().has_pw;
            // The Yes label of both password popups depends on whether the player already has a
            // password.
            btnText = PlayerDataGetter.GetPlayer().has_pw == true ? LanguageJP.MENU_CHANGE_DEVICE_POP_BTN11 : LanguageJP.MENU_CHANGE_DEVICE_POP_BTN31;
            // With an existing password, a confirmation popup showing the current migration code
            // comes first, its input area hidden by TextSetting(false); its Yes leads on to the
            // input popup. Without a password, the input popup opens directly.
            if (PlayerDataGetter.GetPlayer().has_pw) 
            {
                string title = LanguageJP.MENU_CHANGE_DEVICE_CONFIRM_BTN;
                string viewpath = "Game/Main/Menu/Prefab/ChangeDevicePopup";
                var buttons = new List<ConfirmButton>();

                buttons.Add(new ConfirmButton(ConfirmButtonType.YesBtn, btnText, PasswordConfirmCallBack));
                buttons.Add(new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.NO_BTN));

                GameObject dlg = PopupDlgController.Popup(title, viewpath, buttons, true);

                dlg.GetComponentInChildren<ChangeDevicePopup>().TextSetting(false);
            } else {
                PasswordConfirmCallBack ();
            }
        }

        void PasswordConfirmCallBack()
        {
            string title = LanguageJP.MENU_CHANGE_DEVICE_CONFIRM_BTN;
            string viewpath = "Game/Main/Menu/Prefab/ChangeDevicePopup";
            var buttons = new List<ConfirmButton>();

            buttons.Add(new ConfirmButton(ConfirmButtonType.YesBtn, btnText, DevicePasswdUpdate));
            buttons.Add(new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.NO_BTN));

            GameObject dlg = PopupDlgController.Popup(title, viewpath, buttons, true);

            updatePasswdPopup = dlg.GetComponentInChildren<ChangeDevicePopup>();
            // TextSetting(true) shows the password input area; Yes then runs DevicePasswdUpdate.
            updatePasswdPopup.TextSetting(true);
        }

        void DevicePasswdUpdate()
        {
            string passwd = updatePasswdPopup.GetPasswd();

            // GetPasswd returns null after showing its own length warning, so the request is
            // skipped and the input popup is the only feedback.
            if(string.IsNullOrEmpty(passwd))
            {
                // nothing to do , showing dialog has done
                return;
            }

            BELUpdatePasswdLogic bELUpdatePasswdLogic = gameObject.AddComponent<BELUpdatePasswdLogic>();
            bELUpdatePasswdLogic.passwd = passwd;
            bELUpdatePasswdLogic.functionDel = UpdatePasswdCallBack;
            bELUpdatePasswdLogic.launch = true;
        }

        /// <summary>
        /// Only success is reported; a failed update shows no popup. A player without a password
        /// beforehand gets the first-login texts, otherwise the update texts.
        /// </summary>
        void UpdatePasswdCallBack(bool success, object obj)
        {
            if (success)
            {
                string title;
                string content;

                if(!hasPw)
                {
                    title = LanguageJP.MENU_CHANGE_DEVICE_FIRSTLOGIN_TITLE;
                    content = LanguageJP.MENU_CHANGE_DEVICE_FIRSTLOGIN_MAINTEXT;
                }
                else
                {
                    title = LanguageJP.MENU_CHANGE_DEVICE_NOTFIRSTLOGIN_TITLE;
                    content = LanguageJP.MENU_CHANGE_DEVICE_NOTFIRSTLOGIN_MAINTEXT;
                }

                var buttons = new List<ConfirmButton>();
                buttons.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN));

                PopupDlgController.Popup(title, content, buttons);
            }
        }


        void Back()
        {
            ViewController.GetInstance().Back();
        }
    }
}
