/*
 * Buy prompt that TicketCheck places when there are no free tickets and ticket_num is zero. It
 * sets the recovery tip text, and its button opens the shop's TicketBuy popup under the UI
 * container.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Factory;
using Game.Common.View;
using Game.Common.Scene;
using Game.Common.GlobalData;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Language;

namespace Game.Main.StoryPage{
	/// <summary>
	/// チケットない時のチケットの（購入を促すボタン）ビュースクリプト
	/// </summary>
	public class TicketItemBuy : MonoBehaviour
	{

		/// <summary>
		/// Text set at Start to the same recovery tip TicketCheck shows.
		/// </summary>
		public Text desp;

		/// <summary>
		/// 購入ボタン
		/// </summary>
		public Button buyBtn;

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start () {
			buyBtn.onClick.AddListener (BuyBtnClickHandler);
			SetStaticText ();
		}

		private void SetStaticText(){
			desp.text = LanguageJP.STORY_TICKET_RECOVER_TIP;
		}

		//チケット回復ポップアップへの遷移
		private void BuyBtnClickHandler () {

			// Nothing is kept from the popup, so each click creates a new one.
			GameObject ticketBuy = GameObjectFactory.Create ("Game/Main/Shop/Prefab/TicketBuy", SceneConstant.UIContainer.transform);
		}

		void Update () {
		}

	}
}
