/*
 * Shows one limited-shop item and runs its purchase. SetData fills in the name, description, image
 * and price, using coin visuals when coin_price is positive and the other currency otherwise. When
 * the owning LimitedItemBuy allows buying, a click opens a confirm popup and stores the scroll
 * position on the owner. Confirming adds a purchase logic component and blocks further buys. Its
 * callback updates the header balances or shows an error, turns buying back on, and for once-only
 * items calls AddItems on the owner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.MasterEntities;
using Game.Common.Api.Model;
using Game.Common.Api.BusinessEntities;
using Game.Common.Data;
using Game.Common.ConstDef;
using Game.Common.Language;
using Game.Util;
using Game.Common.Factory;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Assetbundle;

namespace Game.Main.Shop
{
	public class LimitedItemBuyThumb : ItemBuyThumbCommon
	{
		public Image unit;
		public Image costImage;

		private BELShopItemBuyInfo shopItemBuyInfo;
		private LimitedItemBuy limitedItemBuy; 

		private ScrollRect scrollRect;

		void Start()
		{
			itemBuyButton.onClick.AddListener(ItemBuyClickHandler);
		}

		public void SetData(LimitedItemBuy limitedItemBuy, BELShopItemBuyInfo itemBuyInfo, ScrollRect scrollRect)
		{
			shopItemBuyInfo = itemBuyInfo;
			this.limitedItemBuy = limitedItemBuy;
			this.scrollRect = scrollRect;
			// Each call adds a new AssetBundleSpriteSetter component to this object rather than
			// reusing an existing one.
			gameObject.AddComponent<Game.Common.Assetbundle.AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), shopItemBuyInfo.itemShop.image_resource_name, itemImage);
			itemNameText.text = shopItemBuyInfo.itemShop.name;
			itemDescriptionText.text = shopItemBuyInfo.itemShop.description;

			if(shopItemBuyInfo.itemShop.coin_price > 0) {
				gameObject.AddComponent<Game.Common.Assetbundle.AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "coin_img", costImage);
				gameObject.AddComponent<Game.Common.Assetbundle.AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_coin", unit);
			}
			else{
				gameObject.AddComponent<Game.Common.Assetbundle.AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "horo_img", costImage);
				gameObject.AddComponent<Game.Common.Assetbundle.AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_horo", unit);
			}
			// The displayed price is coin_price when it is positive, otherwise money_price; for
			// example, coin_price 0 with money_price 1200 shows 1200, formatted by
			// NumberThreeSprite.
			itemPriceText.text = (shopItemBuyInfo.itemShop.coin_price > 0 ? shopItemBuyInfo.itemShop.coin_price : shopItemBuyInfo.itemShop.money_price).NumberThreeSprite();
		}

		private void ItemBuyClickHandler()
		{
			// The flag lives on the owner and is false while a purchase is in flight, so clicks
			// are ignored until BuyItemFinish sets it back.
			if(!limitedItemBuy.isItemCanBuy) return;
			
			var others = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopOthersBuyConfirm", SceneConstant.UIContainer.transform);
			var buyConfirm = others.GetComponent<ShopOthersBuyConfirm>();
			buyConfirm.SetData(shopItemBuyInfo);
			buyConfirm.buyBtnClickHandler = BuyClickHandler;

			// Copies the current horizontal scroll position onto the owner as the purchase flow
			// starts.
			limitedItemBuy.horizontalNormalizedPosition = scrollRect.horizontalNormalizedPosition;
		}

		private void BuyClickHandler(int count)
		{
			BELShopBuyItemLogic buyItemLogic = gameObject.AddComponent<BELShopBuyItemLogic>();
			buyItemLogic.itemShopId = shopItemBuyInfo.id;
			buyItemLogic.buyNum = count;
			// The payment currency follows the same coin_price rule as the displayed price.
			buyItemLogic.isPayCoin = shopItemBuyInfo.itemShop.coin_price > 0;
			buyItemLogic.functionDel = BuyItemFinish;
			buyItemLogic.launch = true;

			// Cleared right after launching, so no other purchase through this owner can start
			// before the callback runs.
			limitedItemBuy.isItemCanBuy = false;
		}

		private void BuyItemFinish(bool succeed, object obj)
		{
			BELResponse response = obj as BELResponse;

			if (succeed)
			{
				var successDlg = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopBuySuccessDlg", SceneConstant.UIContainer.transform);
				var successDlgScript = successDlg.GetComponent<ShopBuySuccessDlg>();
				SceneConstant.sceneContainer.header.SetMoneyNum(response.UPDATE_INFO.player.money);
				// The header coin count is the sum of paid and free coins.
				SceneConstant.sceneContainer.header.SetCoinNum(response.UPDATE_INFO.player.coin + response.UPDATE_INFO.player.free_coin);
				successDlgScript.SetData(shopItemBuyInfo);
			}
			else
			{
				string errorTitleText = LanguageJP.COMMON_ERROR_TITLE;
				string errorMainText = LanguageJP.SHOP_ITEMBUY_ERROR_MAINTEXT;
				var confirmButtons = new List<ConfirmButton>();
				confirmButtons.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN));

				PopupDlgController.Popup(errorTitleText, errorMainText, confirmButtons, false);
			}
			// Runs after both success and failure, so buying is always re-enabled once a result
			// arrives.
			limitedItemBuy.isItemCanBuy = true;
			if (shopItemBuyInfo.itemShop.is_once_buy)
			{
				limitedItemBuy.AddItems();
			}
		}

		void OnDestroy()
		{
			itemBuyButton.onClick.RemoveListener(ItemBuyClickHandler);
		}

		/// <summary>
		/// Forwards to SetData with the same arguments.
		/// </summary>
		public void UpdateItem(LimitedItemBuy limitedItemBuy, BELShopItemBuyInfo itemBuyInfo, ScrollRect scrollRect)
		{
			SetData(limitedItemBuy, itemBuyInfo, scrollRect);
		}
	}
}
