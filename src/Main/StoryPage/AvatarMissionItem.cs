/*
 * One avatar material card on the check-point page, showing both the coin and the money price.
 * SetData fills the card and hooks the button. OnClickHandler then opens the inventory-full popup,
 * the purchase confirm, or for an owned material the AvatarAchieveCheckPoint page. A purchase
 * passes through AvatarBuyComplete and BELShopBuyItemLogic into BuyAvatarFinish, which marks the
 * material owned and updates the header balances.
 */
namespace Game.Main.StoryPage {
	using UnityEngine;
	using UnityEngine.UI;
	using Common.Assetbundle;
	using Common.MasterEntities;
	using Common.Factory;
	using Common.Scene;
	using Common.Popup;
	using Common.Api.Model;
	using Api.Model.PlayerSignIn;
	using Common.Data;
	using Util;

	public class AvatarMissionItem : MonoBehaviour {
		[SerializeField]
		public Text avatarName;
		[SerializeField]
		public Image avatarImage;
		[SerializeField]
		public Image ownIcon;
		[SerializeField]
		public Image wearIcon;
		[SerializeField]
		public Text yellValue;
		[SerializeField]
		public Text categoryText;
		[SerializeField]
		public Image rarityImage;
		[SerializeField]
		public Text coinValue;
		[SerializeField]
		public Text moneyValue;
		[SerializeField]
		public Text description;
		[SerializeField]
		public Button button;
		[SerializeField]
		public Image coinImage;
		[SerializeField]
		public Image coinUnitImage;
		[SerializeField]
		public Image moneyImage;
		[SerializeField]
		public Image moneyUnitImage;

		/// <summary>
		/// Set by SetData and read by every click and purchase handler; BuyAvatarFinish flips its
		/// isOwn in place.
		/// </summary>
		private Common.Api.Model.BELAvatarCheckMaterial avatarCheck;

		/// <summary>
		/// isWear only toggles the wear icon. Each call adds new sprite setters and another button
		/// listener, so the card expects one call.
		/// </summary>
		public void SetData(Common.Api.Model.BELAvatarCheckMaterial avatarCheck, bool isWear) {
			this.avatarCheck = avatarCheck;
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Avatar.ToString(), avatarCheck.avatarMaterial.image_resource_name, this.avatarImage);
			// Built like the thumbnail's rarity name but ending in "-s" without "_star".
			var rarity = "reality_" +(Common.GlobalData.RarityType)avatarCheck.avatarMaterial.m_avatar_material_rarity_id + "-s";
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), rarity, this.rarityImage);
			this.ownIcon.gameObject.SetActive(avatarCheck.isOwn);
			this.avatarName.text = avatarCheck.mItemShop.name;
			// The yell value shown is the material's avatar_point, formatted by NumberThreeSprite.
			this.yellValue.text = NumberFormat.NumberThreeSprite(avatarCheck.avatarMaterial.avatar_point);
			this.wearIcon.gameObject.SetActive(isWear);
			this.categoryText.text = Common.GlobalData.MasterData.GetAvatarCategoryName(avatarCheck.avatarMaterial.item_type);
			this.coinValue.text = NumberFormat.NumberThreeSprite(avatarCheck.mItemShop.coin_price);
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "coin_img", this.coinImage);
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_coin", this.coinUnitImage);
			this.moneyValue.text = NumberFormat.NumberThreeSprite(avatarCheck.mItemShop.money_price);
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "horo_img", this.moneyImage);
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_horo", this.moneyUnitImage);
			// The description text is optional; a card whose description field is left unassigned
			// skips it.
			if(this.description != null) {
				this.description.text = avatarCheck.mItemShop.description;
			}
			this.button.onClick.AddListener(OnClickHandler);
		}
		public void OnClickHandler() {

			if(!this.avatarCheck.isOwn) {
				//すでに数が上限に達していたらそのポップアップを表示
				int playerHave = BELLocalPlayerData.GetPlayerAvatarPossessionNum();
				int maxNumber = PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num;
				// Reaching the limit exactly already blocks buying, e.g. 150 held against a limit
				// of 150.
				if(playerHave >= maxNumber) {
					GameObject limit = GameObjectFactory.Create("Game/Main/Present/Prefab/PackageFull", SceneConstant.UIContainer.transform);
					Present.PackageFull full = limit.GetComponent<Present.PackageFull>();
					full.ShowButton();
					// The counts are queried again here instead of reusing playerHave and
					// maxNumber, and ShowButton runs before SetData.
					full.SetData(   BELLocalPlayerData.GetPlayerAvatarPossessionNum(),
									PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num, true);
					return;
				}
				GameObject buyConfirm = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopAvatarBuyConfirm", SceneConstant.UIContainer.transform);
				Shop.ShopAvatarBuyConfirm component = buyConfirm.GetComponent<Shop.ShopAvatarBuyConfirm>();
				component.SetData(avatarCheck);
				component.buyBtnClickHandler = AvatarBuyComplete;
			} else {
				// Unlike the thumbnail, there is no final-check branch: any owned material opens
				// the achievement page and hands over the material through the static field.
				Common.Factory.StackViewFactory.Create("Game/Main/StoryPage/Prefab/AvatarAchieveCheckPoint", SceneConstant.sceneContainer.pageContainer, true);
				AvatarAchieveCheckPoint.avatarCheck = this.avatarCheck;
			}
		}
		/// <summary>
		/// Called by the confirm popup with the chosen currency; the order is always for one unit,
		/// and the result returns through BuyAvatarFinish.
		/// </summary>
		private void AvatarBuyComplete(bool isPayCoin) {
			var logic = gameObject.AddComponent<Common.Api.BusinessEntities.BELShopBuyItemLogic>();
			logic.itemShopId = avatarCheck.mItemShop.id;
			logic.buyNum = 1;
			logic.isPayCoin = isPayCoin;
			logic.functionDel = BuyAvatarFinish;
			logic.launch = true;
		}
		private void BuyAvatarFinish (bool succeed, System.Object obj) {
			// On failure the method does nothing.
			if(succeed) {
				this.avatarCheck.isOwn = true;
				this.ownIcon.gameObject.SetActive(avatarCheck.isOwn);
				// Both branches show the same dialog, so the event state does not change the text
				// here.
				if(Events.Avatar.EventInstance.GetInstance().isEvent) {
					Common.Popup.PopupDlgController.Popup(Common.Language.LanguageJP.BUY_COMPLETE_TITLE, Common.Language.LanguageJP.BUY_COMPLETE_DLG_DESC, new System.Collections.Generic.List<ConfirmButton>() {
						new ConfirmButton(ConfirmButtonType.YesBtn, Common.Language.LanguageJP.OK_BTN),
					});
				}
				else {
					Common.Popup.PopupDlgController.Popup(Common.Language.LanguageJP.BUY_COMPLETE_TITLE, Common.Language.LanguageJP.BUY_COMPLETE_DLG_DESC, new System.Collections.Generic.List<ConfirmButton>() {
						new ConfirmButton(ConfirmButtonType.YesBtn, Common.Language.LanguageJP.OK_BTN),
					});
				}

				//coin数量更新
				var response = obj as Common.Api.Model.BELResponse;
				// UPDATE_INFO of the response carries the new balances; the coin count shown is
				// coin plus free_coin.
				var API_INFO = response.UPDATE_INFO;
				SceneConstant.sceneContainer.header.SetMoneyNum(API_INFO.player.money);
				SceneConstant.sceneContainer.header.SetCoinNum(API_INFO.player.coin + API_INFO.player.free_coin);
			}
		}
	}
}
