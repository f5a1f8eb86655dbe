/*
 * Runs the avatar edit screen. It keeps a working copy and a last-saved copy of the avatar data,
 * the selected character and the worn-item list, and shows the avatar image and point totals.
 * Awake creates the tab page prefab, and Start loads the copies and passes that page the category
 * taken from currentTabName and both worn lists. The page edits the shared worn list and sends
 * CharacterDecorate upward, which redraws the image and compares the working state with the saved
 * state. Saving goes through BELAvatarEditLogic; on success the working state becomes the new
 * saved state, and Back asks to save while the two differ.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MyAvatarImage;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.View;
using Game.Events.Avatar;
using Game.Tutorial;
using Game.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.Main.Avatar
{
	public class AvatarEdit : MonoBehaviour
	{
		/// <summary>
		/// The instantiated tab page; SwitchTabHandler replaces it.
		/// </summary>
		private GameObject currentTab;

		/// <summary>
		/// The part of the name before the first underscore is parsed as the AvatarCategory; the
		/// default is All_Btn.
		/// </summary>
		public string currentTabName;

		private GameObject avatarImageGameObject;

		private PlayerCharacter selectedCharacter;

		/// <summary>
		/// Character as last saved; the working selectedCharacter is compared against it.
		/// </summary>
		private PlayerCharacter originSelectedCharacter;

		private bool isIndexChange;

		private bool isChange;

		private List<PlayerItem> avatarInUsingList;

		private List<PlayerItem> avatarInUsingOriginList;

		/// <summary>
		/// Set when a save starts from the back-navigation prompt, so that OK on the success popup
		/// returns to the previous view.
		/// </summary>
		private bool isBackConfirm;

		private AvatarData avatarData;

		/// <summary>
		/// Snapshot of avatarData at load or at the last save; ResetAvatar and the change check use
		/// it.
		/// </summary>
		private AvatarData originAvatarData;

		public Transform tabContainer;

		public Transform container;

		public Text charaSkillName;

		public Text skilPoint;

		public Text yalePoint;

		public Text attackPoint;

		public Button backBtn;

		public Button saveBtn;

		public Button resetBtn;

		public Button characterChangeBtn;

		public Button yellDescriptionBtn;

		/// <summary>
		/// The sort choice is kept here so that a recreated tab page reads it back in its SetData.
		/// </summary>
		[HideInInspector]
		public Common.GlobalData.SortType sortType = Common.GlobalData.SortType.CreateTime;

		[HideInInspector]
		public bool isAscendingOrder = true;

		/// <summary>
		/// Cleared for half a second after each character switch, so rapid clicks are ignored.
		/// </summary>
		private bool canCharacterChange = true;

		public bool CanCharacterChange
		{
			get
			{
				return this.canCharacterChange;
			}
		}

		private void Awake()
		{
			// Created in Awake so the page exists before Start calls SetData on it.
			this.currentTab = GameObjectFactory.Create("Game/Main/Avatar/Prefab/AvatarEditPage", this.tabContainer, false, false);
		}

		private void Start()
		{
			this.InitData();
			this.BtnEventRegister();
		}

		private void InitData()
		{
			EventInstance.GetInstance().isEvent = false;
			this.avatarInUsingList = Common.Data.PlayerDataGetter.GetUsingPlayerAvatarItem();
			// The saved copies are deep copies, so edits to the working data do not alter them.
			this.avatarInUsingOriginList = ReflectUtils.DeepCopyWithReflection<List<PlayerItem>>(this.avatarInUsingList);
			this.originSelectedCharacter = Common.Data.PlayerDataGetter.GetCurrentSelectedPlayerCharacter();
			this.selectedCharacter = DeepCopyCSharp.DeepCopyHelper.DeepCopy<PlayerCharacter>(this.originSelectedCharacter);
			// The working avatarData is a deep copy of the global data, which is overwritten only
			// after a successful save.
			this.avatarData = DeepCopyCSharp.DeepCopyHelper.DeepCopy<AvatarData>(Common.Data.PlayerAvatarData.avatarData);
			this.originAvatarData = DeepCopyCSharp.DeepCopyHelper.DeepCopy<AvatarData>(this.avatarData);
			this.currentTabName = ((!string.IsNullOrEmpty(this.currentTabName)) ? this.currentTabName : "All_Btn");
			// InitData also runs from ResetAvatar, so removing the handler first keeps it
			// registered only once.
			this.yellDescriptionBtn.onClick.RemoveListener(new UnityAction(this.YellDescriptionBtnOnClickHandler));
			this.yellDescriptionBtn.onClick.AddListener(new UnityAction(this.YellDescriptionBtnOnClickHandler));
			this.CharacterInfomation();
			this.GetCurrentPageScript();
		}

		private void CharacterInfomation()
		{
			this.AvatarPointCalculate();
			this.charaSkillName.text = string.Concat(this.selectedCharacter.MCharacter.name, "スキル");
			this.LeftPhoto();
		}

		private void AvatarPointCalculate()
		{
			// The attack figure is avatar points plus skill points; for example, 1200 and 300 give
			// 1500.
			int totalAvatarPoint = Common.Data.PlayerDataGetter.GetTotalAvatarPoint();
			int skillPoint = Common.Data.PlayerDataGetter.GetCurrentSelectedPlayerCharacter().GetSkillPoint();
			this.yalePoint.text = StringUtils.NumberFormat(totalAvatarPoint);
			this.skilPoint.text = StringUtils.NumberFormat(skillPoint);
			this.attackPoint.text = StringUtils.NumberFormat(totalAvatarPoint + skillPoint);
		}

		public void SwitchTabHandler(string tabName)
		{
			// The page is rebuilt rather than reused; its sort settings come back from sortType
			// and isAscendingOrder.
			UnityEngine.Object.Destroy(this.currentTab);
			this.currentTab = GameObjectFactory.Create("Game/Main/Avatar/Prefab/AvatarEditPage", this.tabContainer, false, false);
			this.currentTabName = tabName;
			this.GetCurrentPageScript();
		}

		private void BtnEventRegister()
		{
			this.backBtn.onClick.AddListener(new UnityAction(this.Back));
			this.saveBtn.onClick.AddListener(new UnityAction(this.SaveAvatar));
			this.resetBtn.onClick.AddListener(new UnityAction(this.ResetAvatar));
			this.characterChangeBtn.onClick.AddListener(new UnityAction(this.CharacterChange));
			// The change-character button is hidden when IsSelectedCharacter returns true.
			if (Common.Data.PlayerDataGetter.IsSelectedCharacter())
			{
				this.characterChangeBtn.gameObject.SetActive(false);
			}
		}

		private void OnEnable()
		{
			if (SceneConstant.sceneContainer.header != null)
			{
				SceneConstant.sceneContainer.header.Hide();
			}
		}

		private void GetCurrentPageScript()
		{
			this.AvatarEditTabPage();
		}

		private void LeftPhoto()
		{
			// The first call creates the image under container; later calls rebuild it into the
			// existing object.
			if (this.avatarImageGameObject == null)
			{
				this.avatarImageGameObject = AvatarImage.Create(this.avatarData, this.container);
				this.avatarImageGameObject.transform.localScale = Vector3.one;
				return;
			}
			AvatarImage.Create(this.avatarData, this.avatarImageGameObject);
		}

		private void AvatarEditTabPage()
		{
			char[] separator = new char[]
			{
				'_'
			};
			// Example: All_Btn splits to All. Enum.Parse throws if the prefix is not an
			// AvatarCategory member.
			Common.GlobalData.AvatarCategory avatarCategory = (Common.GlobalData.AvatarCategory)Enum.Parse(typeof(Common.GlobalData.AvatarCategory), this.currentTabName.Split(separator)[0]);
			AvatarEditTabPage component = this.currentTab.GetComponent<AvatarEditTabPage>();
			component.SetData(avatarCategory, this.avatarInUsingList, this.avatarInUsingOriginList);
		}

		/// <summary>
		/// Reached by SendMessageUpwards from the tab page after the shared worn list changes. It
		/// pushes that list into avatarData, then refreshes the points, the image and the change
		/// state.
		/// </summary>
		private void CharacterDecorate()
		{
			this.avatarData.SetPlayerItems(this.avatarInUsingList);
			this.AvatarPointCalculate();
			this.LeftPhoto();
			this.IsChangeAvatarEdit();
		}

		public void SaveAvatar()
		{
			this.ConfirmAvatarEdit();
		}

		private void CharacterChangeTrue()
		{
			this.canCharacterChange = true;
		}

		public void CharacterChange()
		{
			if (!this.canCharacterChange)
			{
				return;
			}
			this.canCharacterChange = false;
			// Switching is re-enabled after 0.5 seconds.
			base.Invoke("CharacterChangeTrue", 0.5f);
			List<PlayerCharacter> playerCharacterList = Common.Data.PlayerDataGetter.GetCurrentPlayerCharacterGroup().player_character_list;
			// Sorts the group in place by character id, then moves to the next character with
			// wrap-around. Example: ids 1, 3, 4 with current 4 at index 2 give (2+1)%3 = 0, so id
			// 1. If the current id is absent, the selection stays unchanged.
			playerCharacterList.Sort((PlayerCharacter a, PlayerCharacter b) => a.m_character_id - b.m_character_id);
			for (int i = 0; i < playerCharacterList.Count; i++)
			{
				if (this.selectedCharacter.m_character_id == playerCharacterList[i].m_character_id)
				{
					this.selectedCharacter = playerCharacterList[(i + 1) % playerCharacterList.Count];
					break;
				}
			}
			Common.GlobalData.PlayerSenceData.playerCharacter = this.selectedCharacter;
			this.avatarData.choicePlayerCharacter = this.selectedCharacter;
			this.avatarImageGameObject.GetComponent<AvatarPhoto>().CharacterChange(this.avatarData);
			this.charaSkillName.text = this.selectedCharacter.MCharacter.name + "スキル";
			int totalAvatarPoint = Common.Data.PlayerDataGetter.GetTotalAvatarPoint();
			int skillPoint = this.selectedCharacter.GetSkillPoint();
			this.skilPoint.text = StringUtils.NumberFormat(skillPoint);
			this.attackPoint.text = StringUtils.NumberFormat(totalAvatarPoint + skillPoint);
			// The voice clip name pads the id to three digits; for example, id 7 gives
			// cv007_ch001.
			SoundControll.getInstance().CreateSound(string.Format("cv{0:D3}_ch001", this.selectedCharacter.m_character_id), null, null);
			this.IsChangeAvatarEdit();
		}

		private void ResetAvatar()
		{
			// InitData then reloads the working data from the global player data and the saved
			// character, and rebuilds the tab page.
			this.avatarData = DeepCopyCSharp.DeepCopyHelper.DeepCopy<AvatarData>(this.originAvatarData);
			this.selectedCharacter = DeepCopyCSharp.DeepCopyHelper.DeepCopy<PlayerCharacter>(this.originSelectedCharacter);
			this.InitData();
			this.GetCurrentPageScript();
			this.isChange = this.IsChangeAvatarEdit();
		}

		private void Back()
		{
			// With unsaved changes, the save popup is shown and its confirm starts a save through
			// BackConfirmCallBack. Otherwise the scene's character is cleared and the view goes
			// back.
			this.isChange = this.IsChangeAvatarEdit();
			if (this.isChange)
			{
				GameObject gameObject = GameObjectFactory.Create("Game/Main/Avatar/Prefab/AvatarSavePopup", SceneConstant.UIContainer.transform, true, false);
				gameObject.GetComponent<AvatarSavePopup>().ConfirmClicked = new AvatarSavePopup.BtnClicked(this.BackConfirmCallBack);
				return;
			}
			Common.GlobalData.PlayerSenceData.playerCharacter = null;
			ViewController.GetInstance().Back(null, true);
		}

		private void BackConfirmCallBack()
		{
			this.isBackConfirm = true;
			this.ConfirmAvatarEdit();
		}

		private void ConfirmAvatarEdit()
		{
			// The logic component is given the worn list and the character id, and launch is set
			// last.
			BELAvatarEditLogic bELAvatarEditLogic = base.gameObject.AddComponent<BELAvatarEditLogic>();
			bELAvatarEditLogic.avatarInUsingList = this.avatarInUsingList;
			bELAvatarEditLogic.mCharacterId = this.selectedCharacter.m_character_id;
			bELAvatarEditLogic.functionDel = new BELGeneralAPILogic.FunctionDel(this.AvatarEditSuccessCallBack);
			bELAvatarEditLogic.launch = true;
		}

		private void AvatarEditSuccessCallBack(bool succeed, object obj)
		{
			if (succeed)
			{
				// The working state becomes both the global avatar data and the new saved
				// snapshots, so IsChangeAvatarEdit then reports no change and BackConfirmSuccess
				// can leave the screen.
				Common.Data.PlayerAvatarData.avatarData = DeepCopyCSharp.DeepCopyHelper.DeepCopy<AvatarData>(this.avatarData);
				this.originAvatarData = DeepCopyCSharp.DeepCopyHelper.DeepCopy<AvatarData>(this.avatarData);
				this.avatarInUsingOriginList = ReflectUtils.DeepCopyWithReflection<List<PlayerItem>>(this.avatarInUsingList);
				this.originSelectedCharacter = DeepCopyCSharp.DeepCopyHelper.DeepCopy<PlayerCharacter>(this.selectedCharacter);
				this.GetCurrentPageScript();
				this.isChange = this.IsChangeAvatarEdit();
				string msg = LanguageJP.CHARACTER_SAVE_TITLE;
				string title = LanguageJP.SAVE_COMPLETE;
				List<ConfirmButton> list = new List<ConfirmButton>();
				list.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, new Game.Common.Delegate.DelegateConstant.VoidDelegate(this.BackConfirmSuccess), true, true));
				PopupDlgController.Popup(msg, title, list, false);
			}
			else
			{
				string msg = LanguageJP.CHARACTER_SAVE_TITLE;
				string title = LanguageJP.SAVE_FAILURE;
				List<ConfirmButton> list = new List<ConfirmButton>();
				// On failure only a close button is shown, and the working state and isBackConfirm
				// stay as they were.
				list.Add(new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.CLOSE_BTN, null, true, true));
				PopupDlgController.Popup(msg, title, list, false);
			}
		}

		private void YellDescriptionBtnOnClickHandler()
		{
			this.OpenWebview("about_yell.html", "エールについて");
		}

		private void OpenWebview(string url, string title = "")
		{
			GameObject gameObject = GameObjectFactory.Create("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform, true, false);
			WebViewDlg component = gameObject.GetComponent<WebViewDlg>();
			component.OpenUrl(url, title);
		}

		private void BackConfirmSuccess()
		{
			// During the Battle tutorial step, OK also advances the tutorial's avatar page.
			if (TutorialController.getInstance().IsTutorialCurrentStep(TutorialStep.Battle.ToString()))
			{
				TutorialController.getInstance().ShowTutorialMain().AvatarPageNext();
			}
			// Leaves only when this save came from the back prompt and nothing has changed since;
			// isBackConfirm is reset after navigating.
			if (this.isBackConfirm && !this.isChange)
			{
				Common.GlobalData.PlayerSenceData.playerCharacter = null;
				ViewController.GetInstance().Back(null, true);
				this.isBackConfirm = false;
			}
		}

		private bool IsChangeAvatarEdit()
		{
			// Compares the saved and working avatar data and characters; the save and reset
			// buttons are also passed in.
			return AvatarCharacterData.IsChange(this.originAvatarData, this.avatarData, this.selectedCharacter, this.originSelectedCharacter, this.saveBtn, this.resetBtn);
		}
	}
}
