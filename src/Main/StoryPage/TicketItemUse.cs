/*
 * Shown by TicketCheck when free tickets are out but ticket_num is positive. Its button opens a
 * TicketRecoverPopup and passes this object, which the popup destroys after a successful recovery.
 * It also wires the popup's checkAndShow to the parent TicketCheck's CheckAndShowTicket, so the
 * panel rebuilds its controls.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Factory;
using Game.Common.View;
using Game.Common.Scene;
using Game.Api.Model.PlayerSignIn;
using Game.Common.GlobalData;
using Game.Common.Data;
using Game.Common.Api.BusinessEntities;
using Game.Common.Language;

namespace Game.Main.StoryPage{
	/// <summary>
	/// チケットがある時のチケットの（購入を促すボタン）ビュースクリプト
	/// </summary>
	public class TicketItemUse : MonoBehaviour {

		public Button UseBtn;

		public Text desp;

		void Start () {
			UseBtn.onClick.AddListener (UseBtnOnClickHandler);
			SetStaticText ();
		}

		private void SetStaticText(){
			desp.text = LanguageJP.STORY_TICKET_RECOVER_TIP;
		}
		/// <summary>
		/// オレンジのボタンを押した時の処理
		/// </summary>
		private void UseBtnOnClickHandler () {

			GameObject ticketRecover = GameObjectFactory.Create ("Game/Main/StoryPage/Prefab/TicketRecoverPopup", SceneConstant.UIContainer.transform);
			// GetComponentInParent searches this object and its ancestors; TicketCheck
			// instantiates this prefab under its own container.
			TicketCheck ticketCheck = base.gameObject.GetComponentInParent<TicketCheck> ();
			TicketRecoverPopup ticketRecoverPopup = ticketRecover.GetComponent<TicketRecoverPopup> ();
			ticketRecoverPopup.SetData (base.gameObject);

			ticketRecoverPopup.checkAndShow = ticketCheck.CheckAndShowTicket;
		}
			

		void OnDestory () {
			UseBtn.onClick.RemoveListener (UseBtnOnClickHandler);
		}


	}
}
