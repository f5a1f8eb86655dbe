/*
 * Shows one check-point avatar material as a clickable thumbnail and sends a click either into a
 * purchase flow or into what follows ownership. SetData fills the images and texts from a
 * BELAvatarCheckMaterial and hooks the button, and OnClickHandler then branches on isOwn and
 * isFinal. A purchase runs from ShopAvatarBuyConfirm through AvatarBuyComplete and
 * BELShopBuyItemLogic to BuyAvatarFinish, which marks the material owned and refreshes the header
 * balances. The avatarCheck and isFinal fields set by SetData are read by the click and purchase
 * handlers, so SetData has to run before the first click.
 */
namespace Game.Main.StoryPage {
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.Events;
	using Common.Api.Model;
	using Common.Assetbundle;
	using Common.Data;
	using Common.GlobalData;
	using Common.Popup;
	using Common.Scene;
	using Game.Util;

	public class AvatarCheckMaterialThumb : MonoBehaviour {

		[SerializeField]
		public Image itemImage;

		[SerializeField]
		public Image topBg;

		[SerializeField]
		public Image rareIcon;

		[SerializeField]
		public Image iconOwn;

		[SerializeField]
		public Image iconWear;

		[SerializeField]
		public Image onlyIcon;

		[SerializeField]
		public Text itemName;

		[SerializeField]
		public Image unitIconImage;

		[SerializeField]
		public Text cost;

		[SerializeField]
		public Image unitText;

		/// <summary>
		/// Kept from SetData; BuyAvatarFinish flips its isOwn in place, so whoever holds the same
		/// object sees the new state.
		/// </summary>
		private BELAvatarCheckMaterial avatarCheck;
		private GameObject buyConfirmPopup;
		private bool isFinal;

		/// <summary>
		/// Each call adds fresh AssetBundleSpriteSetter components and one more onClick listener,
		/// so a second call on the same thumbnail would make one click run OnClickHandler twice.
		/// </summary>
		public void SetData(BELAvatarCheckMaterial avatarCheck, bool isFinal = false) {
			this.isFinal = isFinal;
			this.avatarCheck = avatarCheck;
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Avatar.ToString(), avatarCheck.avatarMaterial.image_resource_name, this.itemImage);
			// The rarity sprite name is "reality_", then the RarityType enum name for the rarity
			// id, then "-s_star".
			var topBg = "reality_" + (RarityType)avatarCheck.avatarMaterial.m_avatar_material_rarity_id + "-s_star";
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), topBg, this.rareIcon);
			this.iconOwn.gameObject.SetActive(avatarCheck.isOwn);
			this.itemName.text = avatarCheck.mItemShop.name;
			// A nonzero coin_price always wins; only when coin_price is 0 are the horo icons and
			// money_price used. Example: coin_price 0 and money_price 300 show the horo icons with
			// 300.
			if(avatarCheck.mItemShop.coin_price != 0) {
				this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "coin_img", this.unitIconImage);
				this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_coin", this.unitText);
			} else {
				this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "horo_img", this.unitIconImage);
				this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_horo", this.unitText);
			}
			// Uses the same test as the icon choice above, so the number always matches the
			// currency icons.
			this.cost.text = NumberFormat.NumberThreeSprite(avatarCheck.mItemShop.coin_price != 0 ? avatarCheck.mItemShop.coin_price : avatarCheck.mItemShop.money_price);
			this.gameObject.GetComponent<Button>().onClick.AddListener(OnClickHandler);
		}
		public void OnClickHandler() {
			if(!this.avatarCheck.isOwn) {
				//すでに数が上限に達していたらそのポップアップを表示
				int playerHave = BELLocalPlayerData.GetPlayerAvatarPossessionNum();
				int maxNumber = PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num;
				// Equal counts already count as full: with 200 held and a limit of 200, the full
				// popup opens and no purchase confirm is created.
				if(playerHave >= maxNumber) {
					GameObject limit = Common.Factory.GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaShowPackageFull", SceneConstant.UIContainer.transform);
					Gacha.GachaShowPackageFull full = limit.GetComponent<Gacha.GachaShowPackageFull>();
					full.SetData(playerHave, PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num);
					full.ShowButton();
					return;
				}
				GameObject buyConfirm = Common.Factory.GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopAvatarBuyConfirm", SceneConstant.UIContainer.transform);
				Shop.ShopAvatarBuyConfirm component = buyConfirm.GetComponent<Shop.ShopAvatarBuyConfirm>();
				component.SetData(avatarCheck);
				// The confirm popup calls back with the currency the player chose, and the actual
				// purchase starts there.
				component.buyBtnClickHandler = AvatarBuyComplete;
			} else {
				// For an owned material, a non-final thumbnail opens AvatarAchieveCheckPoint and
				// passes the material through that class's static avatarCheck field, which is
				// assigned after the page is created.
				if(!this.isFinal) {
					Common.Factory.StackViewFactory.Create("Game/Main/StoryPage/Prefab/AvatarAchieveCheckPoint", SceneConstant.sceneContainer.pageContainer, true);
					AvatarAchieveCheckPoint.avatarCheck = this.avatarCheck;
					return;
				} else {
					Events.Avatar.EventInstance inst = Events.Avatar.EventInstance.GetInstance();
					Api.Model.PlayerSignIn.EventCharacter eventCharacter = inst.GetCurrentEventCharacter();
					// If the material is already the body, making or face part of the current
					// event character, the click does nothing.
					if(eventCharacter.body_m_avatar_material_id == this.avatarCheck.avatarMaterialId ||
						eventCharacter.making_m_avatar_material_id == this.avatarCheck.avatarMaterialId ||
						eventCharacter.face_m_avatar_material_id == this.avatarCheck.avatarMaterialId) {
						return;
					}

					GameObject popup = Common.Factory.GameObjectFactory.Create("Game/Events/StoryPage/Prefab/EventFinalCheckPopup", Common.Scene.SceneConstant.UIContainer.transform);
					Events.StoryPage.EventFinalCheckPopup controller = popup.GetComponent<Events.StoryPage.EventFinalCheckPopup>();
					// Confirming the popup runs WearAvatar, which destroys the popup and opens the
					// event avatar editor.
					controller.ConfirmEvent = WearAvatar;
					controller.SetData(Common.Language.LanguageJP.EVENT_FINAL_WAER_TITILE, Common.Language.LanguageJP.EVENT_FINAL_WAER_CONTENT, Common.Language.LanguageJP.EVENT_FINAL_WAER_YES_BTN, this);
				}
			}
		}
		private void WearAvatar(GameObject popup) {
			Destroy(popup);
			Common.Factory.StackViewFactory.Create("Game/Events/Avatar/Prefab/EventAvatarEdit", SceneConstant.sceneContainer.pageContainer, true);
		}
		private void AvatarBuyComplete(bool isPayCoin) {
			// The logic component is added to this object and gets a single-unit order. Its fields
			// are filled before launch is set to true, and its result comes back through
			// functionDel into BuyAvatarFinish.
			var logic = gameObject.AddComponent<Common.Api.BusinessEntities.BELShopBuyItemLogic>();
			logic.itemShopId = avatarCheck.mItemShop.id;
			logic.buyNum = 1;
			logic.isPayCoin = isPayCoin;
			logic.functionDel = BuyAvatarFinish;
			logic.launch = true;
		}
		private void BuyAvatarFinish (bool succeed, System.Object obj) {
			// On failure nothing here changes; the owned icon and the header stay as they were.
			if(succeed) {
				this.avatarCheck.isOwn = true;
				this.iconOwn.gameObject.SetActive(avatarCheck.isOwn);
				if(Events.Avatar.EventInstance.GetInstance().isEvent) {
					// Only a final thumbnail during an event gets EVENT_BUY_COMPLETE_DLG_DESC;
					// every other case shows BUY_COMPLETE_DLG_DESC.
					if(this.isFinal) {
						PopupDlgController.Popup(Common.Language.LanguageJP.BUY_COMPLETE_TITLE, Common.Language.LanguageJP.EVENT_BUY_COMPLETE_DLG_DESC, new List<ConfirmButton>() {
							new ConfirmButton(ConfirmButtonType.YesBtn, Common.Language.LanguageJP.OK_BTN),
						});
					} else {
						PopupDlgController.Popup(Common.Language.LanguageJP.BUY_COMPLETE_TITLE, Common.Language.LanguageJP.BUY_COMPLETE_DLG_DESC, new List<ConfirmButton>() {
							new ConfirmButton(ConfirmButtonType.YesBtn, Common.Language.LanguageJP.OK_BTN),
						});
					}
				}
				else {
					PopupDlgController.Popup(Common.Language.LanguageJP.BUY_COMPLETE_TITLE, Common.Language.LanguageJP.BUY_COMPLETE_DLG_DESC, new List<ConfirmButton>() {
						new ConfirmButton(ConfirmButtonType.YesBtn, Common.Language.LanguageJP.OK_BTN),
					});
				}

				//coin数量更新
				var response = obj as Common.Api.Model.BELResponse;
				var API_INFO = response.UPDATE_INFO;
				SceneConstant.sceneContainer.header.SetMoneyNum(API_INFO.player.money);
				// The header shows paid and free coins as one sum; for example, coin 50 plus
				// free_coin 20 displays 70.
				SceneConstant.sceneContainer.header.SetCoinNum(API_INFO.player.coin + API_INFO.player.free_coin);
			}

			if(buyConfirmPopup != null) {
				Destroy(buyConfirmPopup);
			}
		}
	}
}
