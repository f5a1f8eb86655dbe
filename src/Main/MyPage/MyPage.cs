/*
 * Runs the home page. On start, a player whose current character group is flagged for reset goes
 * straight to the group prologue. Any other player gets shared constants and payment hooks set up,
 * the page buttons wired and the present badge updated. Tutorial users then get the tutorial's
 * MyPage step. Other players see the news badge and then either the login bonus chain (bonus
 * popup, bonus dialog, information task) or the next secret-tip tutorial step. When the scenario
 * is cleared, the scenario button opens three chained dialogs that ask the server to reset the
 * group and then open the prologue.
 */
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.Api.BusinessEntities;
using Game.Common.CommonConstants;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MyAvatarImage;
using Game.Common.Net;
using Game.Events.Avatar;
using Game.Common.Payment;
using Game.Common.Scene;
using Game.Common.Module;
using Game.Common.Popup;
using Game.Common.Sound;
using Game.Main.Bonus;
using Game.Main.Prologue;
using Game.Main.Present;
using Game.Scenario;
using Game.Common.Delegate;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Debuger = Game.Common.Debug.Debuger;
using Game.Common.Assetbundle;
using Game.Manager;
using Game.Tutorial;

namespace Game.Main.MyPage 
{
    public class MyPage : MonoBehaviour
    {
        public Button avatarButton;
        public Button scenarioButton;
        public Button presentButton;
        public Button intoButton;
        public Button gachaButton;
        public GameObject presentBadge;
        public GameObject infoBadge;
        public Text presentBox;
        public Text information;
        public Button BattleButton;
        public GameObject container;
        public GameObject avatarImageGameObject;
        /// <summary>
        /// Cached in LoginBonus from this GameObject. It is started either directly or when the
        /// login bonus dialog closes.
        /// </summary>
        InformationTask informationTask;
        /// <summary>
        /// Set to true only by InitScenarioButton, when the current group's ending id equals the
        /// finished constant. Start reads it afterwards to choose between the login bonus and the
        /// secret-tip tutorial.
        /// </summary>
        bool isCleared = false;
        void Awake()
        {
            // Removes a leftover loading overlay from the shared UI container, if one is present,
            // as soon as the page object wakes.
            if (SceneConstant.UIContainer.transform != null && SceneConstant.UIContainer.transform.Find("LongLoadingUI") != null)
            {
                Destroy(SceneConstant.UIContainer.transform.Find("LongLoadingUI").gameObject);
            }
            
        }

        void Start()
        {
            // The avatar image goes under the page container with isTransition set. It is held in
            // a local variable, so the public avatarImageGameObject field is not assigned here.
            GameObject avatarImageGameObject = GameObjectFactory.Instantiate("Game/Main/MyPage/Prefab/PlayerAvatarImage", SceneConstant.sceneContainer.pageContainer);
            avatarImageGameObject.GetComponent<PlayerAvatarImage>().isTransition = true;

            // Adds UpdateSystemInfo to the shared coroutine object only when it is missing, so
            // later visits to this page reuse the existing component.
            UpdateSystemInfo updateSystemInfo = SceneConstant.coroutine.GetComponent<UpdateSystemInfo>();
            if (updateSystemInfo == null)
            {
                SceneConstant.coroutine.AddComponent<UpdateSystemInfo>();
            }

			// A group flagged for reset skips all other setup. The page and header are hidden and
			// the prologue is opened, so no buttons, BGM or payment hooks are set up on this
			// visit.
			if (PlayerDataGetter.GetCurrentPlayerCharacterGroup().is_reset)
			{
				gameObject.SetActive(false);
				SceneConstant.sceneContainer.header.gameObject.SetActive(false);
				GoToPrologue();
				return ;
			}


			// Clears the prologue and event flags on their shared singletons before normal page
			// setup.
			PrologueController.getInstance().isPrologue = false;
            
			SoundControll.getInstance().CreateSound("mypage", AssetBundleName.Bgm.ToString());
			EventInstance.GetInstance().isEvent = false;

			// Order matters here: InitButtons sets isCleared, which the branch at the end of Start
			// reads.
			Configure();
			CheckPaymentInformaiton();
			InitButtons();
			SetPresentBoxCount();
            BattleSPTimer.GetInstance().Play();

            // Tutorial users get the tutorial's MyPage step and do not see the news badge or the
            // login bonus here.
            if (TutorialController.getInstance().isTutorialUser)
			{
				TutorialController.getInstance().ShowTutorialMain().MypageStep();
                infoBadge.SetActive(false); 
			}
			else
			{
				WebViewInformationNotification();
                // The login bonus runs for players who have not cleared the scenario, or who have
                // cleared it and finished the secret-tip tutorial. The else branch is reached only
                // for a cleared player whose secret-tip tutorial is not over.
                if (!this.isCleared || TutorialController.getInstance().secretTipTutorialIsEnd)
                {
                    LoginBonus();
                }else if (!TutorialController.getInstance().secretTipTutorialIsEnd)
                {
                    TutorialController.getInstance().ShowTutorialMain().ShowSecretTutorialNext();
                }
			}
        }
        
		/// <summary>
		/// Copies the device id, UUID, resource hash, charge-verify API path and server string into
		/// the ConstantsManager singleton. The client version is a fixed literal.
		/// </summary>
		void Configure()
		{
			ConstantsManager.GetInstance().PLAYER_DEVICE_ID_VALUE = AppSystemInfo.GetPlayerDeviceId();
			ConstantsManager.GetInstance().PLAYER_UUID_VALUE = AppSystemInfo.GetPlayerUuid();
			ConstantsManager.GetInstance().CLIENT_VERSION = "1.0.0";
			ConstantsManager.GetInstance().RESOURCE_VERSION = AppSystemInfo.HashCodeForVersionFile;
			ConstantsManager.GetInstance().CHARGE_VERIFY_API = APIs.CHARGE_VERIFY;
			ConstantsManager.GetInstance().SERVER_IP = ServiceConfig.BUSINESS_SERVER_STRING;
		}

		void CheckPaymentInformaiton()
		{
			var newPaymentCallBackManager = gameObject.GetComponent<PaymentCallBackManager>();
			// Reuses the PaymentCallBackManager already on this object or adds one, so repeated
			// calls do not stack components.
			newPaymentCallBackManager = null == newPaymentCallBackManager ? gameObject.AddComponent<PaymentCallBackManager>() : newPaymentCallBackManager;
			// Product ids are fetched once now and stored. The same fetch method is also handed
			// over as a handler.
			var subscription = newPaymentCallBackManager.FetchProductsIDHandler();
			PaymentManager.GetInstance().productsID = subscription;
			PaymentManager.GetInstance().ChargeCheckErrorCallBack = newPaymentCallBackManager.ChargeCheckErrorCallBack;
			PaymentManager.GetInstance().FetchProductsIDHandler = newPaymentCallBackManager.FetchProductsIDHandler;
			PaymentManager.GetInstance().ChargeResultCallBack = newPaymentCallBackManager.ChargeResultCallBack;
			// All callbacks are assigned before Init and CheckPendingPayment run.
			PaymentManager.GetInstance().Init();
			PaymentManager.GetInstance().CheckPendingPayment();
		}

		/// <summary>
		/// Each listener below opens a page on the shared page container through
		/// PageTransitionButtonOnClickHandler. The scenario button is set up separately because its
		/// handler depends on the player's progress.
		/// </summary>
		void InitButtons()
		{
			scenarioButton.enabled = false;
			// Invoke finds ScenarioButtonEnable by its name, so renaming that method stops the
			// one-second re-enable and leaves the button disabled.
			Invoke("ScenarioButtonEnable" , 1.0f);
			InitScenarioButton();
			avatarButton.onClick.AddListener(() => {
				PageTransitionButtonOnClickHandler("Game/Main/Avatar/Prefab/Avatar");
                // After opening the avatar page, a new PlayerAvatarImage is instantiated with
                // isTransition set, as in Start.
                var avatarImageGameObject = GameObjectFactory.Instantiate("Game/Main/MyPage/Prefab/PlayerAvatarImage", SceneConstant.sceneContainer.pageContainer);
                avatarImageGameObject.GetComponent<PlayerAvatarImage>().isTransition = true;
			});
			BattleButton.onClick.AddListener(()=>{
				PageTransitionButtonOnClickHandler("Game/Main/Battle/Prefab/Battle");
			});
			presentButton.onClick.AddListener(() => {
				PageTransitionButtonOnClickHandler("Game/Main/Present/Prefab/PresentBoxTemp");
			});
			intoButton.onClick.AddListener(InfoButtonOnClickHandler);
			gachaButton.onClick.AddListener(() => {
				PageTransitionButtonOnClickHandler("Game/Main/Gacha/Prefab/GachaTop");
            });
		}

		void InitScenarioButton()
		{
		    // A null progress or any other ending id takes the normal branch, with the regular
		    // sprite and the start/ticket handler. Only the finished ending id sets isCleared and
		    // routes clicks to the restart dialogs.
		    CurrentPlayerCharacterGroupProgress progress = PlayerDataGetter.GetCurrentPlayerCharacterGroupProgress();
		    if (progress != null && progress.m_ending_id == Constants.FINISHED_M_ENDING_ID)
		    {
		        isCleared = true;
		        scenarioButton.GetComponent<Image>().sprite = PrefabImage.Get("Game/Main/MyPage/Prefab/Image/btn_read_secret");
		        scenarioButton.onClick.AddListener(ScenarioResetButton);
                // The pulse animation runs in both states, but only for non-tutorial users.
                if (!TutorialController.getInstance().isTutorialUser)
                {
                    ScenarioButtonEffect();
                }
		    }
		    else
		    {
		        scenarioButton.GetComponent<Image>().sprite = PrefabImage.Get("Game/Main/MyPage/Prefab/Image/btn_read_Scenario");
				scenarioButton.onClick.AddListener(ScenarioButtonOnClickHandler);
                        
		        if (!TutorialController.getInstance().isTutorialUser)
		        {
		            ScenarioButtonEffect();
		        }
		    }
		}

		/// <summary>
		/// Public so other code can refresh the badge. Counts of 100 or more show as "99", so 150
		/// shows "99" and 42 shows "42". A count of zero or less, or a tutorial user, hides the
		/// badge.
		/// </summary>
		public void SetPresentBoxCount()
		{
			int presentBoxCount = PlayerDataGetter.GetPresentBoxCount();
			if (presentBoxCount > 0 && !TutorialController.getInstance().isTutorialUser)
			{
				presentBox.text = presentBoxCount >= 100 ? "99" : presentBoxCount.ToString();
				presentBadge.SetActive(true);
			}
			else
			{
				presentBadge.SetActive(false);
			}
		}

        void ScenarioButtonEffect()
        {
            // This method and ScenarioButtonEffectCom start each other on completion, making an
            // endless pulse. It waits 0.2 s, grows to 1.035 over 1 s, waits 0.1 s, then shrinks to
            // 1 over 0.9 s, so each cycle lasts 2.2 s.
            scenarioButton.transform.DOScale(new Vector3(1.035f, 1.035f, 1.035f), 1f).SetDelay(0.2f).OnComplete(ScenarioButtonEffectCom);
        }

		void ScenarioButtonEffectCom()
		{
            scenarioButton.transform.DOScale(new Vector3(1f, 1f, 1f), 0.9f).SetDelay(0.1f).OnComplete(ScenarioButtonEffect);
		}

		void LoginBonus()
		{
			// With no bonus in the sign-in data, the information task starts at once. Otherwise it
			// starts only after the player confirms the bonus popup and then closes the bonus
			// dialog.
			informationTask = GetComponent<InformationTask>();
			Game.Api.Model.PlayerSignIn.LoginBonus bonus = PlayerData.playerSignInResponseData.apiInfo.login_bonus;
			if (bonus == null)
			{
				informationTask.StartTask();
				return;
			}
            LoginBonusDlgScript.isFirstLogin = true;
			GameObject loginBonus = GameObjectFactory.Create("Game/Main/LoginBonus/Prefab/LoginBonus", SceneConstant.UIContainer.transform);
			var bonusScript = loginBonus.GetComponent<PlayerLoginBonus>();
			bonusScript.SetData(bonus);
			bonusScript.okBtnClick = ShowLoginBonusDlg;
			// Clearing the bonus on the shared sign-in data means a later return to this page
			// takes the no-bonus path and does not show it again.
			PlayerData.playerSignInResponseData.apiInfo.login_bonus = null;
		}

		void ShowLoginBonusDlg()
		{
			GameObject loginBonusDlg = GameObjectFactory.Create("Game/Main/Present/Prefab/LoginBonusDlg", SceneConstant.UIContainer.transform);
			// Closing this dialog starts the information task that LoginBonus cached.
			loginBonusDlg.GetComponent<LoginBonusDlgScript>().ClosePopup = informationTask.StartTask;
		}

		void OnEnable()
		{
		    // Runs on each enable, so returning to this page re-marks the side menu and re-shows
		    // the header when it exists.
		    SideMenu.currentSideMenuEnum = SideMenuEnum.MyPage;
		    if (SceneConstant.sceneContainer.header != null)
		    {
		        SceneConstant.sceneContainer.header.Show();
		    }
		}

		void OnDestroy()
		{
			// Removes the listeners added by InitButtons and InitScenarioButton.
			avatarButton.onClick.RemoveAllListeners();
			BattleButton.onClick.RemoveAllListeners();
			scenarioButton.onClick.RemoveAllListeners();
			presentButton.onClick.RemoveAllListeners();
			intoButton.onClick.RemoveAllListeners();
			gachaButton.onClick.RemoveAllListeners();
		}

		void BattlePKDataInit()
		{
			BELGuestPlayerListLogic logic = gameObject.AddComponent<BELGuestPlayerListLogic>();
			// The callback is assigned before launch is set.
			logic.functionDel = GuestPlayerLogicCallBack;
			logic.launch = true;
		}

		void GuestPlayerLogicCallBack(bool success, object obj)
		{
			// Only a successful request opens the battle page; a failure does nothing here.
			if (success)
			{
				StackViewFactory.Create("Game/Main/Battle/Prefab/Battle", SceneConstant.sceneContainer.pageContainer);
			}				
		}

		void ScenarioButtonOnClickHandler()
		{
			// Starts the scenario when the progress checker allows it; otherwise opens the ticket
			// check page.
			if (PlayerProgressStateChecker.GetInstance().IsScenarioStart())
			{
				new ScenarioStarter().Start();
			}
			else
			{
				StackViewFactory.Create("Game/Main/StoryPage/Prefab/TicketCheck", SceneConstant.sceneContainer.pageContainer);
			}
		}

		void PageTransitionButtonOnClickHandler(string path)
		{
		    StackViewFactory.Create(path, SceneConstant.sceneContainer.pageContainer);
		}

		void InfoButtonOnClickHandler()
		{
			// Clears the news flag in PlayerPrefs and stores the latest web-view update time.
			// WebViewInformationNotification then keeps the badge hidden on later visits while the
			// flag is not 1.
			if (PlayerPrefs.GetInt("is_news_update") == 1)
			{
				PlayerPrefs.SetInt("news_update_time", NewsManager.last_web_view_update_time);
				PlayerPrefs.SetInt("is_news_update", 0);
				infoBadge.SetActive(false);
			}
			GameObject webViewDialog = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);

			WebViewDlg webView = webViewDialog.GetComponent<WebViewDlg>();
			webView.OpenUrl("notice.html", LanguageJP.WEBVIEW_TITLE_NOTICE);
		}
		void EventButtonOnCliakHandler()
		{
		}

		void WebViewInformationNotification()
		{
			// The badge shows only when the stored flag equals 1. A missing key reads as 0 and
			// hides it.
			infoBadge.SetActive(PlayerPrefs.GetInt("is_news_update") == 1);
		}

		void ScenarioButtonEnable()
		{
			scenarioButton.enabled = true;
		}
		#region ReStartScenario
		/// <summary>
		/// This is the first of three chained dialogs; each Yes opens the next. Only the last
		/// dialog offers a No button and triggers the reset.
		/// </summary>
		void ScenarioResetButton()
		{
			//提示文字处理
			var des = "「最初から読む」で新しいシナリオをスタートすると、シナリオチケット5枚をプレゼント！\n" +
						"すぐにシナリオを読み始めることができます。";
			
			var title = LanguageJP.MENU_SCENARIOSWITCH_MYPAGE_RESTART;
			List<ConfirmButton> buttonTypes = new List<ConfirmButton>() {
				new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.NEXT, ScenarioResetButtonSeconde)
			};

			ConfirmDlg dlg = PopupDlgController.Popup(title, des, buttonTypes).GetComponent<ConfirmDlg>();
			// Left-aligns the text child named "T" for the multi-line message.
			dlg.content.FindChild("T").GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
			dlg.ShowCloseButton();

		}

		void ScenarioResetButtonSeconde()
		{
			var des = "2周目以降、プロローグや本編など、すでに読んだことのあるシナリオはスキップが可能になります。\n" +
						"また、すでに読んだことのある「共通編」については、シナリオチケットも消費されません！";

			var title = LanguageJP.MENU_SCENARIOSWITCH_MYPAGE_RESTART;
			List<ConfirmButton> buttonTypes = new List<ConfirmButton>() {
				new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.NEXT, ScenarioResetButtonFinal)
			};

			ConfirmDlg dlg = PopupDlgController.Popup(title, des, buttonTypes).GetComponent<ConfirmDlg>();
			dlg.content.FindChild("T").GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
			dlg.ShowCloseButton();

		}

		void ScenarioResetButtonFinal()
		{
			var title = LanguageJP.MENU_SCENARIOSWITCH_MYPAGE_RESTART;
			var des = LanguageJP.MENU_SCENARIOSWITCH_RESETSCENARIOCONFIRM_MAINTEXT;
			List<ConfirmButton> buttonTypes = new List<ConfirmButton>() {
				new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.MENU_SCENARIOSWITCH_RESETSCENARIOCONFIRM_CONFIRMBTNTEXT, ScenarioReset),
				new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.MENU_SCENARIOSWITCH_MYPAGE_RESTART_CANCEL)
			};

			ConfirmDlg dlg = PopupDlgController.Popup(title, des, buttonTypes).GetComponent<ConfirmDlg>();
			// The final dialog has two buttons, so their width is forced to expand.
			dlg.container.childForceExpandWidth = true;
			dlg.content.FindChild("T").GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		}

		void ScenarioReset()
		{
			// The reset request is attached to the shared coroutine object rather than to this
			// page. It sends the current group id with is_use_item off.
			BELCharacterGroupResetLogic logic = SceneConstant.coroutine.AddComponent<BELCharacterGroupResetLogic>();
			logic.functionDel = ScenarioResetComplete;
			logic.player_character_group_id = PlayerDataGetter.GetCurrentPlayerCharacterGroup().id;
			logic.is_use_item = false;
			logic.launch = true;
		}

		void ScenarioResetComplete(bool success, object obj)
		{
			// On failure nothing happens and the page stays as it is.
			if (success)
			{
				GoToPrologue();
			}
		}

		void GoToPrologue()
		{
			// Shared by the reset-flag path in Start and by a successful reset. It opens the group
			// prologue on the page container, then destroys the header container if present.
			var prologue = GameObjectFactory.Create("Game/Prologue/prefab/Prologue", SceneConstant.sceneContainer.pageContainer);
			ProloguePage prologuePage = prologue.GetComponent<ProloguePage>();
			prologuePage.SetData(PrologueType.GroupPrologue);
			if (SceneConstant.sceneContainer.headerContainer != null)
			{
				Destroy(SceneConstant.sceneContainer.headerContainer.gameObject);
			}
		}

		#endregion
    }
}
