/*
 * Lets the player edit a first and last name, checks the input, and submits only a real change.
 * SetData stores the original names and fills the fields. The confirm handler checks length and
 * blocked words, hiding the dialog behind an error popup until it is dismissed. If nothing changed
 * it closes; otherwise it attaches a BELStatusChangeNameLogic component whose callback,
 * ChangeNameFinished, refreshes the header and the optional refreshData delegate.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Language;
using Game.Common.Popup;
using System.Collections.Generic;
using Game.Common.Sound;
using Game.Common.Scene;
using Game.Common.Api.BusinessEntities;
using Game.Common.Delegate;
using Game.Common.GlobalData;
using Game.Util;

namespace Game.Main.Status
{
	public class ChangeNameDlg : MonoBehaviour
	{
		public InputField firstNameInp;
		public InputField lastNameInp;
		public Button changeConfirmBtn;
		public Button closeBtn;
		/// <summary>
		/// Originals set by SetData, later compared untrimmed against the fields to detect a
		/// change.
		/// </summary>
		string firstName = string.Empty;
		string lastName = string.Empty;

		public delegate void RefreshDataDelegate();
		/// <summary>
		/// Optional callback run only after a successful change; it may be null.
		/// </summary>
		public ChangeNameDlg.RefreshDataDelegate refreshData;

		// Use this for initialization
		void Start ()
		{
			changeConfirmBtn.onClick.AddListener (ChangeConfirmBtnClickHandler);
			closeBtn.onClick.AddListener (CloseBtnClickHandler);
		}

		public void SetData(string first, string last)
		{
			firstName = first;
			lastName = last;
			firstNameInp.text = firstName;
			lastNameInp.text = lastName;
		}

		private void ChangeConfirmBtnClickHandler()
		{
			SoundControll.getInstance().CreateSound("tap", null, null);

			// The trimmed parts are joined with no separator for the blocked-word check, e.g.
			// "Taro " and " Ito" become "TaroIto".
			string newName = firstNameInp.text.Trim() + lastNameInp.text.Trim();
			// Each trimmed part may have at most 5 characters; a 6-character first name fails even
			// when the last name is empty.
			if(firstNameInp.text.Trim().Length > 5 || lastNameInp.text.Trim().Length > 5)
			{
				ShowErrorPopup(LanguageJP.NAMEENTRY_NAME_OVERLENGTH_TITLE, LanguageJP.NAMEENTRY_NAME_OVERLENGTH_CONTENT);
				return;
			}

			if(NgWordUtil.IsTextNg(newName, MasterData.ngWordClientHb))
			{
				ShowErrorPopup(LanguageJP.NG_WORD_ERROR_TITLE, LanguageJP.NG_WORD_ERROR_CONTENT);
				return;
			}

			// This compares untrimmed text, so adding only a trailing space counts as a change and
			// the untrimmed values are sent.
			if(firstName == firstNameInp.text && lastName == lastNameInp.text)
			{
				Destroy(this.gameObject);
			}
			else
			{
				BELStatusChangeNameLogic changeNameInfo = this.gameObject.AddComponent<BELStatusChangeNameLogic>();
				changeNameInfo.firstName = firstNameInp.text;
				changeNameInfo.lastName = lastNameInp.text;
				// The logic component calls this back; ChangeNameFinished destroys the dialog on
				// both success and failure.
				changeNameInfo.functionDel = ChangeNameFinished;
				changeNameInfo.launch = true;
			}
		}

		public void ChangeNameFinished(bool succeed, object obj)
		{
			if(succeed)
			{
				SceneConstant.sceneContainer.header.SetAndRefreshPlayerName();
				if(refreshData != null)
				{
					refreshData();
				}
				string title = "ユーザー名変更完了";
				string content = "ユーザー名を変更しました";
				List<ConfirmButton> buttonList = new List<ConfirmButton>();
				buttonList.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null, true, true));
				PopupDlgController.Popup (title, content, buttonList, false); 
			}
			Destroy(this.gameObject);
		}

		private void CloseBtnClickHandler()
		{
			SoundControll.getInstance().CreateSound("cancel", null, null);
			Destroy(this.gameObject);
		}

		private void ShowErrorPopup(string title, string errorContent)
		{
			// The dialog is hidden rather than destroyed, so ErrorPopupConfirm can show it again
			// with the typed text kept.
			this.gameObject.SetActive(false);
			string errorTitle = title;
			string errorMessage = errorContent;
			List<ConfirmButton> buttonList = new List<ConfirmButton>();
			buttonList.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, ErrorPopupConfirm, true, true));
			GameObject errorPopupDlg;
			ConfirmDlg confirmDlg;
			errorPopupDlg = PopupDlgController.Popup(errorTitle, errorMessage, buttonList, false);
			confirmDlg = errorPopupDlg.GetComponent<ConfirmDlg>();
			confirmDlg.CloseBtn.gameObject.SetActive(true);
		}

		private void ErrorPopupConfirm()
		{
			this.gameObject.SetActive(true);
		}

		private void OnDestroy()
		{
			changeConfirmBtn.onClick.RemoveListener (ChangeConfirmBtnClickHandler);
			closeBtn.onClick.RemoveListener (CloseBtnClickHandler);
		}
	}
}
