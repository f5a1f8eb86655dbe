/*
 * Drives the present box screen. Init copies the player's present dictionary into a list, hands it
 * to the grid's ItemControllerPresent and InfiniteScroll, and switches the empty-state visuals.
 * Receiving everything sends every dictionary key through one BELPresentBoxReceiveLogic component.
 * ReceiveAllSuccessHandler then picks a partial, full-success or package-full dialog from the
 * response counts, re-runs Init and refreshes the header. The public getBtnCanClick flag is shared
 * with each PresentItemScript, so new receive and delete taps are ignored while a request is out.
 * ExpandPackage, BuyPackage and SetPackage are handed to the partial dialog as callbacks and open
 * the item-use, shop or avatar screens.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Game.Common.Scene;
using Game.Common.MasterEntities;
using System.Collections.Generic;
using Game.Common.Factory;
using Game.Common.Scroll;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Api.BusinessEntities;
using Game.Common.Language;
using Game.Common.View;
using Game.Common.ConstDef;

namespace Game.Main.Present {
	public class PresentBoxTemp : GridDisplay {

		private List<GameObject> itemList = new List<GameObject>();//一页显示封装体集合

		public Button BackBtn;
		public Button GetAllPresentBtn;
		public Button LoginBonusBtn;
		public Image notActive;
		public Text notReceiveText;

		/// <summary>
		/// Per-item width, passed with the item count to SetArrowBtn in Init.
		/// </summary>
		float width = 300f;//每一个item的宽度
		float height = 415f;//每一个item的高度

		/// <summary>
		/// Reassigned from PlayerDataGetter on every Init, and keyed by the ids that
		/// GetAllPresentClick sends.
		/// </summary>
		private Dictionary<int,PresentBox> presentBoxDic;//存储礼物的数据集合
		private GameObject getPartPresentDlg;//领取部分成功时升级電池片容量对话框
		private GameObject getPresentSuccessDlg;//领取成功动画对话框

		//隐藏属性-用来判断是否处于领取奖品过程中（此时不可再重复点击奖品）
		[HideInInspector]
		public bool getBtnCanClick = true;

		//隐藏属性-当前被选中奖品
		private int selectID = 0;
		
		/// <summary>
		/// Must carry ItemControllerPresent and InfiniteScroll for Init to fill it; a missing
		/// component is skipped rather than failing.
		/// </summary>
		public GameObject grid; 

		/// <summary>
		/// StartCoroutine runs Init synchronously up to its single yield, so the list is built
		/// before the listeners are added.
		/// </summary>
		private void Start() {
			StartCoroutine(Init());
			this.BackBtn.onClick.AddListener(this.BackBtnOnClickHandler);
			this.GetAllPresentBtn.onClick.AddListener(this.GetAllPresentClick);
			this.LoginBonusBtn.onClick.AddListener(this.LoginBonusClick);
		}

		private IEnumerator Init(){
			selectID = 0;
			// Values are copied out because the controller takes a list, while the dictionary
			// stays for GetAllPresentClick and the avatar check in ReceiveAllSuccessHandler.
			List<PresentBox> presentBoxList = new List<PresentBox>();
			presentBoxDic = PlayerDataGetter.GetPresentBoxDictionary();
			foreach(KeyValuePair<int,PresentBox> presentBox in presentBoxDic){
				presentBoxList.Add(presentBox.Value);
			}
			SetArrowBtn(grid, presentBoxList.Count, width, 3);

			ItemControllerPresent presentController = grid.GetComponent<ItemControllerPresent>();
			if(null != presentController){
				presentController.SetData(this, presentBoxList);
			}

			InfiniteScroll itemScroll = grid.GetComponent<InfiniteScroll>();
			if(null != itemScroll){
				// Creates at most CREATE_DETAULT_ITEM_COUNT items up front; for example, 3
				// presents and a larger constant create 3 items.
				itemScroll.defaultItemCount = presentBoxList.Count > Constants.CREATE_DETAULT_ITEM_COUNT? Constants.CREATE_DETAULT_ITEM_COUNT : presentBoxList.Count;
				itemScroll.CreatDefaultItem();
			}

			// With no presents the receive-all button is disabled and the empty-state image and
			// text are shown.
			if(0 >= presentBoxList.Count){
				this.GetAllPresentBtn.GetComponent<Button>().enabled = false;
				this.notActive.gameObject.SetActive(true);
				this.notReceiveText.gameObject.SetActive(true);
			}
			else{
				this.GetAllPresentBtn.GetComponent<Button>().enabled = true;
				this.notActive.gameObject.SetActive(false);
				this.notReceiveText.gameObject.SetActive(false);
			}
			// Must run after the toggles above, because SetStaticText only fills notReceiveText
			// while it is active.
			SetStaticText ();
			// All of Init's work is done before this first yield, so RefreshPresent sees the
			// rebuilt list at once.
			yield return 1;
		}

		/// <summary>
		/// Shows the shared header each time this screen is enabled, including when returning to
		/// it.
		/// </summary>
		private void OnEnable(){
			SceneConstant.sceneContainer.header.Show ();
		}

		private void SetStaticText(){
			this.GetAllPresentBtn.GetComponentInChildren<Text>().text = LanguageJP.PRESENT_MAIN_GETALLPRESENTBTNTEXT;
			if (this.notReceiveText.IsActive()) {
				this.notReceiveText.text = LanguageJP.PRESENT_MAIN_NOTRECEIVETEXT;
			}
		}
		
		private void BackBtnOnClickHandler() {
			ViewController.GetInstance().Back(null, true);
		}

		/// <summary>
		/// 全部受け取るボタンを押す
		/// </summary>
		public void GetAllPresentClick(){
			// Ignores the tap while another receive or delete request is in flight.
			if(!getBtnCanClick){
				return;
			}

			// A new request component is added on each tap, and every key in presentBoxDic is
			// queued as an id.
			BELPresentBoxReceiveLogic belPresentBoxReceiveLogic = this.gameObject.AddComponent<BELPresentBoxReceiveLogic>();
			foreach(KeyValuePair<int, PresentBox> item in presentBoxDic){
				PresentBox presentBox = item.Value;
				MRewardDetail mRewardDetail = MasterData.GetRewardDetai(presentBox.m_reward_id);

				belPresentBoxReceiveLogic.sendIDs.Add(item.Key);
			}
			// Ids and callback are set before launch is set to true; getBtnCanClick then stays
			// false until ReceiveAllSuccessHandler runs.
			belPresentBoxReceiveLogic.functionDel = new BELGeneralAPILogic.FunctionDel(ReceiveAllSuccessHandler);
			belPresentBoxReceiveLogic.launch = true;
			getBtnCanClick = false;
		}

		/// <summary>
		/// 全部受け取ると成功す時
		/// </summary>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="obj">Object.</param>
		public void ReceiveAllSuccessHandler(bool success,object obj){
			// On failure only the flag at the end is reset; the list and header are left as they
			// were.
			if(success){
				BELResponse belResponse = obj as BELResponse;
				// Both counts nonzero means some presents were received and some were not; the
				// partial dialog gets the avatar material limit as both of its first two
				// arguments.
				if(0 != belResponse.API_INFO.ok_count && 0 != belResponse.API_INFO.ng_count){
					getPartPresentDlg = GameObjectFactory.Create ("Game/Main/Present/Prefab/GetPartPresentDlg", SceneConstant.UIContainer.transform);
					GetPartPresentDlg getPartPresentDlgScript = getPartPresentDlg.GetComponent<GetPartPresentDlg>();
					string avatarMaterialLimitNum = PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num.ToString();

					getPartPresentDlgScript.SetData(avatarMaterialLimitNum, avatarMaterialLimitNum, belResponse.API_INFO.have_bonus_scenario);
					getPartPresentDlgScript.expandClick = new GetPartPresentDlg.ButtonClickdl(ExpandPackage);
					getPartPresentDlgScript.buyClick = new GetPartPresentDlg.ButtonClickdl(BuyPackage);
					getPartPresentDlgScript.setClick = new GetPartPresentDlg.ButtonClickdl(SetPackage);
					// The expand button is shown when CanExpandBackage finds a usable item,
					// otherwise the buy button.
					if(CanExpandBackage()){
						getPartPresentDlgScript.expandBtn.gameObject.SetActive(true);
						getPartPresentDlgScript.buyBtn.gameObject.SetActive(false);
					}
					else{
						getPartPresentDlgScript.expandBtn.gameObject.SetActive(false);
						getPartPresentDlgScript.buyBtn.gameObject.SetActive(true);
					}
				}

				// Everything received: the success dialog is told whether any present in
				// presentBoxDic rewards an avatar material.
				if(0 != belResponse.API_INFO.ok_count && 0 == belResponse.API_INFO.ng_count){
					getPresentSuccessDlg = GameObjectFactory.Create("Game/Main/Present/Prefab/GetPresentSuccessDlg", SceneConstant.UIContainer.transform);
					GetPresentSuccessDlg getPresentSuccessDlgScript = getPresentSuccessDlg.GetComponent<GetPresentSuccessDlg>();
					bool isHasAvatar = false;
					// presentBoxDic still holds the list from before the request here, because
					// RefreshPresent has not yet run.
					foreach(KeyValuePair<int,PresentBox> presentBox in presentBoxDic){
						PresentBox presentBoxItem = presentBox.Value;
						MRewardDetail mRewardDetail = MasterData.GetRewardDetai(presentBoxItem.m_reward_id);
						if(0 != mRewardDetail.m_avatar_material_id){
							isHasAvatar = true;
							break;
						}
					}
					getPresentSuccessDlgScript.GetAvatar(isHasAvatar, belResponse.API_INFO.have_bonus_scenario);
				}

				// Nothing received and some failed opens the package-full dialog. When both counts
				// are zero no dialog opens, but the list and header still refresh.
				if(0 == belResponse.API_INFO.ok_count && 0 != belResponse.API_INFO.ng_count){
					ShowFullPackage();
				}

				// Re-runs Init, which re-reads the present dictionary and rebuilds the grid.
				RefreshPresent();

				Player player = PlayerDataGetter.GetPlayer();
				PlayerLoginInfo playerLoginInfo = player.player_login_info;
				SceneConstant.sceneContainer.header.SetMoneyNum(player.money);
				// Coins are shown as free plus paid; for example, free_coin 10 and coin 5 show 15.
				SceneConstant.sceneContainer.header.SetCoinNum(player.free_coin + player.coin);
				SceneConstant.sceneContainer.header.SetTicketNum(playerLoginInfo.free_ticket_num, 
				                                                    PlayerDataGetter.GetSystemInfo().m_parameter.DEFAULT_TICKET_NUM,
				                                                    playerLoginInfo.ticket_num);
			}

			// Reset on both success and failure so the buttons accept taps again.
			getBtnCanClick = true;
		}

		/// <summary>
		/// 使用背包扩张道具对背包进行扩张（使用背包扩张道具）
		/// </summary>
		public void ExpandPackage(){
			// Opens the item-use dialog for the first owned item with item_type 103 and a positive
			// count; if none matches, nothing opens.
			List<BELPlayerItem> belPlayerItemList = BELLocalPlayerData.GetBELPlayerItemFromMItem();
			
			foreach(BELPlayerItem belPlayerItem in belPlayerItemList){
				if(103 == belPlayerItem.item_type){
					if(0 < belPlayerItem.num){
						GameObject itemUseCommonDlg = GameObjectFactory.Create ("Game/Main/Item/Prefab/ItemUseCommonDlg", SceneConstant.UIContainer.transform);
						Game.Main.Item.ItemUseCommonDlg itemUseCommonDlgScript = itemUseCommonDlg.GetComponentInChildren<Game.Main.Item.ItemUseCommonDlg>();
						itemUseCommonDlgScript.SetData(belPlayerItem);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Only logs whether the call succeeded.
		/// </summary>
		private void AddMaterialSpaceSuccessHandler(bool succeed, object obj){
			if(succeed){
				Debuger.Log("expand succeed...");
			}
			else{
				Debuger.Log("expand fail...");
			}
		}

		/// <summary>
		/// 购买背包扩张道具（ 跳转到道具购买页面）
		/// </summary>
		public void BuyPackage(){
			// Opens the shop dialog and switches it to the tab named Others_Btn.
			GameObject shopItemDlg = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopItemDlg", SceneConstant.UIContainer.transform);
			Game.Main.Shop.ShopItemDlg shopItemDlgScript = shopItemDlg.GetComponent<Game.Main.Shop.ShopItemDlg>();
			shopItemDlgScript.SwitchTabHandler("Others_Btn");
		}

		/// <summary>
		/// 调转到设置物品页面
		/// </summary>
		public void SetPackage(){
			// Pushes the avatar page onto the page container.
			StackViewFactory.Create("Game/Main/Avatar/Prefab/Avatar", SceneConstant.sceneContainer.pageContainer, true);
		}

		/// <summary>
		/// 领取完物品刷新页面
		/// </summary>
		public void RefreshPresent(){
			// Called here and by PresentItemScript after a receive or delete completes.
			StartCoroutine(Init());
		}

		public void LoginBonusClick(){
			// Opens the login bonus dialog on the UI container.
			GameObject loginBonusDlg = GameObjectFactory.Create("Game/Main/Present/Prefab/LoginBonusDlg", SceneConstant.UIContainer.transform);
		}

		/// <summary>
		/// Uses the same item_type 103 and positive-count test as ExpandPackage, so true means
		/// ExpandPackage will find an item.
		/// </summary>
		public bool CanExpandBackage(){
			List<BELPlayerItem> belPlayerItemList = BELLocalPlayerData.GetBELPlayerItemFromMItem();
			foreach(BELPlayerItem belPlayerItem in belPlayerItemList){
				if(103 == belPlayerItem.item_type){
					if(0 < belPlayerItem.num){
						return true;
					}
				}
			}
			return false;
		}

		public void ShowFullPackage(){
			// The dialog gets the current possession count and the avatar material limit, with
			// false as its third argument.
			GameObject packageFullObject = GameObjectFactory.Create ("Game/Main/Present/Prefab/PackageFull", SceneConstant.UIContainer.transform);
			PackageFull packageFull = packageFullObject.GetComponent<PackageFull>();
			packageFull.ShowButton();
			packageFull.SetData(
				BELLocalPlayerData.GetPlayerAvatarPossessionNum(),
				PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num,
				false
				);
		}

		/// <summary>
		/// Removes the back and receive-all listeners added in Start.
		/// </summary>
		private void OnDestroy(){
			this.BackBtn.onClick.RemoveListener(this.BackBtnOnClickHandler);
			this.GetAllPresentBtn.onClick.RemoveListener(this.GetAllPresentClick);
		}
	}
}
