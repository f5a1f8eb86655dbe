/*
 * Shows a localized dialog with a space counter and up to four buttons. Expand, buy and set each
 * play a tap sound, destroy the dialog and then invoke the matching delegate the opener assigned.
 * Close only plays a cancel sound and destroys the dialog. The expand and buy buttons are labeled
 * and wired only if they are active when Start runs, so their visibility must be settled before
 * then. SetData fills the counter and bonus marker and does not depend on Start.
 */
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.Scene;
using Game.Common.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Present
{
    public class GetPartPresentDlg : MonoBehaviour
    {
        public Text titleText;
        public Text mainText;
        public Text descriptionText;
        public Text desText;
        public Text spaceText;
        public Button expandBtn;
        public Button setBtn;
        public Button closeBtn;
        public Button buyBtn;
        public GameObject bonusText;
        /// <summary>
        /// Callbacks the opener assigns; each is optional and is checked for null before it is
        /// called.
        /// </summary>
        public ButtonClickdl expandClick;
        public ButtonClickdl buyClick;
        public ButtonClickdl setClick;
        public delegate void ButtonClickdl();

        private void Start()
        {
            SetStaticText();
            // An inactive button gets no handler here, so activating it later leaves it doing
            // nothing when clicked.
            if (expandBtn.IsActive())
            {
                expandBtn.onClick.AddListener(ExpandPackage);
            }
            if (buyBtn.IsActive())
            { 
                buyBtn.onClick.AddListener(BuyPackage);
            }
            setBtn.onClick.AddListener(SetPackage);
            closeBtn.onClick.AddListener(CloseDlg);
        }

        private void SetStaticText()
        {
            titleText.text = LanguageJP.PRESENT_GETPARTPRESENT_TITLETEXT;
            mainText.text = LanguageJP.PRESENT_GETPARTPRESENT_MAINTEXT;
            descriptionText.text = LanguageJP.PRESENT_GETPARTPRESENT_DESCRIPTIONTEXT;
            desText.text = LanguageJP.PRESENT_PACKAGEFULL_DESTEXT;
            if (expandBtn.IsActive())
            {
                expandBtn.GetComponentInChildren<Text>().text = LanguageJP.PRESENT_PACKAGEFULL_EXPANDBTNTEXT;
            }
            setBtn.GetComponentInChildren<Text>().text = LanguageJP.PRESENT_PACKAGEFULL_SETBTNTEXT;
            if (buyBtn.IsActive())
            {
                buyBtn.GetComponentInChildren<Text>().text = LanguageJP.PRESENT_PACKAGEFULL_BUYPACKAGESPACE;
            }
        }

        public void SetData(string nowSpace, string allSpace, bool isBonusText = false)
        {
            bonusText.SetActive(isBonusText);
            // nowSpace is wrapped in a rich-text red color tag; for example, ("48", "50") gives
            // <color=#ff0000>48</color>/50.
            spaceText.text = string.Format("<color=#ff0000>{0}</color>/{1}", nowSpace, allSpace);
        }

        private void ExpandPackage()
        {
            SoundControll.getInstance().CreateSound("tap");
            // Destroy is deferred to the end of the frame, so the delegate below still runs after
            // this line.
            Destroy(this.gameObject);
            if (expandClick != null)
            {
                expandClick();
            }
        }

        private void SetPackage()
        {
            SoundControll.getInstance().CreateSound("tap");
            Destroy(this.gameObject);
            if (setClick != null)
            {
                setClick();
            }
        }

        private void BuyPackage()
        {
            SoundControll.getInstance().CreateSound("tap");
            Destroy(this.gameObject);
            if (buyClick != null)
            {
                buyClick();
            }
        }

        private void CloseDlg()
        {
            SoundControll.getInstance().CreateSound("cancel");
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Removes the handlers Start may have added; removing one that was never added has no
        /// effect.
        /// </summary>
        void OnDestroy()
        {
            expandBtn.onClick.RemoveListener(ExpandPackage);
            buyBtn.onClick.RemoveListener(BuyPackage);
            setBtn.onClick.RemoveListener(SetPackage);
            closeBtn.onClick.RemoveListener(CloseDlg);
        }
    }
}
