/*
 * Holds the content of the migration popup: it fills its labels, checks the entered code and
 * password, and hands both to ChangeDevice. The code must be exactly nine characters and the
 * password six to twelve, neither blank. The password is returned as Base64 of its trimmed bytes.
 */
using UnityEngine;
using Game.Common.Language;
using UnityEngine.UI;
using System;
using System.Security.Cryptography;
using System.Text;
using Game.Common.Data;
using Game.Util;

namespace Game.Main.Menu
{
    public class ChangeDeviceMigrate : MonoBehaviour
    {
        public Text old;
        public Text notice;
        public Text ID;
        public Text Pass;
        public InputField IDInput;
        public InputField PassInput;
        public Text notice2;
        int passwdMinLen = 6;
        int passwdMaxLen = 12;
        int migrationCodeLen = 9;

        private void Start()
        {
            TextSetting();
        }

        void TextSetting()
        {
            old.text = LanguageJP.MENU_CHANGE_DEVICE_POP_CONTENT5;
            notice.text = LanguageJP.MENU_CHANGE_DEVICE_POP_CONTENT22;
            ID.text = LanguageJP.MENU_CHANGE_DEVICE_POP_ACCOUNT;
            Pass.text = LanguageJP.MENU_CHANGE_DEVICE_POP_CONTENT4;
            notice2.text = LanguageJP.MENU_CHANGE_DEVICE_POP_CONTENT25;

        }

        public bool InputValid()
        {
            string id = IDInput.text;
            string pw = PassInput.text;

            // Lengths are measured on the raw text, while the getters trim it; " 12345678" passes
            // this check as nine characters but GetMigrateCode returns eight.
            if(id.Length != migrationCodeLen)
            {
                return false;
            }

            if (pw.Length < passwdMinLen || pw.Length > passwdMaxLen)
            {
                return false;
            }

            // Catches input that meets the lengths but is all whitespace, e.g. six spaces.
            if(string.IsNullOrEmpty(pw.Trim()) || string.IsNullOrEmpty(id.Trim()))
            {
                return false;
            }

            return true;
        }

        public string GetPasswd()
        {
            string origin = PassInput.text.Trim();
            byte[] temp = Encoding.Default.GetBytes(origin);
            // Example: "abc123" encodes to bytes 61 62 63 31 32 33 and returns "YWJjMTIz".
            return Convert.ToBase64String(temp);
        }

        public string GetMigrateCode()
        {
            return IDInput.text.Trim();
        }
    }
}
