/*
 * Runs the prologue's name entry: the player types or randomly generates a first and last name,
 * and confirming validates them and moves on to the avatar tutorial. The value-change listeners
 * only record the text and raise a flag. Update then shows unavailableBtn while either trimmed
 * name is blank. On confirm, a name longer than five characters or a match in the client NG word
 * list gets an error popup. Otherwise the trimmed names go to PrologueController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Common;
using Game.Common.GlobalData;
using Game.Common.Sound;
using Game.Common.MasterEntities;
using Game.Common.Assetbundle;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

using Game.Common.Language;
using Game.Common.Factory;
using Game.Common.Popup;
using Game.Common.Scene;

namespace Game.Main.Prologue
{
    public class NameEntry : MonoBehaviour
    {

        public InputField firstName;
		public InputField lastName;
		public Button SetNameBtn;
		public GameObject unavailableBtn;
		public Button EnterBtn;
        /// <summary>
        /// Set once the random-name lists have been filled from master data, so they are built only
        /// on the first tap.
        /// </summary>
        bool firstClick = false;
        GameObject targetGame;

        List<string> firstNameList = new List<string>();
        List<string> LastNameList = new List<string>();
		private string firstNameTemp = string.Empty;
		private string lastNameTemp = string.Empty;

		/// <summary>
		/// Raised by either value-change listener and cleared by Update after the button state is
		/// refreshed, so many edits in one frame cost one check.
		/// </summary>
		private bool isValueChange = false;

		void Start()
		{
			SoundControll.getInstance().CreateSound("album", AssetBundleName.Bgm.ToString());

			firstName.onValueChange.AddListener(FirstValueChangeCheck);
			lastName.onValueChange.AddListener(LastValueChangeCheck);
            SetNameBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(SetNameBtnOnClickHandler));
			EnterBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(EnterBtnOnClickHandler));
            // Runs after the listeners are added, so names prefilled from PlayerSenceData raise
            // value-change and Update sets the button state for them.
            NameInit();
        }
        void OnDestroy()
		{
			firstName.onValueChange.RemoveListener(FirstValueChangeCheck);
			lastName.onValueChange.RemoveListener(LastValueChangeCheck);
			SetNameBtn.onClick.RemoveListener(new UnityEngine.Events.UnityAction(SetNameBtnOnClickHandler));
            EnterBtn.onClick.RemoveListener(new UnityEngine.Events.UnityAction(EnterBtnOnClickHandler));
        }

		public void FirstValueChangeCheck(string value)
		{
            firstNameTemp = value;
            isValueChange = true;
		}

        public void LastValueChangeCheck(string value)
		{
            lastNameTemp = value;
            isValueChange = true;
		}

		void Update()
		{
			if (isValueChange)
			{
				// Whitespace-only text counts as empty, so "  " in either field keeps
				// unavailableBtn shown.
				if (firstNameTemp.Trim().Length > 0 && lastNameTemp.Trim().Length > 0)
				{
					unavailableBtn.SetActive(false);
				}
				else
				{
					unavailableBtn.SetActive(true);
				}
				isValueChange = false;
			}
		}

        void NameInit()
        {
            if (!string.IsNullOrEmpty(PlayerSenceData.playerFirstName))
            {
                firstName.text = PlayerSenceData.playerFirstName;
            }
            if (!string.IsNullOrEmpty(PlayerSenceData.playerLastName))
            {
                lastName.text = PlayerSenceData.playerLastName;
            }
        }

        private void SetNameBtnOnClickHandler()
        {
            //まだプレイヤーネームをロードしていない場合は
            if (!firstClick)
            {
				foreach (DictionaryEntry item in MasterData.playerNameHb)
                {
                    var pName = item.Value as MPlayerName;
                    // name_type 1 entries are first-name candidates and 2 are last-name
                    // candidates; any other type is ignored.
                    if (pName.name_type == 1)
                    {
                        firstNameList.Add(pName.name);
                    }
                    else if (pName.name_type == 2)
                    {
                        LastNameList.Add(pName.name);
                    }
                }
                firstClick = true;
            }
            // The int overload of Random.Range excludes its upper bound, so the index stays within
            // 0..Count-1. Both lists must be non-empty for this to index.
            firstName.text = firstNameList[UnityEngine.Random.Range(0, firstNameList.Count)];
            lastName.text = LastNameList[UnityEngine.Random.Range(0, LastNameList.Count)];
        }

        private void EnterBtnOnClickHandler()
        {
            // Each field is limited to five characters after trimming. For example, a
            // six-character first name is rejected even if the last name is short.
            if (firstName.text.Trim().Length > 5 || lastName.text.Trim().Length > 5)
            {
				ShowErrorPopup(LanguageJP.NAMEENTRY_NAME_OVERLENGTH_TITLE, LanguageJP.NAMEENTRY_NAME_OVERLENGTH_CONTENT);
            }
			else if(CheckTextNg())
			{
				ShowErrorPopup(LanguageJP.NG_WORD_ERROR_TITLE, LanguageJP.NG_WORD_ERROR_CONTENT);
			}
			else
			{
				// Stores the trimmed names, the same values that passed both checks.
				PrologueController.getInstance().prologueFirstName = firstName.text.Trim();
                PrologueController.getInstance().prologueLastName = lastName.text.Trim();
                StackViewFactory.Create("Game/Prologue/Prefab/TutorialAvatar", SceneConstant.sceneContainer.pageContainer, true);
            }
        }

        private bool CheckTextNg()
		{
			// The two names are joined before the NG check, so a word split across both fields is
			// caught too.
			var inputText = firstName.text.Trim() + lastName.text.Trim();
			return NgWordUtil.IsTextNg(inputText, MasterData.ngWordClientHb);
		}

        private void ShowErrorPopup(string title, string errorContent)
		{
			string strTitle = title;
			string strBody = errorContent;
			var buttonList = new List<ConfirmButton>();
			// The dialog gets a single OK button with no callback, and its close button is made
			// visible as well.
			buttonList.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null, true, true));
			GameObject dlg = PopupDlgController.Popup(strTitle, strBody, buttonList, false);
			var confirm = dlg.GetComponent<ConfirmDlg>();
			confirm.CloseBtn.gameObject.SetActive(true);
        }
    }
}
