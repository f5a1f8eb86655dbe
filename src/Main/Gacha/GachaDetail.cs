/*
 * Shows one gacha's detail screen and runs a draw from it. Start picks the gacha: the static one
 * set by SetData, or else the entry matching PlayerSenceData.gachaId. It then checks whether the
 * player already has a record for this gacha, wires one draw button and fills the labels. Draw
 * buttons open a confirm dialog whose callback either starts a BELGachaPayLogic payment or opens
 * the shop. GachaPayFinished turns the response into the static getGachaCollectionMeterial and,
 * when a scenario file is returned, plays it before the continue or end page. PageCallBack then
 * stacks the result page and its animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Game.Common.Data;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Assetbundle;
using Game.Util;
using Game.Main.Shop;
using Game.Main.StoryPage;
using Game.Common.GlobalData;
using Game.Common.Scene;
using Game.Common.View;
using Game.Common.Factory;
using Game.Common.Api.BusinessEntities;
using Game.Scenario;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Api.Model;
using Game.Common.Delegate;
using Game.Common.Language;
using Game.Common.Sound;

namespace Game.Main.Gacha
{
	public class GachaDetail : MonoBehaviour {
		
		public Button backBtn;
		public Button detailBtn;
		public Button gachaHelpBtn;
		public Button gachaBtn;
		public Button gachaFreeBtn;
		public Button moneyGachaBtn;
		public Button buyGachaCoinBtn;				//ガチャコインの購入ボタン
		public Button collectionBtn;

		public Text name;
		public Text timeText;
		public Image itemImage;
		public Text description;
		public Text gachaMoney;
		public Text gachaBtnTips;
		public Text gachaTextTips;
		public Text moneyGachaBtnTips;               

		public Image useCoinTypeImage;
		
		private Player player;
		/// <summary>
		/// Static, so it outlives this component and is shared by every instance; Start only looks
		/// it up when it is still null, so a value from an earlier screen is kept unless SetData
		/// replaces it.
		/// </summary>
		private static GachaInfo gachaInfo;
		/// <summary>
		/// Last count read for item type 102; the coin handler compares it with the price.
		/// </summary>
		private int gachaItemNum;
		/// <summary>
		/// Cleared when a payment is launched and set back to true only when the payment fails, so
		/// back, draw, shop and collection clicks are ignored while a draw is in progress.
		/// </summary>
		private bool btnCanClick = true;
		/// <summary>
		/// Stays true only if Start finds no PlayerGachaInfo record for this gacha.
		/// </summary>
		private bool isforfreeplayGacha = true;
		/// <summary>
		/// Result of the latest successful draw; OpenContinuePage and OpenEndPage read it after the
		/// scenario finishes.
		/// </summary>
		public static BELGachaCollectionMeterial getGachaCollectionMeterial;

		void Start () {
			backBtn.onClick.AddListener (BackBtnClickHandler);
			detailBtn.onClick.AddListener (DetailBtnClickHandler);
			gachaHelpBtn.onClick.AddListener (GachaHelpBtnClickHandler);
			buyGachaCoinBtn.onClick.AddListener (BuyGachaCoinBtnClickHandler);
			collectionBtn.onClick.AddListener (CollectionBtnClickHandler);
			// The lines after this read gachaInfo without a check, so it must be set here or
			// earlier by SetData.
			if (gachaInfo == null){
				Dictionary<int,GachaInfo> gachaInfoDictionary = PlayerDataGetter.GetPlayerGachaInfoDictionary ();
				foreach(KeyValuePair<int, GachaInfo> kvp in gachaInfoDictionary){
					if(kvp.Value.id == PlayerSenceData.gachaId){
						gachaInfo = kvp.Value;
						break;
					}
				}
			}
			List<PlayerGachaInfo> playerGachaList=PlayerDataGetter.GetPlayerGachaInfoList();
			foreach(PlayerGachaInfo obj in playerGachaList)
			{
				// Any matching record clears the flag; the loop has no break, but extra matches
				// give the same result.
				if(obj.m_gacha_id==gachaInfo.id)
				{
					isforfreeplayGacha = false;
				}
			}
			// A money gacha is paid from player.money, so the coin icon is swapped and the coin
			// purchase button is hidden.
			if(gachaInfo.is_money_gacha){
				useCoinTypeImage.sprite = PrefabImage.Get("Game/Main/Gacha/Prefab/Image/money");
				buyGachaCoinBtn.gameObject.SetActive (false);
			}else{
				useCoinTypeImage.sprite = PrefabImage.Get("Game/Main/Gacha/Prefab/Image/gacha_coin");
			}
			collectionBtn.gameObject.SetActive (gachaInfo.is_show_collection_sheet);

			// Shows and wires one of the three draw buttons. The free button wins only when the
			// gacha is first-free and the player has no record, then money, then coin. Example:
			// is_first_free true with a record and is_money_gacha false gives gachaBtn.
			SetButtonClickHandlter(isforfreeplayGacha);

			// true shows the item 102 count, false shows the player's money.
			RefreshGachaItemNum(!gachaInfo.is_money_gacha);
            Init ();
		}

		/// <summary>
		/// Sets the button click handlter.
		/// </summary>
		/// <param name="freeGacha">If set to <c>true</c> free gacha.</param>
		private void SetButtonClickHandlter (bool freeGacha){
			if (gachaInfo.is_first_free && freeGacha) {
				gachaFreeBtn.gameObject.SetActive (true);
				gachaFreeBtn.onClick.AddListener (GachaFreeBtnClickHandler);
			} else if(gachaInfo.is_money_gacha){
				moneyGachaBtn.gameObject.SetActive (true);
				moneyGachaBtn.onClick.AddListener (MoneyGachaBtnClickHandler);
			}else{
				gachaBtn.gameObject.SetActive (true);
				gachaBtn.onClick.AddListener (GachaBtnClickHandler);
			}
		}
		
		/// <summary>
		/// Only writes the static field, so it must run before Start to affect this screen.
		/// </summary>
		public void SetData(GachaInfo gachaInfo){
			GachaDetail.gachaInfo = gachaInfo;
		}
		
		private void Init(){
			SetItemImage(AssetBundleName.Gacha, gachaInfo.image_resource_name);
			name.text = gachaInfo.name;
			// With both times set the text is "start~end", with only a start it is "start~", with
			// only an end it is "end", and with neither it is empty.
			string time = gachaInfo.start_time == 0 ? string.Empty : DateTimeUtil.TimestampToDateTime (gachaInfo.start_time).ToString ("MM/dd") + "~";
			time += gachaInfo.end_time == 0 ? string.Empty : DateTimeUtil.TimestampToDateTime (gachaInfo.end_time).ToString ("MM/dd");
			timeText.text = time;
			description.text = gachaInfo.description;
			gachaBtnTips.text = string.Format (LanguageJP.GACHA_GACHABUTTON_TIPS, gachaInfo.price.ToString());
			moneyGachaBtnTips.text = string.Format (LanguageJP.GACHA_GACHABUTTON_TIPS, NumberFormat.NumberThreeSprite(gachaInfo.price));
			// For a positive price this is its digit count. 99999 gives about 5.99997, below 6, so
			// size 27. 100000 gives exactly 6, so the smaller font and a shift left apply. A price
			// of 0 gives negative infinity, which also takes size 27.
			if (Mathf.Log10 (gachaInfo.price) + 1 < 6) 
			{
				moneyGachaBtnTips.fontSize = 27;
				moneyGachaBtnTips.transform.localPosition = new Vector3 (-11, -13, 0);
			} else {
				moneyGachaBtnTips.fontSize = 25; 
				moneyGachaBtnTips.transform.localPosition = new Vector3 (-16, -13, 0);
			}
			gachaTextTips.text = string.Format (LanguageJP.GACHA_GACHATEXT_TIPS, gachaInfo.gacha_scenario_count.ToString ());
		}
		
		
		private void SetItemImage(AssetBundleName type,string resourceName){
			// Adds a new AssetBundleSpriteSetter on each call and loads resourceName plus "_bg"
			// from the bundle named by the enum value.
			gameObject.AddComponent<AssetBundleSpriteSetter> ().CreateSprite (type.ToString (), resourceName+"_bg", itemImage);
		}
		
		public void RefreshGachaItemNum(bool isCoinGacha = true){
			if (isCoinGacha) {
				// A player with no item of type 102 counts as holding 0.
				PlayerItem playerItem = BELLocalPlayerData.GetPlayerItemByType (102);
				gachaItemNum = playerItem == null ? 0 : playerItem.num;
				gachaMoney.text = NumberFormat.NumberThreeSprite (gachaItemNum);
			} else {
				player = PlayerDataGetter.GetPlayer();
				gachaMoney.text = NumberFormat.NumberThreeSprite (player.money);
			}
		}
		
		private void BackBtnClickHandler(){
			if (!btnCanClick)
			{
				return;
			}
			
			ViewController.GetInstance().Back(null, true);
		}
		
		private void DetailBtnClickHandler(){
			GameObject obj = GameObjectFactory.Create ("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);
			WebViewDlg webViewDlg = obj.GetComponent<WebViewDlg> ();
			webViewDlg.OpenUrl (gachaInfo.url, LanguageJP.WEBVIEW_TITLE_GACHA);
		}
		
		private void GachaHelpBtnClickHandler(){
			GameObject obj = GameObjectFactory.Create ("Game/Common/Prefab/WebViewDlg", SceneConstant.UIContainer.transform);
			WebViewDlg webViewDlg = obj.GetComponent<WebViewDlg> ();
			webViewDlg.OpenUrl ("gacha_story.html", LanguageJP.WEBVIEW_TITLE_GACHA_STORY);
		}
		
		private void GachaBtnClickHandler(){
			if (!btnCanClick)
			{
				return;
			}
			GameObject obj = GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaConfirmDlg", SceneConstant.UIContainer.transform);
			GachaConfirmDlg gachaConfirmDlg = obj.GetComponent<GachaConfirmDlg>();
			// The count is read again at click time, so the check uses the current balance rather
			// than the one shown at Start.
			PlayerItem playerItem = BELLocalPlayerData.GetPlayerItemByType (102);
			gachaItemNum = playerItem == null ? 0 : playerItem.num;
			// Example: price 10 with 7 items shows the shortage dialog, whose confirm opens the
			// shop; with 10 or more, confirm starts the payment.
			if(gachaItemNum >= gachaInfo.price){
				gachaConfirmDlg.SetData(true,gachaInfo.price);
				gachaConfirmDlg.confirmBtnClick= GachaConfirmGachaBtnClick;
			}else{
				gachaConfirmDlg.SetData(false, 0);
				gachaConfirmDlg.confirmBtnClick= GachaConfirmGotoShopBtnClick;
			}
			
		}

		private void GachaFreeBtnClickHandler(){
			if (!btnCanClick)
			{
				return;
			}
			GameObject obj = GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaConfirmDlg", SceneConstant.UIContainer.transform);
			GachaConfirmDlg gachaConfirmDlg = obj.GetComponent<GachaConfirmDlg>();
			// The free draw has no balance check; confirm goes straight to payment.
			gachaConfirmDlg.SetFreeGachaData();
			gachaConfirmDlg.confirmBtnClick= GachaConfirmGachaBtnClick;
		}

		private void MoneyGachaBtnClickHandler(){
			if (!btnCanClick)
			{
				return;
			}
			player = PlayerDataGetter.GetPlayer ();
			GameObject obj = GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaConfirmDlg", SceneConstant.UIContainer.transform);
			GachaConfirmDlg gachaConfirmDlg = obj.GetComponent<GachaConfirmDlg>();
			PlayerItem playerItem = BELLocalPlayerData.GetPlayerItemByType (102);
			gachaItemNum = playerItem == null ? 0 : playerItem.num;
			// When money is short, the dialog gets the price but no confirm callback is assigned
			// here.
			if(player.money >= gachaInfo.price){
				gachaConfirmDlg.SetMoneyCoinGachaData(true,gachaInfo.price);
				gachaConfirmDlg.confirmBtnClick = GachaConfirmGachaBtnClick;
			}else{
				gachaConfirmDlg.SetMoneyCoinGachaData(false, gachaInfo.price);
			}			
		}
		
		/// <summary>
		/// Stops all sounds, then attaches a payment component. gachaId and functionDel are set
		/// before launch so both are in place when it is set. Buttons stay blocked until
		/// GachaPayFinished reports a failure.
		/// </summary>
		public void GachaConfirmGachaBtnClick(){
			SoundControll.getInstance ().DeleteAllSounds ();
			BELGachaPayLogic gachaPayDlg = gameObject.AddComponent<BELGachaPayLogic> ();
			gachaPayDlg.gachaId = gachaInfo.id;
			gachaPayDlg.functionDel = GachaPayFinished;
			gachaPayDlg.launch = true;
			btnCanClick = false;
		}
		
		/// <summary>
		/// A result counts as success only when succeed is true and the response's API_INFO is not
		/// marked as an error. Otherwise buttons are re-enabled and the shortage dialog is shown,
		/// whose confirm opens the shop.
		/// </summary>
		private void GachaPayFinished(bool succeed, object obj){
			BELResponse res = obj as BELResponse;
			if (succeed && !res.API_INFO.is_error) {
				MAvatarMaterial gachaAvatarMaterial = MasterData.GetMAvatarMaterial(res.API_INFO.m_avatar_material_id);
				getGachaCollectionMeterial = new BELGachaCollectionMeterial ();
				getGachaCollectionMeterial.avatarMaterial = gachaAvatarMaterial;
				getGachaCollectionMeterial.avatarMaterialImage = MasterData.GetMAvatarMaterialImage (gachaAvatarMaterial.id);
				getGachaCollectionMeterial.id = gachaAvatarMaterial.id;
				getGachaCollectionMeterial.isOwn = res.API_INFO.is_new;
				// Null or empty file names and paths are stored as string.Empty, so later readers
				// never see null here.
				getGachaCollectionMeterial.gacha_utage_file_name = string.IsNullOrEmpty(res.API_INFO.gacha_utage_file_name) ? string.Empty : res.API_INFO.gacha_utage_file_name;
				getGachaCollectionMeterial.gacha_utage_file_path = string.IsNullOrEmpty(res.API_INFO.gacha_utage_file_path) ? string.Empty : res.API_INFO.gacha_utage_file_path;
				getGachaCollectionMeterial.gacha_scenario_type = res.API_INFO.gacha_scenario_type;
				getGachaCollectionMeterial.bonus_utage_file_name = string.IsNullOrEmpty(res.API_INFO.bonus_utage_file_name) ? string.Empty : res.API_INFO.bonus_utage_file_name;
				getGachaCollectionMeterial.bonus_utage_file_path = string.IsNullOrEmpty(res.API_INFO.bonus_utage_file_path) ? string.Empty : res.API_INFO.bonus_utage_file_path;
				getGachaCollectionMeterial.bonus_scenario_type = res.API_INFO.bonus_scenario_type;
				
				// Marks a bonus whenever the response names a bonus scenario file.
				if(!string.IsNullOrEmpty(res.API_INFO.bonus_utage_file_name)){
					getGachaCollectionMeterial.isBonus = true;
				}else{
					getGachaCollectionMeterial.isBonus = false;
				}
				
				// With a scenario file, the GachaAnima effect plays with the scenario, which ends
				// on the continue page if is_scenario_end is false or on the end page if it is
				// true. Without a file, the result page opens at once.
				if (!string.IsNullOrEmpty (res.API_INFO.gacha_utage_file_name) && !res.API_INFO.is_scenario_end) {
					GameObjectFactory.Create ("Game/Main/Gacha/Prefab/GachaAnima", SceneConstant.animeEffectContainer.transform);
					ScenarioController.GetInstance ().PlaySingle (res.API_INFO.gacha_scenario_type, res.API_INFO.gacha_utage_file_path, res.API_INFO.gacha_utage_file_name, ScenarioEntrance.None, OpenContinuePage, true);
				} else if (!string.IsNullOrEmpty (res.API_INFO.gacha_utage_file_name) && res.API_INFO.is_scenario_end) {
					GameObjectFactory.Create ("Game/Main/Gacha/Prefab/GachaAnima", SceneConstant.animeEffectContainer.transform);
					ScenarioController.GetInstance ().PlaySingle (res.API_INFO.gacha_scenario_type, res.API_INFO.gacha_utage_file_path, res.API_INFO.gacha_utage_file_name, ScenarioEntrance.None, OpenEndPage, true);
				} else {
					PageCallBack (getGachaCollectionMeterial);
				}
			} else {
				btnCanClick = true;
				GameObject confirmObj = GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaConfirmDlg", SceneConstant.UIContainer.transform);
				GachaConfirmDlg gachaConfirmDlg = confirmObj.GetComponent<GachaConfirmDlg>();
				gachaConfirmDlg.SetData(false, 0);
				gachaConfirmDlg.confirmBtnClick= GachaConfirmGotoShopBtnClick;
			}
		}
		
		/// <summary>
		/// Callback given to GachaAnim in PageCallBack. It finds the page child named "GachaGet"
		/// and passes it the result, and does nothing if no such child exists.
		/// </summary>
		private void OpenGachaGetPage(BELGachaCollectionMeterial gachaCollectionMeterial){
			Transform obj = SceneConstant.sceneContainer.pageContainer.FindChild ("GachaGet");
			if (obj != null) {
				GachaGet gachaGet = obj.GetComponent<GachaGet>(); 
				gachaGet.GachaSuccee (gachaCollectionMeterial);
			}
		}
		
		/// <summary>
		/// The continue page gets the stored result and calls PageCallBack when clicked.
		/// </summary>
		private void OpenContinuePage(){
			GameObject obj = GameObjectFactory.Create ("Game/Main/StoryPage/Prefab/ContinuePage", SceneConstant.UIContainer.transform);
			obj.GetComponent<ContinuePage>().SetData(getGachaCollectionMeterial);
			obj.GetComponent<ContinuePage> ().clickCallBack = PageCallBack;
		}
		
		private void OpenEndPage(){
			GameObject obj = GameObjectFactory.Create ("Game/Main/StoryPage/Prefab/EndPage", SceneConstant.UIContainer.transform);
			obj.GetComponent<EndPage>().SetData(getGachaCollectionMeterial);
			obj.GetComponent<EndPage> ().clickCallBack = PageCallBack;
		}
		
		/// <summary>
		/// Stacks the GachaGet page with the draw result and this gacha, adds a temporary
		/// background, then starts GachaAnim. GachaAnim later reaches GachaGet through
		/// OpenGachaGetPage, which finds it by name. btnCanClick is not reset on this path.
		/// </summary>
		private void PageCallBack(BELGachaCollectionMeterial gachaCollectionMeterial){
			GameObject gachaGetObj = StackViewFactory.Create ("Game/Main/Gacha/Prefab/GachaGet", SceneConstant.sceneContainer.pageContainer,true).gameObject;
			GachaGet gachaGet = gachaGetObj.GetComponent <GachaGet>();
			gachaGet.SetData (gachaCollectionMeterial, gachaInfo);
			GameObjectFactory.Create ("Game/Main/Gacha/Prefab/GachaTempBg", SceneConstant.sceneContainer.pageContainer);			
			GameObject gachaAnimObj = GameObjectFactory.Create ("Game/Main/Gacha/Prefab/GachaAnim", SceneConstant.animeEffectContainer.transform);
			GachaAnim gachaAnim = gachaAnimObj.GetComponent<GachaAnim> ();
			gachaAnim.gachaCollectionMeterial = gachaCollectionMeterial;
			gachaAnim.OpenGachaGet = OpenGachaGetPage;
		}

		/// <summary>
		/// Confirm callback for shortage dialogs; opens the shop on its "GachaMedal_Btn" tab and is
		/// not gated by btnCanClick.
		/// </summary>
		public void GachaConfirmGotoShopBtnClick(){
			GameObject shopObj = GameObjectFactory.Create ("Game/Main/Shop/Prefab/ShopItemDlg", SceneConstant.UIContainer.transform);
			ShopItemDlg shopItemDlg = shopObj.GetComponent<ShopItemDlg>();
			shopItemDlg.SwitchTabHandler("GachaMedal_Btn");
		}
		
		/// <summary>
		/// Same shop tab as the shortage path, but ignored while a payment is running.
		/// </summary>
		private void BuyGachaCoinBtnClickHandler(){
			if (!btnCanClick)
			{
				return;
			}
			GameObject shopObj = GameObjectFactory.Create ("Game/Main/Shop/Prefab/ShopItemDlg", SceneConstant.UIContainer.transform);
			ShopItemDlg shopItemDlg = shopObj.GetComponent<ShopItemDlg>();
			shopItemDlg.SwitchTabHandler("GachaMedal_Btn");
		}
		
		private void CollectionBtnClickHandler(){
			if (!btnCanClick)
			{
				return;
			}
			// Pushed onto the page stack with this gacha's info.
			GameObject gachaSheetObj = StackViewFactory.Create ("Game/Main/Gacha/Prefab/GachaCollectionSheet", SceneConstant.sceneContainer.pageContainer,true).gameObject;
			GachaCollectionSheet gachaSheet = gachaSheetObj.GetComponent <GachaCollectionSheet>();
			gachaSheet.SetData(gachaInfo);
		}

		/// <summary>
		/// Removes the listeners added in Start; gachaBtn and gachaFreeBtn lose all their
		/// listeners, not just this component's handler.
		/// </summary>
		private void OnDestroy(){
			backBtn.onClick.RemoveListener(BackBtnClickHandler);
			detailBtn.onClick.RemoveListener (DetailBtnClickHandler);
			gachaHelpBtn.onClick.RemoveListener (GachaHelpBtnClickHandler);
			gachaBtn.onClick.RemoveAllListeners ();
			gachaFreeBtn.onClick.RemoveAllListeners ();
			buyGachaCoinBtn.onClick.RemoveListener(BuyGachaCoinBtnClickHandler);
			collectionBtn.onClick.RemoveListener(CollectionBtnClickHandler);
		}
		
		private void OnEnable(){
			// Runs on every enable, so the shared header is shown again whenever this screen
			// returns.
			SceneConstant.sceneContainer.header.Show ();
		}
	}
}
