/*
 * Terms-of-service menu screen. Start fills the button labels from LanguageJP and wires one click
 * handler per button, and OnDestroy removes those same listeners. Three buttons open a page name
 * in an in-game WebViewDlg created under SceneConstant.UIContainer. The privacy button hands a
 * fixed address to the system browser through Application.OpenURL. The back button returns through
 * ViewController.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Data;
using Game.Common.View;
using Game.Util;
using Game.Common.MyAvatarImage;
using Game.Common.Assetbundle;
using Game.Main.MyPage;
using Game.Common.ConstDef;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common;
using Game.Common.Factory;
using Game.Common.Popup;
using Game.Common.Scene;

namespace Game.Main.Menu {
	public class TermOfService : MonoBehaviour {

		public Button backBtn;
		public Button useRuleBtn;
		public Button specialBusinessBtn;
		public Button economicLawBtn;
		public Button privacyPolicyBtn;

		// Use this for initialization
		void Start () {
			// Labels are set before the listeners are added. Each button must have a child named
			// "Text" that holds a Text component, or the lookup fails.
			SetStaticText ();
			backBtn.onClick.AddListener(BackBtnOnClickHandler);
			useRuleBtn.onClick.AddListener (UseRuleBtnClickHandler);
			specialBusinessBtn.onClick.AddListener (SpecialBusinessBtnClickHandler);
			economicLawBtn.onClick.AddListener (EconomicLawBtnClickHandler);
			privacyPolicyBtn.onClick.AddListener (PrivacyPolicyBtnClickHandler);
		}

		private void SetStaticText (){
			// FindChild searches only direct children of the button's transform.
			useRuleBtn.transform.FindChild ("Text").GetComponent<Text> ().text = LanguageJP.MENU_TERMOFSERVICE_USERULEBTN_TEXT;
			specialBusinessBtn.transform.FindChild ("Text").GetComponent<Text> ().text = LanguageJP.MENU_TERMOFSERVICE_SPECIALBUSINESSBTN_TEXT;
			economicLawBtn.transform.FindChild ("Text").GetComponent<Text> ().text = LanguageJP.MENU_TERMOFSERVICE_ECONOMICLAWBTN_TEXT;
			privacyPolicyBtn.transform.FindChild ("Text").GetComponent<Text> ().text = LanguageJP.MENU_TERMOFSERVICE_PRIVACY_TEXT;
			}

		private void BackBtnOnClickHandler(){
			// Passes null and true to ViewController.Back.
			Game.Common.View.ViewController.GetInstance ().Back (null, true);
		}

		private void UseRuleBtnClickHandler(){
			// Passes a bare page name rather than a full address, so WebViewDlg.OpenUrl receives
			// it exactly as written.
			OpenWebview ("user_policy.html", LanguageJP.WEBVIEW_TITLE_USER_POLICY);
		}

		private void SpecialBusinessBtnClickHandler(){
			OpenWebview ("commercial_law.html", LanguageJP.WEBVIEW_TITLE_LAW);
		}

		private void EconomicLawBtnClickHandler(){
			OpenWebview ("funds_law.html", LanguageJP.WEBVIEW_TITLE_FUNDS_LAW);
		}

		private void PrivacyPolicyBtnClickHandler(){
			// Opens outside the app, unlike the other buttons, which use the in-game WebViewDlg.
			Application.OpenURL ("http://privacy.example/etc/privacy_policy/service.php");
		}

		/// <summary>
		/// WebView表示メソッド
		/// </summary>
		/// <param name="url">Open url.</param>
		private void OpenWebview(string url,string title =""){
			// A new dialog is instantiated on each click. It is parented to the shared UI
			// container, not to this screen.
			GameObject gameObject = GameObjectFactory.Create ("Game/Common/Prefab/WebViewDlg", Game.Common.Scene.SceneConstant.UIContainer.transform);	
			WebViewDlg webViewDlg = gameObject.GetComponent<WebViewDlg> ();
			webViewDlg.OpenUrl(url,title);
		}

		void OnDestroy (){
			// Removes exactly the handlers added in Start, so the buttons keep no references to
			// this destroyed component.
			backBtn.onClick.RemoveListener(BackBtnOnClickHandler);
			useRuleBtn.onClick.RemoveListener (UseRuleBtnClickHandler);
			specialBusinessBtn.onClick.RemoveListener (SpecialBusinessBtnClickHandler);
			economicLawBtn.onClick.RemoveListener (EconomicLawBtnClickHandler);
			privacyPolicyBtn.onClick.RemoveListener (PrivacyPolicyBtnClickHandler);
		}
	}
}
