/*
 * Popup for spending recovery items to restore scenario tickets. The player picks a count with the
 * arrow buttons, from 1 up to the lower of ticket_num and 5. The use button then launches a
 * BELRecoverLogic request with that count. On success it calls checkAndShow, moves the tutorial on
 * from S002, updates the header ticket counts, and destroys both the TicketItemUse that opened it
 * and itself. The opener supplies SetData and checkAndShow before the use button is pressed.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Scene;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;
using Game.Tutorial;
using Game.Common.View;
using Game.Common.Sound;

namespace Game.Main.StoryPage{
	public class TicketRecoverPopup : MonoBehaviour {

		public Button ticketUseBtn;

		public Button CancelBtn;

		public GameObject notActive;

		public Button LeftArrow;

		public Button RightArrow;

		public Text NowNumber;

		public Text hasTicketNumber;

		public Text OwnerLabel;

		public Text SaveLabel;

		public Text SpreadLabel;

		public Image TicketImage;

		private GameObject ticketItemUse;

		/// <summary>
		/// Chosen count, kept between 1 and the lower of ownNum and 5.
		/// </summary>
		private int ChoiceNum = 1;

		private int ownNum = 0;

		private int ItemValue = 1;

		/// <summary>
		/// Starts at free_ticket_num + 1 and moves by ItemValue with each arrow step; example: 0
		/// free tickets and a choice of 3 gives 3.
		/// </summary>
		private int limitNum = 0;

		public delegate void CheckAndShowTicketDelegate();

		public CheckAndShowTicketDelegate checkAndShow;

		void Start () {
			ticketUseBtn.onClick.AddListener (TicketUseBtnClickHandler);
			CancelBtn.onClick.AddListener (CancelBtnOnClickHandler);
			LeftArrow.onClick.AddListener (LeftArrowOnClick);
			RightArrow.onClick.AddListener (RightArrowOnClick);
			this.gameObject.AddComponent<AssetBundleSpriteSetter> ().CreateSprite (AssetBundleName.Item.ToString (), "icon_ticket", TicketImage);
			Init ();

			// On tutorial page S002, the notActive overlay is shown and cancel is disabled, so the
			// player must use an item.
			if (TutorialController.getInstance ().IsTutorialPageNum ("S002")) {
				notActive.SetActive (true);
				CancelBtn.enabled = false;
			}
		}

		public void SetData(GameObject go){
			this.ticketItemUse = go;
		}

		//回復アイテムのリスト数
		private void Init () {

			this.ownNum = PlayerDataGetter.GetPlayer ().player_login_info.ticket_num;

			this.hasTicketNumber.text = NumberFormat.NumberThreeSprite(PlayerDataGetter.GetPlayer().player_login_info.free_ticket_num);
			this.OwnerLabel.text = NumberFormat.NumberThreeSprite(this.ChoiceNum);
			this.NowNumber.text = this.ChoiceNum.ToString ();
			// ChoiceNum starts at 1, so the left arrow starts hidden. The right arrow stays
			// visible; when ownNum is 1 or less its handler changes nothing.
			if (this.ChoiceNum <= 1) {
				this.LeftArrow.gameObject.SetActive (false);
			}
			this.limitNum = PlayerDataGetter.GetPlayer ().player_login_info.free_ticket_num + 1;

				this.SaveLabel.text = PlayerDataGetter.GetPlayer ().player_login_info.ticket_num.ToString ();
		}

		//回復アイテムをつける
		private void TicketUseBtnClickHandler () {
			
			SoundControll.getInstance ().CreateSound ("tap");
			BELRecoverLogic recover = base.gameObject.AddComponent<BELRecoverLogic> ();
			// The same type code is used to look up the item id from master data.
			recover.itemType = 100;
			recover.itemId = MasterData.GetMItemByType(100).id;
			recover.num = this.ChoiceNum;
			recover.functionDel = this.SuccessHandler;
			recover.launch = true;
			// This blocks a second request while one is pending; SuccessHandler re-enables the
			// button only when succeed is true.
			this.ticketUseBtn.enabled = false;
		}

		//回復アイテムの処理が成功した時の処理
		private void SuccessHandler (bool succeed, object obj) {

			// When succeed is false nothing happens here, and the popup stays open.
			if (succeed) {
				this.ticketUseBtn.enabled = true;
				if (this.checkAndShow != null) {
					this.checkAndShow ();
				}
				if (TutorialController.getInstance ().IsTutorialPageNum ("S002")) {
					// The page string is set before ScenarioPageNext is called.
					TutorialController.currentPageStr = "S011"; 
					TutorialController.getInstance ().ShowTutorialMain ().ScenarioPageNext ();
				}
				// The header is refreshed from the player data after recovery, with free, default
				// and item ticket counts.
				SceneConstant.sceneContainer.header.SetTicketNum (PlayerDataGetter.GetPlayer ().player_login_info.free_ticket_num, PlayerDataGetter.GetSystemInfo ().m_parameter.DEFAULT_TICKET_NUM, PlayerDataGetter.GetPlayer ().player_login_info.ticket_num);
				Destroy (ticketItemUse);
				Destroy (this.gameObject);
			}
		}

		private void CancelBtnOnClickHandler () {
			SoundControll.getInstance ().CreateSound ("cancel");
			Destroy (this.gameObject);
		}

		/// <summary>
		/// Example: ChoiceNum 2 drops to 1 and limitNum falls by 1; the left arrow hides and the
		/// right arrow shows.
		/// </summary>
		private void LeftArrowOnClick () {
			if (this.ChoiceNum > 1) {
				this.ChoiceNum--;
				this.NowNumber.text = this.ChoiceNum.ToString ();
				this.limitNum = this.limitNum - this.ItemValue;
				if (this.ChoiceNum == 1) {
					this.LeftArrow.gameObject.SetActive(false);
				}
				this.RightArrow.gameObject.SetActive (true);
			}
			// The label is rewritten even when the lower bound blocked the step.
			this.OwnerLabel.text = NumberFormat.NumberThreeSprite(this.ChoiceNum);
		}

		private void RightArrowOnClick () {
			// Example: with ownNum 3, ChoiceNum goes 1 to 2 to 3, and the right arrow hides at 3;
			// with ownNum 8 it hides at 5.
			if (this.ChoiceNum < this.ownNum && this.ChoiceNum < 5) {
				this.ChoiceNum++;
				this.NowNumber.text = this.ChoiceNum.ToString ();
				this.limitNum = this.limitNum + this.ItemValue;
				if (this.ChoiceNum == this.ownNum || this.ChoiceNum == 5) {
					this.RightArrow.gameObject.SetActive (false);
				}
				this.LeftArrow.gameObject.SetActive(true);
			}
			this.OwnerLabel.text = NumberFormat.NumberThreeSprite(this.ChoiceNum);
		}

		void OnDestroy () {
			ticketUseBtn.onClick.RemoveListener (TicketUseBtnClickHandler);
			CancelBtn.onClick.RemoveListener (CancelBtnOnClickHandler);
			LeftArrow.onClick.RemoveListener (LeftArrowOnClick);
			RightArrow.onClick.RemoveListener (RightArrowOnClick);
		}

	}
}
