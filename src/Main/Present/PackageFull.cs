/*
 * Runs a dialog telling the player that storage is full, in two modes. Package mode is ShowButton
 * then SetData, and album mode is ShowButtonAlbumSpace then SetAlbumSpaceData. The show step makes
 * either the expand or the buy button visible, depending on whether the player holds an item of
 * the matching type with a positive count. The data step fills the texts, wires the expand, buy
 * and set buttons, and labels them. Each button handler ends by destroying the dialog, and
 * OnDestroy removes all listeners from the four buttons.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Api;
using Game.Common.Data;
using Game.Common.Util;
using Game.Common.Factory;
using Game.Common.View;
using Game.Common.Scroll;
using Game.Common.Scene;
using System.Collections.Generic;
using Game.Main.Item;
using Game.Main.Shop;

namespace Game.Main.Present { 
	public class PackageFull : MonoBehaviour {
		public Text titleText;
		public Text mainText;
		public Text descriptionText;
		public Text desText;
		public Text spaceText;

		public Button expandBtn;
		public Button buyBtn;
		public Button setBtn;
		public Button closeBtn;

		/// <summary>
		/// Optional callback; when assigned, SetPackage invokes it instead of opening the avatar
		/// page and removing ShopAvatarDlg.
		/// </summary>
		public SetAlbumSpaceDelegate setAlbumSpace;
		public delegate void SetAlbumSpaceDelegate ();

		/// <summary>
		/// Only the title and the close handler are set here; SetData or SetAlbumSpaceData fills
		/// the rest.
		/// </summary>
		void Start ()
		{
			titleText.text = Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_TITLETEXT;
			closeBtn.onClick.AddListener (CloseDlg);

		}
			

		/// <summary>
		/// Labels reach only buttons active at call time, so ShowButton has to run before SetData,
		/// or a newly shown button keeps its prefab label and descriptionText is not activated.
		/// </summary>
		private void SetPackageStaticText(){
			desText.text = Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_DESTEXT;

			if (expandBtn.IsActive ()) {
				expandBtn.GetComponentInChildren<Text> ().text = Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_EXPANDBTNTEXT;
				descriptionText.gameObject.SetActive (true);
			}

			if (buyBtn.IsActive ()) {
				buyBtn.GetComponentInChildren<Text> ().text = Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_BUYPACKAGESPACE;
			}


			setBtn.GetComponentInChildren<Text> ().text = Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_SETBTNTEXT;
		}
			


		/// <summary>
		/// isAvatarBuy swaps only the main and description texts. Both counts go into one format
		/// string as its first and second arguments, e.g. 48 and 50. Listeners are added to any
		/// already present.
		/// </summary>
		public void SetData(int nowPackagespace, int allPackagespace, bool isAvatarBuy = false){
			
			if (isAvatarBuy) {
				mainText.text = Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_MAINTEXT_AVATARBUY;
				descriptionText.text = Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_DESCRIPTIONTEXT_AVATARBUY;
			} else {
				mainText.text = Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_MAINTEXT;
				descriptionText.text = Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_DESCRIPTIONTEXT;
			}

			spaceText.text = string.Format (Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_FULL_VALUE, nowPackagespace.ToString (), allPackagespace.ToString ());

			expandBtn.onClick.AddListener (ExpandPackage);
			buyBtn.onClick.AddListener (BuyPackage);
			setBtn.onClick.AddListener (SetPackage);

			SetPackageStaticText ();
		}
		/// <summary>
		/// Exactly one of expand and buy ends up visible: expand when CanExpandPackage finds a
		/// usable item, buy otherwise.
		/// </summary>
		public void ShowButton(){
		
			if (CanExpandPackage ()) {
				expandBtn.gameObject.SetActive (true);
				buyBtn.gameObject.SetActive (false);
			} else {
				expandBtn.gameObject.SetActive (false);
				buyBtn.gameObject.SetActive (true);
			}


		}

		/// <summary>
		/// Opens the item-use dialog for the first entry of type 103 with a positive count; if none
		/// matches, no dialog opens but this one is still destroyed.
		/// </summary>
		public void ExpandPackage(){
			Game.Common.Sound.SoundControll.getInstance ().CreateSound("tap", null, null);
			List<BELPlayerItem> spaces=BELLocalPlayerData.GetBELPlayerItemFromMItem();
			foreach (BELPlayerItem item in spaces) {
				if (item.item_type == 103 && item.num > 0) {
					GameObject dlg = GameObjectFactory.Create ("Game/Main/Item/Prefab/ItemUseCommonDlg", SceneConstant.UIContainer.transform);
					ItemUseCommonDlg dlgObj = dlg.GetComponentInChildren<ItemUseCommonDlg> ();
					dlgObj.SetData (item);
					break;
				}
			}
			Destroy (gameObject);

		}

		/// <summary>
		/// Opens the shop on the Others_Btn tab and removes any ShopAvatarDlg under UIContainer
		/// before closing.
		/// </summary>
		public void BuyPackage(){
			Game.Common.Sound.SoundControll.getInstance ().CreateSound("tap", null, null);
			GameObject sd=GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopItemDlg",Game.Common.Scene.SceneConstant.UIContainer.transform);
			ShopItemDlg dlg= sd.GetComponent<ShopItemDlg>();
			dlg.SwitchTabHandler("Others_Btn");

			if (UnityEngine.GameObject.Find ("UIContainer/ShopAvatarDlg") != null) {
				Destroy (UnityEngine.GameObject.Find ("UIContainer/ShopAvatarDlg"));
			}

			Destroy (gameObject);

		}

		public void SetPackage(){
			Game.Common.Sound.SoundControll.getInstance ().CreateSound("tap", null, null);

			if (setAlbumSpace != null) {
				setAlbumSpace ();
			} else {

				StackViewFactory.Create ("Game/Main/Avatar/Prefab/Avatar", SceneConstant.sceneContainer.pageContainer, true);

				if (UnityEngine.GameObject.Find ("UIContainer/ShopAvatarDlg") != null) {
					Destroy (UnityEngine.GameObject.Find ("UIContainer/ShopAvatarDlg"));
				}

			}

			Destroy (gameObject);

		}

		/// <summary>
		/// True at the first entry of type 103 with num above zero; an empty list gives false.
		/// </summary>
		private bool CanExpandPackage()
		{
			List<BELPlayerItem> spaces=BELLocalPlayerData.GetBELPlayerItemFromMItem();
			foreach (BELPlayerItem item in spaces) {
					if (item.item_type == 103 && item.num > 0) {
						return true;
					}
				}
			return false;
		}




		/// <summary>
		/// アルムスペース設定画面で Setting
		/// </summary>
		/// <param name="fullSpace">Full space.</param>
		public void SetAlbumSpaceData(int fullSpace){

			// Album mode shows one value in both slots, e.g. 30 appears twice.
			spaceText.text = string.Format (Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_FULL_VALUE, fullSpace, fullSpace);

			expandBtn.onClick.AddListener (ExpandAlbumSpace);
			buyBtn.onClick.AddListener (BuyPackage);
			setBtn.onClick.AddListener (SetPackage);

			SetAlbumSpaceStaticText ();
		}

		/// <summary>
		/// Unlike SetPackageStaticText, mainText is set here and descriptionText is untouched;
		/// labels again reach only active buttons, so ShowButtonAlbumSpace must come first.
		/// </summary>
		private void SetAlbumSpaceStaticText(){

			desText.text = Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_ALBUMSPACE_DESTEXT;

			mainText.text = Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_ALBUMSPACE_MAINTEXT;

			if (expandBtn.IsActive ()) {
				expandBtn.GetComponentInChildren<Text> ().text = Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_EXPANDBTNTEXT;
			}

			if (buyBtn.IsActive ()) {
				buyBtn.GetComponentInChildren<Text> ().text = Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_BUYPACKAGESPACE;
			}
				
			setBtn.GetComponentInChildren<Text> ().text = Game.Common.Language.LanguageJP.PRESENT_PACKAGEFULL_ALBUMSPACE_SETBUTTON;
		}

		private void ExpandAlbumSpace(){
			Game.Common.Sound.SoundControll.getInstance ().CreateSound("tap", null, null);
			List<BELPlayerItem> spaces=BELLocalPlayerData.GetBELPlayerItemFromMItem();
			foreach (BELPlayerItem item in spaces) {
				// Same search as ExpandPackage, but for item type 113.
				if (item.item_type == 113 && item.num > 0) {
					GameObject dlg = GameObjectFactory.Create ("Game/Main/Item/Prefab/ItemUseCommonDlg", SceneConstant.UIContainer.transform);

					// The created root's Image is turned off, and isShowBlackBg is cleared after
					// SetData.
					dlg.GetComponent<Image> ().enabled = false;

					ItemUseCommonDlg dlgObj = dlg.GetComponentInChildren<ItemUseCommonDlg> ();
					dlgObj.SetData (item);
					dlgObj.isShowBlackBg = false;
					break;
				}
			}
			Destroy (gameObject);

		}

		public void ShowButtonAlbumSpace(){

			if (CanExpandAlbumSpace ()) {
				expandBtn.gameObject.SetActive (true);
				buyBtn.gameObject.SetActive (false);
			} else {
				expandBtn.gameObject.SetActive (false);
				buyBtn.gameObject.SetActive (true);
			}
		}
		private bool CanExpandAlbumSpace()
		{
			List<BELPlayerItem> spaces=BELLocalPlayerData.GetBELPlayerItemFromMItem();
			foreach (BELPlayerItem item in spaces) {
				if (item.item_type == 113 && item.num > 0) {
					return true;
				}
			}
			return false;
		}


		private void CloseDlg(){
			Destroy (gameObject);
		}

		/// <summary>
		/// Clears every listener on the four buttons, including those added by SetData or
		/// SetAlbumSpaceData.
		/// </summary>
		void OnDestroy()
		{
			expandBtn.onClick.RemoveAllListeners();
			buyBtn.onClick.RemoveAllListeners();
			setBtn.onClick.RemoveAllListeners();
			closeBtn.onClick.RemoveAllListeners();			
		}


	}

}
