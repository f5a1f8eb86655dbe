/*
 * Holds the content of the password popups used by ChangeDevice. TextSetting shows the player's
 * migration code, formatted by StringUtils.NumberFormat. In migrate mode it shows the password
 * input area and hides the confirm text, and in the other mode it does the reverse. GetPasswd
 * accepts six to twelve characters after trimming and returns their Base64, or shows a warning
 * popup and returns null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Language;
using Game.Common.Delegate;
using Game.Common.Popup;
using Game.Util;
using Game.Common.Data;
using Game.Common.Factory;

namespace Game.Main.Menu
{
    public class ChangeDevicePopup: MonoBehaviour
    {
        public InputField inputPasswd;
        public Text title1;
        public Text ID;
        public Text notice;
        public Text notice1;
        public Text notice2;
        public Text confirm;
        public Text title2;
        public GameObject migrate;

        /// <summary>
        /// Nothing is set here; the texts appear only when the owner calls TextSetting after
        /// creating the popup.
        /// </summary>
        private void Start()
        {
        }

        public void TextSetting(bool isMigrate)
        {
            title1.text = LanguageJP.MENU_CHANGE_DEVICE_OLD_POP_ACCOUNT;
            ID.text = StringUtils.NumberFormat(PlayerDataGetter.GetPlayer().migration_code);
            notice.text = LanguageJP.MENU_CHANGE_DEVICE_POP_CONTENT1;
            notice1.text = LanguageJP.MENU_CHANGE_DEVICE_POP_CONTENT3;
            notice2.text = LanguageJP.MENU_CHANGE_DEVICE_POP_CONTENT2;

            if (isMigrate) {
                migrate.SetActive (true);
                // The input area's caption joins two language strings into one label.
                title2.text = LanguageJP.MENU_CHANGE_DEVICE_POP_CONTENT4 + LanguageJP.MENU_CHANGE_DEVICE_POP_CONTENT32;
                confirm.gameObject.SetActive (false);
            } else {
                migrate.SetActive (false);
                confirm.gameObject.SetActive (true);
                confirm.text = LanguageJP.MENU_CHANGE_DEVICE_POP_CONTENT11;
            }

        }


        public string GetPasswd()
        {
            string origin = inputPasswd.text.Trim();
            // Example: "  abcde  " trims to five characters, so it is rejected with the warning
            // popup and null is returned.
            if (!string.IsNullOrEmpty(origin) && (origin.Length >= 6) && (origin.Length <= 12))
            {
                byte[] temp = Encoding.Default.GetBytes(origin);
                return Convert.ToBase64String(temp);
            }
            else
            {
                string title = LanguageJP.PASSWORD_COUNTUSE_TITLE;
                string viewpath = LanguageJP.PASSWORD_COUNTUSE_MAINTEXT;
                var buttons = new List<ConfirmButton>();

                buttons.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN));

                GameObject dlg = PopupDlgController.Popup(title, viewpath, buttons);
                return null;
            }
        }
    }
}
