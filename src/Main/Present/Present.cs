/*
 * Shows the player's present box as a grid of thumbnails and lets the player claim every present
 * at once. Init runs from Start and again from RefreshPresent. It builds one PresentThumb per
 * dictionary entry and gives each thumb callbacks that refresh the grid or show the full-storage
 * dialog. GetAllPresentClick sends every present key through a receive component and blocks
 * further presses until ReceiveAllSuccessHandler runs. That handler picks a result dialog from the
 * ok and ng counts, rebuilds the grid and updates the header figures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Common;
using Game.Common.Factory;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api;
using Game.Common.Data;
using Game.Common.View;
using Game.Common.Scroll;
using Game.Common.MasterEntities;
using Game.Common.Api.Model;
using Game.Common.Scene;
using Game.Main.Item;
using Game.Main.Shop;
using UnityEngine.UI;

namespace Game.Main.Present {

	public class Present : GridDisplay {

		public Button BackBtn;
		public Button GetAllPresentBtn;
		public Button LoginBonusBtn;
		public Image notActive;
		public Text notReceiveText;

		public GameObject grid;

		/// <summary>
		/// Keyed by present ID; reloaded by each Init and read by the claim handlers.
		/// </summary>
		private Dictionary<int, Game.Api.Model.PlayerSignIn.PresentBox> presentBoxList;
		private List<GameObject> itemList=new List<GameObject>();

		private float width=280f;
		private float height=415f;

		private GameObject getPartPresentDlg;
		private GameObject getPresentSuccessDlg;
		private int selectID;

		/// <summary>
		/// Blocks repeated claim-all presses while a request is pending; ReceiveAllSuccessHandler
		/// resets it whether or not the call succeeded.
		/// </summary>
		[HideInInspector]
		public bool getBtnCanClick=true;


		void Start () {
			StartCoroutine(Init());

			BackBtn.onClick.AddListener (BackBtnOnClickHandler);
			GetAllPresentBtn.onClick.AddListener (GetAllPresentClick);

			// Without login bonus info the button is hidden rather than wired.
			if (PlayerDataGetter.GetPlayerLoginBonusInfo () != null) {
				LoginBonusBtn.onClick.AddListener (LoginBonusClick);
			} else {
				LoginBonusBtn.gameObject.SetActive (false);
			}
		}

		/// <summary>
		/// The whole body runs before the single yield, so the grid is complete within the
		/// StartCoroutine call.
		/// </summary>
		private IEnumerator Init(){
			selectID = 0;
			presentBoxList = PlayerDataGetter.GetPresentBoxDictionary();

			foreach (KeyValuePair<int, Game.Api.Model.PlayerSignIn.PresentBox> message in presentBoxList) {
				GameObject presentItemObject = GameObjectFactory.Create ("Game/Main/Present/Prefab/PresentThumb", grid.transform);
				// Appends the present key to the thumb's name, so key 7 gives a name ending in 7.
				presentItemObject.name = presentItemObject.name + message.Key;
				PresentItemScript presentItem = presentItemObject.GetComponent<PresentItemScript> ();
				presentItem.presentID=message.Key;
				presentItem.refreshGridHandler = RefreshPresent;
				presentItem.showPackageFull = ShowFullPackage;
				presentItem.SetData (this, message.Value);
				itemList.Add (presentItemObject);
			}

			// Uses cells of 280 by 415 and the current itemList count, so itemList must hold only
			// the new thumbs here.
			SetHorizontalContainerWidth(grid,width,height,itemList.Count,3);

			//if the Present count is zero
			if (presentBoxList.Count <= 0) {
				// With no presents, the Button component is disabled and the empty-state image and
				// text appear; SetStaticText checks that text's active state, so this must come
				// first.
				GetAllPresentBtn.GetComponent<Button> ().enabled = false;
				notActive.gameObject.SetActive (true);
				notReceiveText.gameObject.SetActive (true);
			} else {
				GetAllPresentBtn.GetComponent<Button> ().enabled = true;
				notActive.gameObject.SetActive (false);
				notReceiveText.gameObject.SetActive (false);
			}


			SetStaticText ();

			yield return 1;
		}
	
		void OnEnable() {
			SceneConstant.sceneContainer.header.Show ();
		}


		private void SetStaticText(){
			GetAllPresentBtn.GetComponentInChildren<Text> ().text = Game.Common.Language.LanguageJP.PRESENT_MAIN_GETALLPRESENTBTNTEXT;

			if (notReceiveText.IsActive ()) {
				notReceiveText.text = Game.Common.Language.LanguageJP.PRESENT_MAIN_NOTRECEIVETEXT;
			}
		}



		private void BackBtnOnClickHandler () {
			ViewController.GetInstance ().Back (null, true);
		}

		//全て受け取る
		public void GetAllPresentClick(){

			if (!getBtnCanClick)
				return;

			// Each accepted press adds a new receive component, fills it with every key and the
			// callback, and sets launch last.
			BELPresentBoxReceiveLogic logic = gameObject.AddComponent<BELPresentBoxReceiveLogic> ();

			foreach (KeyValuePair<int, Game.Api.Model.PlayerSignIn.PresentBox> message in presentBoxList) {
				Game.Api.Model.PlayerSignIn.PresentBox box = message.Value;
				MRewardDetail detail=GlobalData.MasterData.GetRewardDetai(box.m_reward_id);
				logic.sendIDs.Add (message.Key);
			}
			logic.functionDel=ReceiveAllSuccessHandler;
			logic.launch = true;

			getBtnCanClick = false;

		}

		public void ReceiveAllSuccessHandler(bool success,object obj){

			if (success) {
				BELResponse result = obj as BELResponse;
				// Both counts nonzero (e.g. ok 3, ng 2) opens the partial dialog; only ok nonzero
				// opens the success dialog; only ng nonzero opens the full-storage dialog; both
				// zero shows none.
				if((result.API_INFO.ok_count != 0)&&(result.API_INFO.ng_count != 0)) {

					getPartPresentDlg = GameObjectFactory.Create ("Game/Main/Present/Prefab/GetPartPresentDlg", Game.Common.Scene.SceneConstant.UIContainer.transform);
					GetPartPresentDlg PresentDlg = getPartPresentDlg.GetComponent<GetPartPresentDlg> ();

					string avatarMaterialCountString = BELLocalPlayerData.GetPlayerAvatarPossessionNum().ToString();
					PresentDlg.SetData (avatarMaterialCountString, avatarMaterialCountString, false);
				
					PresentDlg.expandClick = ExpandPackage;
					PresentDlg.buyClick = BuyPackage;
					PresentDlg.setClick = SetPackage;


					if (CanExpandBackage ()) {
						PresentDlg.expandBtn.gameObject.SetActive (true);
						PresentDlg.buyBtn.gameObject.SetActive (false);
					} else {
						PresentDlg.expandBtn.gameObject.SetActive (false);
						PresentDlg.buyBtn.gameObject.SetActive (true);
					}

				}

				if((result.API_INFO.ok_count != 0)&&(result.API_INFO.ng_count == 0)) {
					getPresentSuccessDlg = GameObjectFactory.Create ("Game/Main/Present/Prefab/GetPresentSuccessDlg", Game.Common.Scene.SceneConstant.UIContainer.transform);
					GetPresentSuccessDlg GetPresentDlg = getPresentSuccessDlg.GetComponent<GetPresentSuccessDlg> ();
					bool isShowAvatar = false;
					// presentBoxList still holds the presents just sent because RefreshPresent
					// runs later; one reward with a nonzero m_avatar_material_id is enough.
					foreach (KeyValuePair<int, Game.Api.Model.PlayerSignIn.PresentBox> message in presentBoxList) {
						Game.Api.Model.PlayerSignIn.PresentBox box = message.Value;
						MRewardDetail detail = GlobalData.MasterData.GetRewardDetai (box.m_reward_id);
						if (detail.m_avatar_material_id != 0) {
							isShowAvatar = true;
							break;
						}
					}
					GetPresentDlg.GetAvatar (isShowAvatar, false);
				}

				if((result.API_INFO.ok_count == 0)&&(result.API_INFO.ng_count != 0)) {
					ShowFullPackage ();
				}


				RefreshPresent ();

				Game.Api.Model.PlayerSignIn.Player player = PlayerDataGetter.GetPlayer ();
				Game.Api.Model.PlayerSignIn.PlayerLoginInfo playerLogInfo = player.player_login_info;
				SceneConstant.sceneContainer.header.SetMoneyNum (player.money);
				// The coin figure is free_coin plus coin.
				SceneConstant.sceneContainer.header.SetCoinNum ((player.free_coin + player.coin));
				SceneConstant.sceneContainer.header.SetTicketNum (playerLogInfo.free_ticket_num, PlayerDataGetter.GetSystemInfo ().m_parameter.DEFAULT_TICKET_NUM, playerLogInfo.ticket_num);

			}
			getBtnCanClick = true;

		}

	
		//scroll refresh
		public void RefreshPresent(){

			// Destroy takes effect at frame end, so the list is cleared now to keep Init's count
			// to the new thumbs.
			foreach (GameObject item in itemList) {
				Destroy (item);
			}
			itemList.Clear ();

			StartCoroutine(Init());
		}

		public void LoginBonusClick(){
			
			GameObject logginBonusDlg = GameObjectFactory.Create ("Game/Main/Present/Prefab/LoginBonusDlg", Game.Common.Scene.SceneConstant.UIContainer.transform);

		}



		//拡張服を使ってパッケージ追加
		public void ExpandPackage(){

			// Opens the item-use dialog for the first type 103 entry with a positive count and
			// nothing otherwise; this screen stays open.
			List<BELPlayerItem> spaces=BELLocalPlayerData.GetBELPlayerItemFromMItem();
			foreach (BELPlayerItem item in spaces) {
				if (item.item_type == 103 && item.num > 0) {
					GameObject dlg = GameObjectFactory.Create ("Game/Main/Item/Prefab/ItemUseCommonDlg", SceneConstant.UIContainer.transform);
					ItemUseCommonDlg dlgObj = dlg.GetComponentInChildren<ItemUseCommonDlg> ();
					dlgObj.SetData (item);
					break;
				}
			}


		}

		private void AddMaterialSpaceSuccessHandler(bool succeed,object obj){
			if (succeed == true) {
				Debuger.Log ("expand succeed...");
			} else {
				Debuger.Log ("expand fail...");
			}
		}

		//パッケージ購入画面へ
		public void BuyPackage(){

			GameObject sd=GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopItemDlg",Game.Common.Scene.SceneConstant.UIContainer.transform);
			ShopItemDlg dlg= sd.GetComponent<Game.Main.Shop.ShopItemDlg>();
			dlg.SwitchTabHandler("Others_Btn");


		}

		//パッケージ設定画面へ
		public void SetPackage(){
			StackViewFactory.Create ("Game/Main/Avatar/Prefab/Avatar", SceneConstant.sceneContainer.pageContainer, true);
		}


		//拡張服が使えるかをチェック
		private bool CanExpandBackage()
		{
			List<BELPlayerItem> spaces=BELLocalPlayerData.GetBELPlayerItemFromMItem();
			foreach (BELPlayerItem item in spaces) {
				if (item.item_type == 103 && item.num > 0) {
					return true;
				}
			}
			return false;
		}


		//show package full dlg
		private void ShowFullPackage(){

			// ShowButton comes before SetData because SetData labels only active buttons; the
			// counts are avatar possession and avatar_material_limit_num.
			GameObject dlg = GameObjectFactory.Create ("Game/Main/Present/Prefab/PackageFull", Game.Common.Scene.SceneConstant.UIContainer.transform);
			PackageFull packageFullDlg = dlg.GetComponent<PackageFull> ();

			packageFullDlg.ShowButton ();
			packageFullDlg.SetData (BELLocalPlayerData.GetPlayerAvatarPossessionNum(), PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num);

		}



		void OnDestroy()
		{
			// Only the back and claim-all listeners are removed here.
			BackBtn.onClick.RemoveListener(BackBtnOnClickHandler);
			GetAllPresentBtn.onClick.RemoveListener (GetAllPresentClick);
		}


	}

}
