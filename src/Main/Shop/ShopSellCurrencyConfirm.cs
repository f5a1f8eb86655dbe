/*
 * Asks the player to confirm an avatar purchase paid in the currency the caller chose, showing the
 * price and the currency name. Confirming sends the coin-or-money choice back through
 * buyBtnClickHandler and then closes the dialog. The purchase itself is carried out by that
 * handler.
 */
using Game.Common;
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Common.Language;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Main.Present;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Shop
{
	public class ShopSellCurrencyConfirm : ShopBuyConfirmCommon
	{
		public Button buyConfirmBtn;
		public Text confirmationPayTypeText;
		private bool isPayCoin;
		private int itemCost;
		void Awake()
		{
			SetPlayerData();
			SetCloseButton();
			// Listeners are attached in Awake, so they are in place before any SetData call on a
			// freshly created instance.
			buyConfirmBtn.onClick.AddListener(BuyButtonOnClickHandler);
		}

		/// <summary>
		/// 購入データのセット
		/// </summary>
		/// <param name="avatarBuyInfo"></param>
		/// <param name="isBuyBtnCanClick"></param>
		/// <param name="isPayCoin"></param>
		/// <param name="itemCost"></param>
		public void SetData(BELAvatarBuyInfo avatarBuyInfo, bool isBuyBtnCanClick, bool isPayCoin, int itemCost)
		{
			this.avatarBuyInfo = avatarBuyInfo;
			this.isBuyBtnCanClick = isBuyBtnCanClick;
			this.isPayCoin = isPayCoin;
			string costType = this.isPayCoin ? LanguageJP.SHOP_MONEY_COIN : LanguageJP.SHOP_MONEY_MONEY;
			// The displayed amount comes from the itemCost argument. Only the currency word
			// depends on isPayCoin.
			confirmationPayTypeText.text = string.Format(LanguageJP.CONFIRM_PAY_TYPE, itemCost, costType);
		}

		/// <summary>
		/// 購入ハンドラ
		/// </summary>
		private void BuyButtonOnClickHandler()
		{
			if (buyBtnClickHandler != null)
			{
				buyBtnClickHandler(isPayCoin);
			}
			// The dialog closes whether or not a handler was set.
			Destroy(gameObject);
		}

		/// <summary>
		/// プレゼント所持数がオーバーした時の表示
		/// </summary>
		private void ShowFullPackage()
		{
			//所持上限のポップアップ表示
			GameObject fullPackage = GameObjectFactory.Create("Game/Main/Present/Prefab/PackageFull", SceneConstant.UIContainer.transform);
			PackageFull packageFull = fullPackage.GetComponent<PackageFull>();
			packageFull.ShowButton();
			// The popup compares the player's avatar possession count with the avatar material
			// limit from the player's limit data.
			packageFull.SetData(BELLocalPlayerData.GetPlayerAvatarPossessionNum(), PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num, true);
		}
	}
}
