/*
 * Shows one buyable shop item in a list and runs its purchase. SetData fills the thumbnail and
 * price; a tap opens ShopOthersBuyConfirm and passes it BuyClickHandler. The confirmed count is
 * handed to a BELShopBuyItemLogic component that reports back through BuyItemFinish. The shared
 * TicketBuy flag isItemCanBuy gates taps. It is cleared while a purchase is pending and set again
 * when the result arrives, whether it succeeded or failed. On success, the refresh depends on the
 * item type, and the header's money and coin totals are updated from the response.
 */
using System;
using System.Collections.Generic;

namespace Game.Main.Shop
{
	using Common.Api.Model;
	using Common.Assetbundle;
	using Common.ConstDef;
	using UnityEngine;
	using UnityEngine.UI;
	using Common.Api.BusinessEntities;
	using Common.Factory;
	using Common.Language;
	using Common.Popup;
	using Common.Scene;
	using Common.Sound;
	using Game.Common.Data;
	using Common.GlobalData;

	public class TicketBuyThumb : ItemBuyThumbCommon
	{

		public Image unit;
		public Image costImage;
		private BELShopItemBuyInfo shopItemBuyInfo;
		private TicketBuy ticketBuy;
		// Use this for initialization
		void Start()
		{
			itemBuyButton.onClick.AddListener(ItemBuyClickHandler);
		}
		/// <summary>
		/// データのセット
		/// </summary>
		/// <param name="ticketBuy"></param>
		/// <param name="itemBuyInfo"></param>
		public void SetData(TicketBuy ticketBuy,BELShopItemBuyInfo itemBuyInfo)
		{
			shopItemBuyInfo = itemBuyInfo;
			this.ticketBuy = ticketBuy;
			// This copy is taken only at SetData time. ItemBuyClickHandler reads the flag on
			// ticketBuy directly, so later changes to that shared object still take effect.
			isItemCanBuy = ticketBuy.isItemCanBuy;

			gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), shopItemBuyInfo.item.image_resource_name, itemImage);
			itemNameText.text = shopItemBuyInfo.itemShop.name;
			itemDescriptionText.text = shopItemBuyInfo.itemShop.description;

			//購入の際に、コイン or マネーかが分かるような画像セット
			if (shopItemBuyInfo.itemShop.coin_price > 0)
			{
				gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "coin_img", costImage);
				gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_coin", unit);
			}
			else
			{
				gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "horo_img", costImage);
				gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_horo", unit);
			}

			// Coin price is shown when positive; otherwise the money price is shown. For example,
			// coin 0 and money 300 shows 300 next to the horo icons chosen above.
			itemPriceText.text = Util.NumberFormat.NumberThreeSprite(shopItemBuyInfo.itemShop.coin_price > 0 ? shopItemBuyInfo.itemShop.coin_price : shopItemBuyInfo.itemShop.money_price);
		}

		private void ItemBuyClickHandler()
		{
			// Ignores taps while another purchase is pending or while buying is otherwise turned
			// off on the shared TicketBuy.
			if(!ticketBuy.isItemCanBuy)
			{
				return;
			}
			GameObject itemConfirmObject = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopOthersBuyConfirm", SceneConstant.UIContainer.transform);
			ShopOthersBuyConfirm shopOthersBuyConfirm = itemConfirmObject.GetComponent<ShopOthersBuyConfirm>();
			shopOthersBuyConfirm.SetData(shopItemBuyInfo);
			shopOthersBuyConfirm.buyBtnClickHandler = BuyClickHandler;
		}

		void BuyClickHandler(int count)
		{
			//アイテムの購入
			BELShopBuyItemLogic bELShopBuyItemLogic = gameObject.AddComponent<BELShopBuyItemLogic>();
			// A new logic component is added to this object for every confirmed purchase. The item
			// shop entry id, count, currency choice and callback are filled in first.
			bELShopBuyItemLogic.itemShopId = shopItemBuyInfo.id;
			bELShopBuyItemLogic.buyNum = count;
			bELShopBuyItemLogic.isPayCoin = shopItemBuyInfo.itemShop.coin_price > 0;
			bELShopBuyItemLogic.functionDel = BuyItemFinish;
			// Set last, once every field it needs is in place.
			bELShopBuyItemLogic.launch = true;

			// Blocks further taps on any thumbnail sharing this TicketBuy until BuyItemFinish
			// resets the flag.
			ticketBuy.isItemCanBuy = false;
		}

		private void BuyItemFinish(bool succeed,object obj)
		{
			// The result object is read as a BELResponse. It is used only on the success path, for
			// the header update.
			BELResponse response = obj as BELResponse;
			//購入確認時の表示

			if (succeed)
			{
				//アイテム種別によって処理を変える
				switch (Convert.ToInt32(shopItemBuyInfo.item.item_type))
				{
					//歌チケの場合
					case (int)ItemType.SongTicket:
						//チケット有無の画像切り替え
						StoryPage.TicketCheck ticketCheck = SceneConstant.sceneContainer.pageContainer.GetComponentInChildren<StoryPage.TicketCheck>();
						// The ticket indicator is refreshed only if a story page with a
						// TicketCheck is currently open.
						if (ticketCheck != null)
						{
							ticketCheck.Refresh();
						}
						
						//購入完了の通知
						string buyFinishTitle = LanguageJP.BUY_COMPLETE_TITLE;
						string buyFinishText = LanguageJP.SHOP_ITEMBUY_BUYFINISH_MAINTEXT;
						List<ConfirmButton> okBtn = new List<ConfirmButton>();
						okBtn.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null, true, true));
						PopupDlgController.Popup(buyFinishTitle, buyFinishText, okBtn, false);
						//ヘッダーのコイン、お金、チケットの値を更新する
						SceneConstant.sceneContainer.header.SetTicketNum(
							PlayerDataGetter.GetPlayer().player_login_info.free_ticket_num,
							PlayerDataGetter.GetSystemInfo().m_parameter.DEFAULT_TICKET_NUM,
							PlayerDataGetter.GetPlayer().player_login_info.ticket_num);
						break;
					//ガチャメダルの場合
					case (int)ItemType.GachaMedal:
						// Gacha medal purchases show a success dialog with its go-to-gacha button
						// enabled, instead of the generic popup.
						GameObject shopAvatarBuyConfirm = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopAvatarGachaBuySuccessDlg", SceneConstant.UIContainer.transform);
						ShopAvatarGachaBuySuccessDlg shopAvatarGachaBuySuccessDlg = shopAvatarBuyConfirm.GetComponent<ShopAvatarGachaBuySuccessDlg>();
						shopAvatarGachaBuySuccessDlg.goToGachaBtn.gameObject.SetActive(true);
						//ガチャがあったらガチャメダルを更新する
						Transform tmp_Transform = SceneConstant.sceneContainer.pageContainer.FindChild("GachaDetail");
						// If a GachaDetail page is open, its medal count is refreshed so it
						// matches the purchase.
						if (tmp_Transform != null)
						{
							Game.Main.Gacha.GachaDetail gachaDetail = tmp_Transform.GetComponent<Game.Main.Gacha.GachaDetail>();
							gachaDetail.RefreshGachaItemNum(true);
						}
						break;
					default:
						break;
				}

				//ヘッダーのコイン、お金、チケットの値を更新する
				SceneConstant.sceneContainer.header.SetMoneyNum(
					response.UPDATE_INFO.player.money);

				// The header shows one coin figure, the sum of paid and free coins.
				SceneConstant.sceneContainer.header.SetCoinNum(
					response.UPDATE_INFO.player.coin + response.UPDATE_INFO.player.free_coin);
			}
			else
			{
				//購入失敗の通知
				string buyFinishTitle = LanguageJP.COMMON_ERROR_TITLE;
				// On failure, only an error popup is shown. The header values stay unchanged.
				string buyFinishText = LanguageJP.SHOP_ITEMBUY_ERROR_MAINTEXT;
				List<ConfirmButton> okBtn = new List<ConfirmButton>();
				okBtn.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, null, true, true));
				PopupDlgController.Popup(buyFinishTitle, buyFinishText, okBtn, false);
			}
			// Re-enabled after both outcomes, so a failed purchase does not leave the shop locked.
			this.ticketBuy.isItemCanBuy = true;
		}

		void OnDestroy()
		{
			itemBuyButton.onClick.RemoveListener(ItemBuyClickHandler);
		}
		/// <summary>
		/// 処理の再度呼び出し
		/// </summary>
		/// <param name="ticketBuy"></param>
		/// <param name="itemBuyInfo"></param>
		public void UpdateItem(TicketBuy ticketBuy, BELShopItemBuyInfo itemBuyInfo)
		{
			// Reruns SetData in full. Each call adds new sprite setter components and reloads the
			// images.
			SetData(ticketBuy, itemBuyInfo);
		}
	}
}
