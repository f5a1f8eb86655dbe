/*
 * Builds the menu page and routes each menu button to its target screen. Start plays the page
 * music, sets the button labels from LanguageJP and attaches a handler to each button. It then
 * lays out the before-login button from the system SHOWCODE, and shows the test button only for
 * debug players. Each handler either pushes a page prefab onto the scene's page container through
 * StackViewFactory, or creates a dialog prefab under the UI container, such as a web view, the age
 * check or the before-login check. OnEnable re-shows the header each time the page becomes active,
 * and OnDestroy detaches the listeners.
 */
using Game;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.Common;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.Module;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.View;
using Game.Main.Shop;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Menu
{
    public class Menu : MonoBehaviour
    {
        /// <summary>
        /// Inspector-assigned buttons. Start dereferences every one of them, including testBtn and
        /// beforeLoginBtn, so each must be set on the prefab even when it ends up hidden.
        /// </summary>
        public Button backBtn;
        public Button optionBtn;
        public Button informBtn;
        public Button inputDataBtn;
        public Button fAQBtn;
        public Button feedbackBtn;
        public Button purchaseHistoryBtn;
        public Button ageConfirmBtn;
        public Button termsOfUseBtn;
        public Button beforeLoginBtn;
        public Button creditsBtn;
        public Button testBtn;
        public Button changeScenarioBtn;

        // Use this for initialization
        void Start()
        {
            // Runs only from Start, so re-enabling the same page instance does not start the music
            // again.
            SoundControll.getInstance().CreateSound("mypage", AssetBundleName.Bgm.ToString());

            SetStaticText();

            // beforeLoginBtn and testBtn are left out here because whether they get a listener
            // depends on data checked further down.
            backBtn.onClick.AddListener(BackBtnOnClickHandler);
            optionBtn.onClick.AddListener(OptionBtnOnClickHandler);
            informBtn.onClick.AddListener(InformBtnOnClickHandler);
            inputDataBtn.onClick.AddListener(InputDataBtnOnClickHandler);
            fAQBtn.onClick.AddListener(FAQBtnOnClickHandler);
            feedbackBtn.onClick.AddListener(FeedbackBtnOnClickHandler);
            purchaseHistoryBtn.onClick.AddListener(PurchaseHistoryBtnOnClickHandler);
            ageConfirmBtn.onClick.AddListener(AgeConfirmBtnOnClickHandler);
            termsOfUseBtn.onClick.AddListener(TermsOfUseBtnOnClickHandler);
            creditsBtn.onClick.AddListener(CreditsBtnOnClickHandler);
            changeScenarioBtn.onClick.AddListener(ChangeScenarioBtnOnClickHandler);

            // SHOWCODE decides the before-login button's fate: 0 hides it, and any other value
            // wires it up.
            ShowBeforeLogin(PlayerDataGetter.GetSystemInfo().m_parameter.SHOWCODE);

            ShowTestBtn();
        }

        void ShowTestBtn()
        {
            // Only a debug_player value of exactly 1 shows the button, and its listener is
            // attached only in that case.
            if(PlayerDataGetter.GetPlayer().debug_player == 1)
            {
                testBtn.gameObject.SetActive(true);
                testBtn.onClick.AddListener(TestBtnClickHandler);
            }
            else
            {
                testBtn.gameObject.SetActive(false);
            }
        }

        void TestBtnClickHandler()
        {
            StackViewFactory.Create("Game/Main/Menu/Prefab/ScenarioTest", SceneConstant.sceneContainer.pageContainer);
        }


        void SetStaticText()
        {
            // GetComponentInChildren returns the first Text found in the button's hierarchy, so
            // each button's label must be that first Text. The back, test and scenario buttons
            // keep their prefab text, and the before-login label is set in ShowBeforeLogin.
            optionBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_BUTTONTEXT_OPTION;
            informBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_BUTTONTEXT_INFORM;
            inputDataBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_BUTTONTEXT_INPUTDATA;
            fAQBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_BUTTONTEXT_FAQ;
            feedbackBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_BUTTONTEXT_FEEDBACK;
            purchaseHistoryBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_BUTTONTEXT_PURCHASEHISTORY;
            ageConfirmBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_BUTTONTEXT_AGECONFIRM;
            termsOfUseBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_BUTTONTEXT_TERMSOFUSE;
            creditsBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_BUTTONTEXT_CREDITS;
        }

        /// <summary>
        /// With showCode 0 the terms-of-use button takes over the before-login slot and the
        /// before-login button is hidden with no listener. With any nonzero value it gets its
        /// handler and its label.
        /// </summary>
        void ShowBeforeLogin(int showCode)
        {
            if(showCode == 0)
            {
                // localPosition is relative to the parent, so the terms button lands exactly in
                // the freed slot only when both buttons share a parent.
                termsOfUseBtn.transform.localPosition = beforeLoginBtn.transform.localPosition;
                beforeLoginBtn.gameObject.SetActive(false);
            }
            else
            {
                beforeLoginBtn.onClick.AddListener(BeforeLoginBtnOnClickHandler);
                beforeLoginBtn.GetComponentInChildren<Text>().text = LanguageJP.MENU_BUTTONTEXT_BEFORELOGIN;
            }
        }

        void OnEnable()
        {
            // OnEnable runs before Start on the first activation and again whenever the page is
            // re-shown. The header can be null here, in which case the side-menu state is left
            // unchanged.
            if(SceneConstant.sceneContainer.header != null)
            {
                SideMenu.currentSideMenuEnum = SideMenuEnum.Menu;
                SceneConstant.sceneContainer.header.Show();
            }
        }

        void BackBtnOnClickHandler()
        {
            ViewController.GetInstance().Back(null, true);
        }

        void ChangeScenarioBtnOnClickHandler()
        {
            StackViewFactory.Create("Game/Main/Menu/Prefab/ScenarioSwitch", SceneConstant.sceneContainer.pageContainer);
        }

        void OptionBtnOnClickHandler()
        {
            StackViewFactory.Create("Game/Main/Menu/Prefab/Option", SceneConstant.sceneContainer.pageContainer);
        }

        void InformBtnOnClickHandler()
        {
            // Same steps as OpenWebview with the notice page, written out inline.
            GameObject informBtnObj = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);
            WebViewDlg webView = informBtnObj.GetComponent<WebViewDlg>();
            webView.OpenUrl("notice.html", LanguageJP.WEBVIEW_TITLE_NOTICE);
        }

        void InputDataBtnOnClickHandler()
        {
            StackViewFactory.Create("Game/Main/Menu/Prefab/ChangeDevice", SceneConstant.sceneContainer.pageContainer);
        }

        void FAQBtnOnClickHandler()
        {
            OpenWebview("faq.html", LanguageJP.WEBVIEW_TITLE_FAQ);
        }

        void FeedbackBtnOnClickHandler()
        {
            // The player's device_id is appended as the query value. For example, device_id "abc"
            // gives "contact.html?id=abc".
            OpenWebview(string.Format("contact.html?id={0}", PlayerDataGetter.GetPlayer().device_id), LanguageJP.WEBVIEW_TITLE_CONTACT);
        }

        void PurchaseHistoryBtnOnClickHandler()
        {
            StackViewFactory.Create("Game/Main/Menu/Prefab/PurchaseHistory", SceneConstant.sceneContainer.pageContainer);
        }

        void AgeConfirmBtnOnClickHandler()
        {
            GameObject ageConfirmDlg = GameObjectFactory.Create("Game/Main/Shop/Prefab/AgeConfirmMenu", SceneConstant.UIContainer.transform);
            // Reuses the shop's age-confirm prefab, with isOnlyAgeCheck set to true before SetData
            // is called with null.
            ageConfirmDlg.GetComponent<AgeConfirmMenu>().isOnlyAgeCheck = true;
            ageConfirmDlg.GetComponent<AgeConfirmMenu>().SetData(null);
        }

        void TermsOfUseBtnOnClickHandler()
        {
            StackViewFactory.Create("Game/Main/Menu/Prefab/TermOfService", SceneConstant.sceneContainer.pageContainer);
        }

        void BeforeLoginBtnOnClickHandler()
        {
            // Created as a dialog under the UI container, not stacked as a page.
            GameObject beforeLoginDlg = GameObjectFactory.Create("Game/Main/Menu/Prefab/BeforeLoginCheckDlg", SceneConstant.UIContainer.transform);
        }

        void CreditsBtnOnClickHandler()
        {
            OpenWebview("credit.html", LanguageJP.WEBVIEW_TITLE_CREDIT);
        }

        /// <summary>
        /// Each call creates a new WebViewDlg under the UI container. title defaults to an empty
        /// string.
        /// </summary>
        void OpenWebview(string url, string title = "")
        {
            GameObject blacklistBtnObj = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);
            WebViewDlg webView = blacklistBtnObj.GetComponent<WebViewDlg>();
            webView.OpenUrl(url, title);
        }

        void OnDestroy()
        {
            backBtn.onClick.RemoveListener(BackBtnOnClickHandler);
            optionBtn.onClick.RemoveListener(OptionBtnOnClickHandler);
            informBtn.onClick.RemoveListener(InformBtnOnClickHandler);
            inputDataBtn.onClick.RemoveListener(InputDataBtnOnClickHandler);
            fAQBtn.onClick.RemoveListener(FAQBtnOnClickHandler);
            feedbackBtn.onClick.RemoveListener(FeedbackBtnOnClickHandler);
            purchaseHistoryBtn.onClick.RemoveListener(PurchaseHistoryBtnOnClickHandler);
            ageConfirmBtn.onClick.RemoveListener(AgeConfirmBtnOnClickHandler);
            termsOfUseBtn.onClick.RemoveListener(TermsOfUseBtnOnClickHandler);
            // Cleared wholesale because its listener exists only when SHOWCODE was nonzero.
            beforeLoginBtn.onClick.RemoveAllListeners();
            creditsBtn.onClick.RemoveListener(CreditsBtnOnClickHandler);
            changeScenarioBtn.onClick.RemoveListener(ChangeScenarioBtnOnClickHandler);
            // Cleared wholesale for the same reason: the listener was added only for debug
            // players.
            testBtn.onClick.RemoveAllListeners();
        }
    }
}
