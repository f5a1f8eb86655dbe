/*
 * Shows one owned item, lets the player choose how many to use with arrow buttons, previews the
 * resulting value and sends the use request. SetData stores the item and its count and calls
 * SetChangeValue, which redraws the preview for choiceNum and sets arrow visibility through
 * SetAddNumBtnActive; the arrow handlers change choiceNum and redraw again. The use button
 * dispatches on item_type: most paths add a request logic component, set its inputs and callback
 * and set launch last. The reset path asks for confirmation first, then chains reset, prologue,
 * group selection, scenario and sign-in. The item-use callbacks refresh open pages found by name
 * and destroy the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Common.Api.BusinessEntities;
using Game.Common.Factory;
using Game.Main.StoryPage;
using Game.Common.Scene;
using Game.Common.Delegate;
using Game.Util;
using Game.Common.MasterEntities;
using Game.Api.Model.PlayerSignIn;
using Game.Common.GlobalData;
using Game.Common.Assetbundle;
using Game.Common.Language;
using Game.Common.Sound;
using Game.Common.Popup;

namespace Game.Main.Item
{
	public class ItemUseCommonDlg : MonoBehaviour
	{
		public Text titleText;
		
		public Text itemName;
		
		public Text itemDescription;
		
		public Image itemImage;
		
		public Text ownCountValue;
		
		public Text useCount;
		
		public Button leftArrow;
		
		public Button rightArrow;
		
		public Text valueChangeText;

		public UnityEngine.UI.Image representIncreasingImage;

		public Text confirmText;

		public Button useBtn;

		public GameObject notActive;

		public Button closeBtn;

		public GameObject numChoice;

		public GameObject valueChange;

		public GameObject ownerNumBg;

		/// <summary>
		/// Upper SP bound, read from system info in Awake. SetChangeValue clamps the SP preview to
		/// it and disables use when current SP already equals it.
		/// </summary>
		int spMax;
		
		/// <summary>
		/// How many of the item one use consumes. The arrow handlers keep it between 1 and ownNum,
		/// and every preview multiplies the item's value by it; a fresh dialog previews a single
		/// use.
		/// </summary>
		private int choiceNum = 1;

		/// <summary>
		/// SuccessHandler copies this onto the result popup's background, so the opener can hide
		/// the dark backdrop by clearing it before use.
		/// </summary>
		[HideInInspector]
		public bool isShowBlackBg = true;
		
		private BELPlayerItem playerItem;

		private int ownNum;
		
		/// <summary>
		/// The cap is read here rather than in SetData, so it is in place before any preview is
		/// computed, as long as the object was active when created.
		/// </summary>
		void Awake()
		{
			spMax = PlayerDataGetter.GetSystemInfo().m_parameter.MAX_SP_VALUE;
		}

		// Use this for initialization
		void Start ()
		{
			// Listeners are attached here and removed in OnDestroy, so each dialog instance holds
			// one subscription per button.
			leftArrow.onClick.AddListener(LeftArrowOnClick);
			
			rightArrow.onClick.AddListener(RightArrowOnClick);
			
			useBtn.onClick.AddListener(UseBtnClickHandler);
			
			closeBtn.onClick.AddListener(CloseBtnClickHandler);
		}
		
		/// <summary>
		/// Must be called before the dialog is used: SetChangeValue and the click handlers all read
		/// playerItem, which stays null until here. ownNum is a snapshot of the owned count at this
		/// moment and is the upper bound for choiceNum.
		/// </summary>
		public void SetData(BELPlayerItem playerItem)
		{
			this.playerItem = playerItem;
			
			ownNum = playerItem.num;

			itemName.text = playerItem.item.name;

			itemDescription.text = playerItem.item.description;

			gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), playerItem.item.image_resource_name, itemImage);

			ownCountValue.text = ownNum.ToString ();

			useCount.text = choiceNum.ToString ();

			confirmText.text = LanguageJP.ITEM_USE_CONFIRMTEXT;

			SetChangeValue ();
		}

		/// <summary>
		/// Recomputes the before and after preview for the current choiceNum and decides which
		/// controls stay usable. It runs from SetData and after every arrow click; types not listed
		/// leave the preview text and arrows untouched.
		/// </summary>
		void SetChangeValue()
		{
			switch (playerItem.item_type) 
			{
			//SPの回復
			case 101:
				
				int sp = PlayerDataGetter.GetPlayer().player_login_info.GetSP();
				
				// The after value is capped at spMax. With sp 80, item value 10, choiceNum 3 and a
				// cap of 100, 80 + 30 = 110 exceeds 100, so the text shows 80 and 100.
				valueChangeText.text = string.Format(LanguageJP.ITEM_USE_VALUECHANGETEXT_SPRECOVERY, sp.ToString(), (sp + playerItem.item.value * choiceNum)> this.spMax ? this.spMax.ToString() : (sp + playerItem.item.value * choiceNum).ToString());

				gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "coin_img", this.representIncreasingImage);

				this.representIncreasingImage.sprite = PrefabImage.Get("Game/Main/Item/Prefab/Image/icon_represent_sp_recovery");

				// When SP is already full, the use button stops responding, the notActive overlay
				// appears and both arrows hide, so nothing can be used.
				if(sp == this.spMax)
				{
					useBtn.enabled = false;
					notActive.SetActive(true);
					SetAddNumBtnActive(false);
					
				}else if(playerItem.item.value == PlayerDataGetter.GetSystemInfo().m_parameter.MAX_SP_VALUE)
				{
					// Reached when one item alone equals the full SP cap. The arrows hide, so
					// choiceNum stays at 1.
					SetAddNumBtnActive(false);
				}else
				{
					SetAddNumBtnActive(true);
					
				}
				
				break;
			
			//素材カード枠
			case 103:
				
				// The preview adds value × choiceNum to the current material limit, and no cap is
				// applied to the displayed number.
				valueChangeText.text = string.Format(LanguageJP.ITEM_USE_VALUECHANGETEXT_AVATARMATERIAL, 
				                                     PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num.ToString(), 
				                                     (PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num + playerItem.item.value * choiceNum).ToString());

				this.representIncreasingImage.sprite = PrefabImage.Get("Game/Main/Item/Prefab/Image/icon_represent_avatar_material_limit");
				
				SetAddNumBtnActive(true);
				
				//MMaterialのMAXを越えた場合は「使用する」はできなくなる
				int cardAmount = PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num;

				MItem mItem = MasterData.GetMItemByType(103);
				// The limit check uses the master item of this type rather than playerItem.item.
				// With a limit of 50, value 5 and choiceNum 3, 65 is tested against
				// MAX_MATERIAL_LIMIT_NUM; going over disables use and hides the arrows that were
				// just shown.
				if (cardAmount + choiceNum * mItem.value > PlayerDataGetter.GetSystemInfo().m_parameter.MAX_MATERIAL_LIMIT_NUM) 
				{
					notActive.SetActive(true);
					useBtn.enabled = false;
					SetAddNumBtnActive(false);
				}
				break;
			//アバターのスパック
			
			case 113:
				
				// Follows the same preview pattern for the save limit: the current
				// avatar_save_limit_num, then that plus value × choiceNum, with no limit check.
				valueChangeText.text = string.Format(LanguageJP.ITEM_USE_VALUECHANGETEXT_AVATARSNAP, PlayerDataGetter.GetPlayerAvatarLimit().avatar_save_limit_num, 
				                                     (PlayerDataGetter.GetPlayerAvatarLimit().avatar_save_limit_num + playerItem.item.value * choiceNum).ToString());
				
				this.representIncreasingImage.sprite = PrefabImage.Get("Game/Main/Item/Prefab/Image/icon_represent_sp_recovery");
				
				SetAddNumBtnActive(true);
				break;

			case 106:

				PlayerCharacter currentPlayerCharacter = PlayerDataGetter.GetCurrentSelectedPlayerCharacter();
				
				// The sum is taken before the cast to int. Both the current and the new experience
				// go through the same NumberThreeSprite formatter.
				int experience = (int)(currentPlayerCharacter.experience_point + playerItem.item.value * choiceNum);
				
				valueChangeText.text = string.Format(LanguageJP.ITEM_USE_VALUECHANGETEXT_EXPERIENCEUP, Util.NumberFormat.NumberThreeSprite(currentPlayerCharacter.experience_point), 
				                                     Util.NumberFormat.NumberThreeSprite(experience));
				
				SetAddNumBtnActive(true);

				this.representIncreasingImage.sprite = PrefabImage.Get("Game/Main/Item/Prefab/Image/icon_represent_experience_up");
				break;

			case 104:

				// This type takes no count and the preview shows the owned count. If the saved
				// group dictionary already holds MAX_CHARACTER_GROUP_NUM entries, the use button
				// is disabled and notActive is shown.
				valueChangeText.text = string.Format(LanguageJP.ITEM_USE_VALUECHANGETEXT_CHARACTERGROUPADD, playerItem.num);
				
				if(PlayerDataGetter.GetPlayerSaveDictionary().Count == PlayerDataGetter.GetSystemInfo().m_parameter.MAX_CHARACTER_GROUP_NUM)
				{
					useBtn.enabled = false;
					notActive.SetActive(true);
				}
				
				// Hides the description, preview and count picker and shows the owned-count
				// background instead. The arrows are hidden below, so choiceNum stays 1.
				itemDescription.enabled = false;
				valueChange.SetActive(false);
				numChoice.SetActive(false);
				ownerNumBg.SetActive(true);
				
				SetAddNumBtnActive(false);
				
				break;
			}
			
			
			
		}
		
		/// <summary>
		/// A false isShow hides both arrows. With isShow true, the left arrow appears only above 1,
		/// and the right arrow hides at ownNum or, for type 101, once SP plus value × choiceNum
		/// reaches MAX_SP_VALUE. For example, SP 80, value 10 and choiceNum 2 give 100, which
		/// reaches a cap of 100, so the right arrow hides.
		/// </summary>
		public void SetAddNumBtnActive(bool isShow)
		{
			int sp = PlayerDataGetter.GetPlayer().player_login_info.GetSP();
			leftArrow.gameObject.SetActive(isShow);
			
			rightArrow.gameObject.SetActive(isShow);
			
			
			if(isShow)
			{
				if(choiceNum == 1)
				{
					leftArrow.gameObject.SetActive(false);
				}else
				{
					leftArrow.gameObject.SetActive(true);
				}
				
				if(choiceNum == ownNum)
				{
					rightArrow.gameObject.SetActive(false);
				}else if(playerItem.item_type == 101 && sp + playerItem.item.value * choiceNum >= PlayerDataGetter.GetSystemInfo().m_parameter.MAX_SP_VALUE)
				{
					rightArrow.gameObject.SetActive(false);
				}else
				{
					rightArrow.gameObject.SetActive(true);
				}
			}
		}
		
		/// <summary>
		/// The button is disabled after dispatch, so a second tap cannot send another request.
		/// Types 103 and 113 share the add-space path, and any other type sends nothing but still
		/// disables the button.
		/// </summary>
		private void UseBtnClickHandler()
		{
			SoundControll.getInstance().CreateSound("tap", null, null);
			
			switch(playerItem.item_type)
			{
			case 101:
				
				UseItem_SpRecovery();
				break;
			
			case 106:
				
				UseItem_ExperienceUp();
				break;
			
			case 113:
				
				UseItem_AddSpace();
				break;
			case 103:
				
				UseItem_AddSpace();
				break;
			case 104:
				
				UseItem_ResetScenarioProgress();
				break;
			}
			
			useBtn.enabled = false;
		}
		
		/// <summary>
		/// The request component is added to this dialog's own object, so it is removed along with
		/// the dialog when the callback destroys it.
		/// </summary>
		private void UseItem_SpRecovery()
		{
			BELRecoverLogic belRecoverLogic = gameObject.AddComponent<BELRecoverLogic>();
			
			belRecoverLogic.itemId = playerItem.item.id;
			
			belRecoverLogic.itemType = playerItem.item_type;
			
			belRecoverLogic.num = choiceNum;

			belRecoverLogic.functionDel = SPRecoverSuccessHandler;
			
			belRecoverLogic.launch = true;

		}
		
		/// <summary>
		/// Runs when the recovery request finishes. Only on success does it show the result popup
		/// and refresh the item grid, the header SP and the event battle pages if they are open;
		/// the dialog is destroyed either way.
		/// </summary>
		private void SPRecoverSuccessHandler(bool succeed, object obj)
		{
			if(succeed)
			{
				string title = LanguageJP.ITEM_USE_USERSUCCEED_COMMON_TITLE;

				string text = string.Format(LanguageJP.ITEM_USE_USERSUCCEED_COMMON_MAINTEXT, playerItem.item.name);
				
				List<ConfirmButton> confirmButtons = new List<ConfirmButton>();
				
				confirmButtons.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null, true, true));
				
				PopupDlgController.Popup(title, text, confirmButtons, false);

				//PreInfoを更新する。
				GameObject itemTemp = GameObject.Find("UIContainer/Item");
				
				// Each page is looked up by name and refreshed only if present, so the handler
				// works from whichever screen opened the dialog.
				if(itemTemp != null)
				{
					itemTemp.GetComponent<Item>().RefreshGrid();
				}
				Player player = PlayerDataGetter.GetPlayer();

				Transform header = SceneConstant.sceneContainer.headerContainer.FindChild("Header");

				if(header != null)
				{
					header.GetComponent<Game.Common.Module.Header>().SPUpdate();
				}

				Transform eventMyPage = SceneConstant.sceneContainer.pageContainer.FindChild("EventMyPage");

				if(eventMyPage != null)
				{
				}

				Transform battle = SceneConstant.sceneContainer.pageContainer.FindChild("Battle");

				Transform eventBattle = SceneConstant.sceneContainer.pageContainer.FindChild("EventBattle");
				
				if(eventBattle != null)
				{
					eventBattle.GetComponent<Game.Events.Battle.EventBattle>().SetAPValue();
				}

				Transform battleResult = SceneConstant.sceneContainer.pageContainer.FindChild("BattleResult");

				Transform eventBattleResult = SceneConstant.sceneContainer.pageContainer.FindChild("EventBattleResult");
				
				if(eventBattleResult != null)
				{
					eventBattleResult.GetComponent<Game.Events.Battle.EventBattleResult>().SetSPValue();
				}
			}
			
			Destroy (gameObject);
		}
		
		
		/// <summary>
		/// Uses the same recovery logic component as SP recovery. Only the item type sent differs,
		/// and a different callback handles the result.
		/// </summary>
		private void UseItem_ExperienceUp()
		{
			BELRecoverLogic belRecoverLogic = gameObject.AddComponent<BELRecoverLogic>();
			
			belRecoverLogic.itemId = playerItem.item.id;
			
			belRecoverLogic.itemType = playerItem.item_type;

			belRecoverLogic.num = choiceNum;
			
			belRecoverLogic.functionDel = ExperienceUpSuccessHandler;
			
			belRecoverLogic.launch = true;
		}
		
		/// <summary>
		/// Unlike the SP handler, this one refreshes the album detail, status, final check point
		/// and fan check point views before checking success. It also stores the response in
		/// PlayerSenceData.response whatever the outcome.
		/// </summary>
		private void ExperienceUpSuccessHandler(bool succeed, object obj)
		{
			GameObject albumDetail = GameObject.Find("AlbumDetail");

			if(albumDetail != null)
			{
				Album.AlbumDetails details = albumDetail.GetComponent<Album.AlbumDetails>();

				albumDetail.GetComponent<Album.AlbumDetails>().SwitchTabHandler(details.currentTabName);

			}

			Transform statusTemp =  SceneConstant.sceneContainer.pageContainer.FindChild("Status");
			
			if(statusTemp != null)
			{
				Status.Status status = statusTemp.GetComponent<Status.Status>();

				// The status page is given the current group again and rebuilt from the selected
				// character's master data.
				status.currentPlayerCharacterGroup = BELLocalPlayerData.GetCurrentPlayerCharacterGroup(PlayerDataGetter.GetPlayerCharacterGroupDictionary());

				status.SetData(PlayerDataGetter.GetCurrentSelectedPlayerCharacter().MCharacter, true);
			}
			
			Transform finalCheckPoint =  SceneConstant.sceneContainer.pageContainer.FindChild("FinalCheckPoint");
			
			if(finalCheckPoint != null)
			{
				FinalCheckPoint finalCheckPointTemp = finalCheckPoint.GetComponent<FinalCheckPoint>();
				
				// SetData there is an iterator, so it runs as a coroutine started from this
				// component.
				StartCoroutine(finalCheckPointTemp.SetData());
			}

			Transform fanCheckPoint =  SceneConstant.sceneContainer.pageContainer.FindChild("FanCheckPoint");
			
			if(fanCheckPoint != null)
			{
				FanCheckPoint fanCheckPointTemp =  fanCheckPoint.GetComponent<FanCheckPoint>();

				fanCheckPointTemp.SetStatus();
			}

			BELResponse response = obj as BELResponse;

			PlayerSenceData.response = response;
			
			if(succeed)
			{
				//レベルアップチェック
				BELAPIInfo belApiInfo = response.API_INFO;
				
				// A level-up dialog is created only when the response carries level-up details and
				// after_level is greater than before_level, as in 4 to 5. Equal levels show
				// nothing.
				if(belApiInfo.level_up_details != null)
				{
					if(belApiInfo.level_up_details.after_level > belApiInfo.level_up_details.before_level)
					{
						GameObject levelUpDlg = GameObjectFactory.Create("Game/Main/Battle/Prefab/LevelUpDlg", SceneConstant.UIContainer.transform); 
					}
				}

				string title = LanguageJP.ITEM_USE_USERSUCCEED_COMMON_TITLE;

				string text = string.Format(LanguageJP.ITEM_USE_USERSUCCEED_COMMON_MAINTEXT, playerItem.item.name);

				List<ConfirmButton> confirmButtons = new List<ConfirmButton>();
				
				confirmButtons.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null, true, true));
				
				PopupDlgController.Popup(title, text, confirmButtons, false);

				GameObject itemTemp = GameObject.Find("UIContainer/Item");
				
				if(itemTemp != null)
				{
					itemTemp.GetComponent<Item>().RefreshGrid();
				}
			}
			
			Destroy (gameObject);
		}
		
		/// <summary>
		/// Serves both space-extending types. Only the item type and count are sent, and
		/// SuccessHandler is the callback.
		/// </summary>
		private void UseItem_AddSpace()
		{
			BELAddSpaceLogic belRecoverLogic = gameObject.AddComponent<BELAddSpaceLogic>();
			
			belRecoverLogic.itemType = playerItem.item_type;

			belRecoverLogic.num = choiceNum;
 			
			belRecoverLogic.functionDel = SuccessHandler;
			
			belRecoverLogic.launch = true;
		}
	
		/// <summary>
		/// Sends nothing to the server directly; it opens a two-button confirmation instead. Yes
		/// runs ScenarioReset, and No runs ItemUseBtmActive to re-enable the use button that
		/// UseBtnClickHandler just disabled.
		/// </summary>
		private void UseItem_ResetScenarioProgress()
		{
			string title = LanguageJP.MENU_SCENARIOSWITCH_MYPAGE_RESTART;
			
			string message = LanguageJP.MENU_SCENARIOSWITCH_RESETSCENARIOCONFIRM_MAINTEXT;
			
			
			List<ConfirmButton> confirmButtons = new List<ConfirmButton>();
			
			confirmButtons.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.MENU_SCENARIOSWITCH_RESETSCENARIOCONFIRM_CONFIRMBTNTEXT, ScenarioReset, true, true));
			
			confirmButtons.Add(new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.MENU_SCENARIOSWITCH_MYPAGE_RESTART_CANCEL, ItemUseBtmActive, true, true));
			
			ConfirmDlg confirmDlg = PopupDlgController.Popup(title, message, confirmButtons, false).GetComponent<ConfirmDlg>();
			
			// Widens the popup's button layout and left-aligns its text child named T.
			confirmDlg.container.childForceExpandWidth = true;
			
			confirmDlg.content.FindChild("T").GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		}
		
		private void ItemUseBtmActive()
		{
			useBtn.enabled = true;
		}
		
		/// <summary>
		/// Destroy is deferred to the end of the frame, so the rest of this method still runs. The
		/// reset logic is attached to SceneConstant.coroutine rather than to this dialog, so that
		/// component outlives the dialog.
		/// </summary>
		private void ScenarioReset()
		{
			Destroy(gameObject);
			
			BELCharacterGroupResetLogic belCharacterGroupResetLogic = SceneConstant.coroutine.AddComponent<BELCharacterGroupResetLogic>();
			
			belCharacterGroupResetLogic.functionDel = ScenarioResetComplete;
			
			belCharacterGroupResetLogic.player_character_group_id = PlayerDataGetter.GetCurrentPlayerCharacterGroup().id;

			belCharacterGroupResetLogic.is_use_item = true;
			
			belCharacterGroupResetLogic.launch = true;
		}
		
		/// <summary>
		/// On failure nothing happens, and the dialog is already gone.
		/// </summary>
		private void ScenarioResetComplete(bool success, object obj)
		{
			if(success)
			{
				GoToPrologue();
			}
		}
		
		/// <summary>
		/// Starts rebuilding the player's group. The prologue page is created with the group
		/// prologue type, then the header, item list and shop item dialog are removed from the UI.
		/// </summary>
		private void GoToPrologue()
		{
			//prologueを表示
			GameObject goPrologue = GameObjectFactory.Create("Game/Prologue/prefab/Prologue", SceneConstant.sceneContainer.pageContainer);
			
			Game.Main.Prologue.ProloguePage proloque = goPrologue.GetComponent<Game.Main.Prologue.ProloguePage>();
			
			proloque.SetData(PrologueType.GroupPrologue);
			
			proloque.selectCharacterHandler = new DelegateConstant.VoidDelegate(SelectCharacterHandler);

			if(SceneConstant.sceneContainer.headerContainer != null)
			{
			    GameObject.Destroy(SceneConstant.sceneContainer.headerContainer.gameObject);
			}
			GameObject.Destroy(GameObject.Find("UIContainer/Item"));

			GameObject.Destroy(GameObject.Find("UIContainer/ShopItemDlg"));
		}
		
		/// <summary>
		/// The prologue page calls this when the player moves on. It re-enables the scenario menu,
		/// removes any GachaTempBg page and pushes the group selection view, whose OK button leads
		/// to OkBtnClickedHandler.
		/// </summary>
		public void SelectCharacterHandler()
		{
			Scenario.ScenarioController.GetInstance().isShowMenu = true;
			
			Transform temp = SceneConstant.sceneContainer.pageContainer.FindChild("GachaTempBg");
			
			if(temp != null)
			{
				GameObject.Destroy(temp.gameObject);
			}
			
			GameObject goCharacterGroupSelect = StackViewFactory.Create("Game/Prologue/prefab/CharacterGroupSelect", SceneConstant.sceneContainer.pageContainer, true).gameObject;
			
			Game.Main.Prologue.CharacterGroupSelect characterGroupSelect = goCharacterGroupSelect.GetComponent<Game.Main.Prologue.CharacterGroupSelect>();
			
			characterGroupSelect.OkBtnHandler = OkBtnClickedHandler;
		}
		
		public void OkBtnClickedHandler(Game.Main.Prologue.CharacterGroupItem selectedCharactGroup)
		{
			// Sends no request when the selected entry has no master group behind it.
			if(selectedCharactGroup.mCharacterGroup == null)return;
			
			// Like the reset, the create request lives on SceneConstant.coroutine, independent of
			// this dialog.
			BELCharacterGroupCreateLogic belCharacterGroupCreateLogic = SceneConstant.coroutine.AddComponent<BELCharacterGroupCreateLogic>();
			
			belCharacterGroupCreateLogic.functionDel = SelectFinished;
			
			belCharacterGroupCreateLogic.m_character_group_id = selectedCharactGroup.mCharacterGroup.id;
			
			belCharacterGroupCreateLogic.launch = true;
		}
		
		/// <summary>
		/// On success, copies the names in PROLOGUE_SCENARIO_3 into a new list, plays that prologue
		/// scenario and passes SignIn as the completion callback.
		/// </summary>
		public void SelectFinished(bool success, object obj)
		{
			if(!success)return;

			List<string> names = new List<string>();
			
			names.AddRange(Game.Common.ConstDef.Constants.PROLOGUE_SCENARIO_3);
			
			Game.Scenario.ScenarioController.GetInstance().PlaySingle(1, Game.Common.ConstDef.Constants.PROLOGUE_SCENARIO_NAME, names, Game.Scenario.ScenarioEntrance.None, SignIn, false);
		}
		
		/// <summary>
		/// Shows the long loading UI, then signs the player in again with shortLoading set to
		/// false.
		/// </summary>
		private void SignIn()
		{
			GameObjectFactory.Create("Game/Loading/Prefab/LongLoadingUI", SceneConstant.UIContainer.transform);
			
			BELPlayerSigninLogic belPlayerSigninLogic = SceneConstant.coroutine.AddComponent<BELPlayerSigninLogic>();
			
			belPlayerSigninLogic.functionDel = SignInCompleteHandler;

			belPlayerSigninLogic.shortLoading = false;
			
			belPlayerSigninLogic.launch = true;

		}
		
		//ログイン完了時にメインのページを呼ぶ
		private void SignInCompleteHandler(bool succeed, object obj)
		{
			// Only a successful sign-in resets the time difference and reloads the Main scene.
			if(succeed)
			{
				DateTimeUtil.SetTimeDifferenceSeconds();
				SceneConstant.sceneController.Load(SceneEnum.Main);
			}
		}

		/// <summary>
		/// Callback for both add-space types. On success it shows the result popup, with the
		/// background toggled by isShowBlackBg, refreshes the item grid and, if the album's avatar
		/// tab is open, its span value; failure only logs. The dialog is destroyed in both cases.
		/// </summary>
		private void SuccessHandler(bool succeed, object obj)
		{
			BELResponse response = obj as BELResponse;
			
			if (succeed)
			{
				string title = LanguageJP.ITEM_USE_USERSUCCEED_COMMON_TITLE;
				
				string text = string.Format(LanguageJP.ITEM_USE_USERSUCCEED_COMMON_MAINTEXT, playerItem.item.name);
				
				List<ConfirmButton> confirmButtons = new List<ConfirmButton>();
				
				confirmButtons.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null, true, true));
				
				GameObject confirmDlg = PopupDlgController.Popup(title, text, confirmButtons, false);

				confirmDlg.GetComponent<ConfirmDlg>().bg.enabled = this.isShowBlackBg;

				Debuger.Log("use succeed...    value = " + response.API_INFO.value);
				
				GameObject itemTemp = GameObject.Find("UIContainer/Item");
				
				if(itemTemp != null)
				{
					itemTemp.GetComponent<Item>().RefreshGrid();
				}

				Transform tempTransform =  SceneConstant.sceneContainer.pageContainer.FindChild("AlbumDetail/Content/Middle/TabContainer/Avatar_Page");


				if(tempTransform != null)
				{

					Debuger.Log("use succeed...    value = " + response.API_INFO.value);
					
					Album.AvatarPage avatarPage = tempTransform.GetComponent<Album.AvatarPage>();
					
					avatarPage.RefreshSpanValue();
				}
				
			}else
			{
				Debuger.Log("use fail...");
			}
			
			Destroy(this.gameObject);
		}
		
		/// <summary>
		/// Plays the cancel sound and destroys the dialog without sending anything.
		/// </summary>
		private void CloseBtnClickHandler()
		{
			SoundControll.getInstance().CreateSound("cancel", null, null);
			
			Destroy(this.gameObject);
		}
		/// <summary>
		/// Decrements while above 1 and redraws the preview. The left arrow hides on reaching 1,
		/// which SetAddNumBtnActive also does for types that show arrows.
		/// </summary>
		private void LeftArrowOnClick()
		{
			if (choiceNum > 1) 
			{
				choiceNum--;
				
				useCount.text = choiceNum.ToString ();

				SetChangeValue ();
				
				if(choiceNum == 1)
				{
					leftArrow.gameObject.SetActive(false);
				}
			}
		}

		private void RightArrowOnClick()
		{
			// Type 100 has an extra cap at DEFAULT_TICKET_NUM. The other types are limited only by
			// ownNum and, for type 101, by the SP cap.
			if(playerItem.item_type == 100 && choiceNum >= PlayerDataGetter.GetSystemInfo().m_parameter.DEFAULT_TICKET_NUM)
			{
				return;
			}

			// SP is read before the increment but tested with the new choiceNum. With SP 70 and
			// value 10, moving choiceNum from 2 to 3 gives 100, which reaches a cap of 100 and
			// hides the right arrow.
			int sp = PlayerDataGetter.GetPlayer().player_login_info.GetSP();
			
			if (choiceNum < ownNum) 
			{
				choiceNum++;
				
				useCount.text = choiceNum.ToString ();
				
				SetChangeValue ();
				
				if(choiceNum == ownNum)
				{
					rightArrow.gameObject.SetActive(false);
				}else if(playerItem.item_type == 101 && sp + choiceNum * playerItem.item.value >= PlayerDataGetter.GetSystemInfo().m_parameter.MAX_SP_VALUE)
				{
					rightArrow.gameObject.SetActive(false);
				}else
				{
					rightArrow.gameObject.SetActive(true);
				}
			}
		}
		
		
		/// <summary>
		/// Removes exactly the four listeners added in Start.
		/// </summary>
		void OnDestroy()
		{
			//イベント解除
			leftArrow.onClick.RemoveListener(LeftArrowOnClick);
			
			rightArrow.onClick.RemoveListener(RightArrowOnClick);

			useBtn.onClick.RemoveListener(UseBtnClickHandler);
			
			closeBtn.onClick.RemoveListener(CloseBtnClickHandler);
		}
	}
}
