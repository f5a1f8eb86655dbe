/*
 * A popup that offers more avatar save slots by purchase. Cancel closes it. OK opens a
 * confirmation whose yes button, labelled as shop, calls PurchaseCompleteHandler; that handler
 * closes the popup and reports back through CompleteHandler only when isClose is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Api.Model.PlayerSignIn;
using Game.Api;
using Game.Common;
using Game.Common.Scene;
using Game.Common.Data;
using Game.Common.Delegate;
using Game.Common.MyAvatarImage;
using Game.Common.Factory;
using Game.Common.Api.Model;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.ConstDef;
using Game.Common.Popup;
using Utage;

namespace Game.Main.Album
{
	public class AvatarSpreadPopup : MonoBehaviour
	{
		public Button CancelBtn;
		public Button OkBtn;
		public CompleteDelegate CompleteHandler;
		public delegate void CompleteDelegate();

		/// <summary>
		/// When true, the yes button also calls CompleteHandler, so CompleteHandler has to be set
		/// in that case.
		/// </summary>
		public bool isClose;

		void Start()
		{
			CancelBtn.onClick.AddListener(CancelBtnOnClickHandler);
			OkBtn.onClick.AddListener(OkBtnOnClickHandler);
		}

		void CancelBtnOnClickHandler()
		{
			Destroy(gameObject);
		}


		void OkBtnOnClickHandler()
		{
			ConfirmButton yesBtn = new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.SHOP, PurchaseCompleteHandler);
			// The no button has no callback, so choosing it leaves this popup open.
			ConfirmButton noBtn = new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.NO_BTN);

			GameObject confirmDlgGameObject;
			List<ConfirmButton> btnList = new List<ConfirmButton>();
			btnList.Add(yesBtn);
			btnList.Add(noBtn);
			confirmDlgGameObject = PopupDlgController.Popup(LanguageJP.PURCHASE_CONFIRM_DLG_TITLE, LanguageJP.PURCHASE_CONFIRM_DLG, btnList);
			// Turns off the confirmation dialog's background image.
			confirmDlgGameObject.GetComponent<ConfirmDlg>().bg.enabled = false;
		}

		void PurchaseCompleteHandler()
		{
			// Destroy is deferred to the end of the frame, so the callback below still runs.
			Destroy(gameObject);
			if (isClose)
			{
				CompleteHandler();
			}
		}
		void OnDestory()
		{
			CancelBtn.onClick.RemoveListener(CancelBtnOnClickHandler);
		}
	}
}
