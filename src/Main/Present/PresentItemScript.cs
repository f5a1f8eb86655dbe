/*
 * Fills and runs one row of the present box grid. A SetData overload picks an avatar or item
 * sprite from the reward's master data, then fills the title, body, count and dates. The receive
 * button checks avatar material capacity locally, then sends a single-id BELPresentBoxReceiveLogic
 * request. Its handler shows a success or package-full dialog and makes the owning PresentBoxTemp
 * rebuild its list. The delete button opens a confirm dialog whose callback sends
 * BELPresentDelLogic, and the row destroys itself once that request returns. While either request
 * is out, the row's buttons are disabled and the shared getBtnCanClick flag on PresentBoxTemp is
 * false.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game.Common.Assetbundle;
using Game.Common.Scene;
using Game.Common.MasterEntities;
using Game.Common.Data;
using Game.Common.View;
using Game.Common.GlobalData;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Api.BusinessEntities;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Util;

namespace Game.Main.Present {
	public class PresentItemScript : UIBehaviour {
		public delegate void ButtonClickdl(int presentID, PresentBox presentBoxItem);//ボタンクリック（領取旧）
		public ButtonClickdl getPresentClick;
		public ButtonClickdl delPresentClick;
		public delegate void VoidHandlerDelegate();
		/// <summary>
		/// 領取失敗（バック申請容量未滿）后的处理
		/// </summary>
		public VoidHandlerDelegate refreshGridHandler;

		/// <summary>
		/// 領取失敗（バック申請容量溢出）后的处理
		/// </summary>
		public VoidHandlerDelegate showPackageFull;

		public Image itemImage;   //ItemImage
		public Image avatarImage;  //アバターImage
		public Text title;        //タイトル
		public Text body;         //本文
		public Text num;          //数量
		public Text createTime;   //受取日時
		public Text timeLimit;    //期限
		public Text createTimeText;
		public Text timeLimitText;
		public Button getPresentBtn;    // Get奖品Button
		public Button deletePresentBtn; // 削除Button
		[HideInInspector]
		public int presentID;     //Present ID

		/// <summary>
		/// Owning screen; only the PresentBoxTemp overload of SetData assigns it, and the click
		/// handlers need it set.
		/// </summary>
		private PresentBoxTemp present;
		/// <summary>
		/// The present shown by this row, read again by the click and request handlers.
		/// </summary>
		private PresentBox presentBoxItem;
		
		/// <summary>
		/// Labels and listeners are set once here, while SetData can run many times on the same
		/// row.
		/// </summary>
		private void Start () {
			SetStaticText();
			getPresentBtn.onClick.AddListener(GetPresentBtnClicked);
			deletePresentBtn.onClick.AddListener(DeletePresentBtnClicked);
		}

		private void SetStaticText(){
			this.createTimeText.text = LanguageJP.PRESENT_ITEM_GETPRESENTTIMETEXT;
			this.timeLimitText.text = LanguageJP.PRESENT_ITEM_PRESENTLIMITTIMETEXT;
			this.getPresentBtn.GetComponentInChildren<Text>().text = LanguageJP.PRESENT_ITEM_GETONEPRESENTBTNTEXT;
		}

		/// <summary>
		/// 設定資料（使用Avatarのときはこれを呼び出す）
		/// </summary>
		/// <param name="present">Present.</param>
		/// <param name="presentBox">Present box.</param>
		public void SetData(Present present, PresentBox presentBox){
			// Unlike the other overload, this one does not assign present.
			presentBoxItem = presentBox;
			MRewardDetail mRewardDetail = MasterData.GetRewardDetai(presentBox.m_reward_id);
			// Avatar-material-only rewards get a sprite from the bundle that matches the
			// material's item_type; a type not in the switch leaves both images as they were.
			if(0 == mRewardDetail.m_item_id && 0 != mRewardDetail.m_avatar_material_id){
				MAvatarMaterial mAvatarMaterial = MasterData.GetMAvatarMaterial(mRewardDetail.m_avatar_material_id);
				switch (mAvatarMaterial.item_type) {
				case 112:
					this.SetItemImage(AssetBundleName.Make, mAvatarMaterial.image_resource_name);
					break;
				case 11:
					this.SetItemImage(AssetBundleName.Face, mAvatarMaterial.image_resource_name);
					break;
				case 111:
					this.SetItemImage(AssetBundleName.Body, mAvatarMaterial.image_resource_name);
					break;
				case 110:
					this.SetItemImage(AssetBundleName.Logo, mAvatarMaterial.image_resource_name);
					break;
				case 109:
					this.SetItemImage(AssetBundleName.Effect, mAvatarMaterial.image_resource_name);
					break;
				case 16:
					this.SetItemImage(AssetBundleName.Background, mAvatarMaterial.image_resource_name);
					break;
				}
			}
			else if(0 != mRewardDetail.m_item_id && 0 == mRewardDetail.m_avatar_material_id){
				// Item-only rewards hide the avatar image and load the item sprite at its native
				// size. When both ids are zero or both nonzero, neither image is touched.
				this.avatarImage.gameObject.SetActive(false);
				this.itemImage.gameObject.SetActive(true);
				MItem mItem = MasterData.GetMItem(mRewardDetail.m_item_id);
				this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), mItem.image_resource_name, itemImage);
				itemImage.SetNativeSize();
			}
			title.text = presentBoxItem.title;
			body.text = presentBoxItem.body;
			MReward mReward = MasterData.GetReward(presentBoxItem.m_reward_id);
			// A nonzero num_for_show replaces the present's own count; for example, num_for_show 3
			// shows 3 whatever presentBoxItem.num is.
			if(0 != mReward.num_for_show){
				//クーポン
				this.num.text = mReward.num_for_show.ToString();
			}
			else{
				this.num.text = presentBoxItem.num.ToString();
			}
			// Timestamps are converted and shown in yy/MM/dd HH:mm format.
			DateTime dateTime = DateTimeUtil.TimestampToDateTime (presentBoxItem.created_at);
			this.createTime.text = dateTime.ToString("yy/MM/dd HH:mm");
			// An end_at of 0 means no deadline, so the no-end-time text is shown instead of a
			// date.
			if (0 != presentBox.end_at) {
				DateTime endDateTime = DateTimeUtil.TimestampToDateTime (presentBoxItem.end_at);
				this.timeLimit.text = endDateTime.ToString("yy/MM/dd HH:mm");
			} else {
				this.timeLimit.text = LanguageJP.PRESENT_ITEM_NOTENDTIME;
			}
		}

		/// <summary>
		/// 設定資料（注意：motherFrameの下にgrid作りをある場合のみ利用可）
		/// </summary>
		/// <param name="present">Present.</param>
		/// <param name="presentBox">Present box.</param>
		public void SetData(PresentBoxTemp present, PresentBox presentBox){
			// Stored for the click and request handlers, which use it for the busy flag,
			// refreshing and dialogs.
			this.present = present;
			presentBoxItem = presentBox;
			MRewardDetail mRewardDetail = MasterData.GetRewardDetai(presentBox.m_reward_id);
			// In this overload every avatar material uses the Avatar bundle, whatever its
			// item_type.
			if(0 == mRewardDetail.m_item_id && 0 != mRewardDetail.m_avatar_material_id){
				MAvatarMaterial mAvatarMaterial =  MasterData.GetMAvatarMaterial(mRewardDetail.m_avatar_material_id);
				this.SetItemImage(AssetBundleName.Avatar, mAvatarMaterial.image_resource_name);
			}
			else if(0 != mRewardDetail.m_item_id && 0 == mRewardDetail.m_avatar_material_id){
				this.avatarImage.gameObject.SetActive(false);
				this.itemImage.gameObject.SetActive(true);
				MItem mItem = MasterData.GetMItem(mRewardDetail.m_item_id);
				this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), mItem.image_resource_name, itemImage);
				itemImage.SetNativeSize();
			}
			title.text = presentBoxItem.title;
			body.text = presentBoxItem.body;
			MReward mReward = MasterData.GetReward(presentBoxItem.m_reward_id);
			if(0 != mReward.num_for_show){
				//クーポン
				this.num.text = mReward.num_for_show.ToString();
			}
			else{
				this.num.text = presentBoxItem.num.ToString();
			}
			DateTime dateTime = DateTimeUtil.TimestampToDateTime (presentBoxItem.created_at);
			this.createTime.text = dateTime.ToString("yy/MM/dd HH:mm");
			if (0 != presentBox.end_at) {
				DateTime endDateTime = DateTimeUtil.TimestampToDateTime (presentBoxItem.end_at);
				this.timeLimit.text = endDateTime.ToString("yy/MM/dd HH:mm");
			} else {
				this.timeLimit.text = LanguageJP.PRESENT_ITEM_NOTENDTIME;
			}
		}

		/// <summary>
		/// Shows avatarImage, hides itemImage, and adds a new AssetBundleSpriteSetter component to
		/// load the sprite into avatarImage.
		/// </summary>
		private void SetItemImage(AssetBundleName type, string sourcName){
			this.avatarImage.gameObject.SetActive(true);
			this.itemImage.gameObject.SetActive(false);
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(type.ToString(), sourcName, avatarImage);
		}

		/// <summary>
		/// Switches the enabled flag of both Button components.
		/// </summary>
		public void SetButtonEnable(bool enable){
			this.getPresentBtn.GetComponent<Button>().enabled = enable;
			this.deletePresentBtn.GetComponent<Button>().enabled = enable;
		}

		/// <summary>
		/// ボタンクリック（領取旧）　
		/// </summary>
		public void GetPresentBtnClicked(){
			// Ignores the tap while any receive or delete request from this screen is in flight.
			if(!present.getBtnCanClick){
				return;
			}
			//バックパック申請条件-有效数量、曲面
			int avatarPossessionNum = BELLocalPlayerData.GetPlayerAvatarPossessionNum();
			int avatarMaterialLimitNum = PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num;
			
			MRewardDetail mRewardDetail = MasterData.GetRewardDetai(presentBoxItem.m_reward_id);

			// Capacity is checked only when the reward has no item id. For example, 48 owned with
			// limit 50 and num 3 gives 51 > 50, so the full dialog opens and no request is sent;
			// 50 owned at limit 50 is refused even for num 0.
			if(0 == mRewardDetail.m_item_id){
				MAvatarMaterial mAvatarMaterial = MasterData.GetMAvatarMaterial(mRewardDetail.m_avatar_material_id);
				int num = presentBoxItem.num;
				if(avatarPossessionNum == avatarMaterialLimitNum || (avatarPossessionNum + num) > avatarMaterialLimitNum){
					present.ShowFullPackage();
					return;
				}
			}

			// Only this present's id is sent; the row's buttons and the shared flag stay off until
			// ReceiveSuccessHandler runs.
			BELPresentBoxReceiveLogic belPresentBoxReceiveLogic = this.gameObject.AddComponent<BELPresentBoxReceiveLogic>();
			belPresentBoxReceiveLogic.sendIDs.Add(presentBoxItem.id);
			
			belPresentBoxReceiveLogic.functionDel = new BELGeneralAPILogic.FunctionDel(ReceiveSuccessHandler);
			belPresentBoxReceiveLogic.launch = true;

			SetButtonEnable(false);
			present.getBtnCanClick = false;
		}
		
		private void ReceiveSuccessHandler(bool succeed, object obj){
			//同じAvatarの受領に失敗し場合、有効数量、曲面をチェック（バックパック申請条件）
			BELResponse belResponse = obj as BELResponse;
			// A failed call, or a result that is not a BELResponse, re-enables the row and the
			// flag without refreshing.
			if(!succeed || null == belResponse){
				SetButtonEnable(true);
				present.getBtnCanClick = true;
				return;
			}

			// Full success opens the success dialog, marked as avatar when the reward detail has a
			// nonzero avatar material id.
			if(0 != belResponse.API_INFO.ok_count && 0 == belResponse.API_INFO.ng_count){
				GameObject getPresentSuccessDlg = GameObjectFactory.Create("Game/Main/Present/Prefab/GetPresentSuccessDlg", SceneConstant.UIContainer.transform);
				GetPresentSuccessDlg putOnDlgScript = getPresentSuccessDlg.GetComponent<GetPresentSuccessDlg>();
				bool isAvatar = false;
				MRewardDetail mRewardDetail = MasterData.GetRewardDetai(presentBoxItem.m_reward_id);
				if(null != mRewardDetail && 0 != mRewardDetail.m_avatar_material_id){
					isAvatar = true;
				}
				putOnDlgScript.GetAvatar(isAvatar, belResponse.API_INFO.have_bonus_scenario);
			}
			else{
				// Any other count mix, including both counts zero, opens the package-full dialog.
				present.ShowFullPackage();
			}
			
			// Rebuilds the screen's list from player data before the header totals are updated.
			present.RefreshPresent();

			Player player = PlayerDataGetter.GetPlayer();
			PlayerLoginInfo playerLoginInfo = player.player_login_info;
			SceneConstant.sceneContainer.header.SetMoneyNum(player.money);
			SceneConstant.sceneContainer.header.SetCoinNum(player.free_coin + player.coin);
			SceneConstant.sceneContainer.header.SetTicketNum(playerLoginInfo.free_ticket_num, 
			                                                    PlayerDataGetter.GetSystemInfo().m_parameter.DEFAULT_TICKET_NUM,
			                                                    playerLoginInfo.ticket_num);
			// Clears the shared busy flag so other rows and receive-all accept taps again.
			present.getBtnCanClick = true;
		}

		/// <summary>
		/// 削除Buttonクリック
		/// </summary>
		public void DeletePresentBtnClicked()
		{	
			// The confirm dialog only opens when no request is in flight.
			if(!present.getBtnCanClick){
				return;
			}
			GameObject delPresentConfirm = GameObjectFactory.Create("Game/Main/Present/Prefab/DelPresentConfirm", SceneConstant.UIContainer.transform);
			DelPresentConfirm delPresentConfirmScript = delPresentConfirm.GetComponent<DelPresentConfirm>();
			delPresentConfirmScript.SetData(presentBoxItem.id, presentBoxItem);
			// Confirming calls DelPresent with the id and present passed to the dialog here.
			delPresentConfirmScript.delPresentClick = new DelPresentConfirm.ButtonClick(DelPresent);
		}

		/// <summary>
		/// Sends the id as a string and marks the row and screen busy until DeleteSuccessHandler
		/// runs.
		/// </summary>
		public void DelPresent(int presentID, PresentBox presentBoxItem){
			BELPresentDelLogic belPresentDelLogic = this.gameObject.AddComponent<BELPresentDelLogic>();
			belPresentDelLogic.delID = presentID.ToString();
			belPresentDelLogic.functionDel = new BELGeneralAPILogic.FunctionDel(DeleteSuccessHandler);
			belPresentDelLogic.launch = true;
			SetButtonEnable(false);
			present.getBtnCanClick = false;
		}
		
		/// <summary>
		/// The screen refreshes only on success, but the flag is cleared and this row's GameObject
		/// is destroyed in either case.
		/// </summary>
		public void DeleteSuccessHandler(bool success, object obj){
			if (success) {
				present.RefreshPresent ();
			}

			present.getBtnCanClick = true;
			Destroy(this.gameObject);
		}

		/// <summary>
		/// Refills a reused row through the PresentBoxTemp overload, so present is set as well.
		/// </summary>
		public void UpdateItem(PresentBoxTemp present, PresentBox presentBox){
			SetData(present, presentBox);
		}
	}
}
