/*
 * Shows a confirmation dialog for buying a quantity of one shop item. SetData fills in the item
 * details and currency icons, picks the unit price, and sets the counter's range. Each counter
 * click then recomputes the total cost and re-checks whether the player can afford it. The buy
 * button reports the chosen count to whatever handler the creator assigned and then destroys the
 * dialog.
 */
using Game.Util;

namespace Game.Main.Shop
{
	using Common;
	using Common.Api.Model;
	using Common.Assetbundle;
	using Common.ConstDef;
	using Common.Delegate;
	using Common.Language;
	using Common.Sound;
	using Game.Common.Factory;
	using Game.Common.Scene;
	using UnityEngine;
	using UnityEngine.UI;

	public class ShopOthersBuyConfirm : ShopBuyConfirmCommon
	{
		public Image itemImage;
		public Text itemName;
		public Button buyConfirmBtn;
		public GameObject notActive;
		public Button minusNum;
		public Button addNum;
		public Text itemEffect;
		public Text buyItemNum;
		public Text cost;
		public Image costUnitImage;
		public Image unitImage;
		public Text confirmDescription;
		public NumberCounter numberCounter;
		public BuyBtnClickDeleage buyBtnClickHandler;

		private BELShopItemBuyInfo shopItemBuyInfo;
		private int oneItemPrice;

		public delegate void BuyBtnClickDeleage(int count);

		/// <summary>
		/// Awake runs as soon as the prefab is instantiated, so SetPlayerData runs before the
		/// creator calls SetData, which reads player.
		/// </summary>
		void Awake()
		{
			SetPlayerData();
		}

		void Start()
		{
			buyConfirmBtn.onClick.AddListener(BuyButtonOnClickHandler);
			SetCloseButton();
		}

		//データの設定
		public void SetData(BELShopItemBuyInfo itemBuyInfo)
		{
			shopItemBuyInfo = itemBuyInfo;

			//アイコン画像(非同期処理)のセット
			gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), shopItemBuyInfo.itemShop.image_resource_name, itemImage);
			itemImage.color = Color.white;
			itemName.text = shopItemBuyInfo.itemShop.name;
			itemEffect.text = shopItemBuyInfo.itemShop.description;

			//購入の際に、コイン or マネーかが分かるような画像セット
			if ((int)shopItemBuyInfo.itemShop.coin_price > 0)
			{
				SetCoinUnit(unitImage, costUnitImage);
			}
			else
			{
				SetMoneyUnit(unitImage, costUnitImage);
			}

			// The coin price wins whenever it is positive; otherwise the money price is used. The
			// same test picks the unit icons above and the affordability check in ShowBuyBtn.
			oneItemPrice = shopItemBuyInfo.itemShop.coin_price > 0 ? shopItemBuyInfo.itemShop.coin_price : shopItemBuyInfo.itemShop.money_price;

			//デフォルト値と回数リミット値を設定
			int setMaxCount = Constants.BUYABLE_ITEM_MIN_NUM;
			// Only when the lookup returns 0 does the cap follow the coin balance; otherwise the
			// range collapses to the minimum on both ends.
			if (GlobalData.MasterData.GetSellScenarioIdByShopId(shopItemBuyInfo.itemShop.id) == 0)
			{
				// Integer division floors: 230 total coins at price 50 gives 4. A balance of 20
				// gives 0, which the clamp raises to 1, and the cap never goes above 100.
				setMaxCount = Mathf.Clamp((player.free_coin + player.coin) / oneItemPrice, 1, 100);
			}

			numberCounter.SetData(Constants.BUYABLE_ITEM_MIN_NUM, setMaxCount);
			numberCounter.clickCallback = SetItemBuyCountNum;
			//一回目のコストの設定
			SetItemBuyCountNum(Constants.BUYABLE_ITEM_MIN_NUM);

			ShowBuyBtn();
		}

		//回数ごとの値段設定
		private void SetItemBuyCountNum(int itemNum)
		{
			// For example, price 50 with a count of 3 shows a formatted 150. The button state is
			// refreshed on every count change.
			cost.text = StringUtils.NumberFormat(oneItemPrice * itemNum).ToString();
			ShowBuyBtn();
		}

		private void BuyButtonOnClickHandler()
		{
			// The tap sound, the callback and the destroy run only if a handler is assigned.
			// Otherwise the tap does nothing and the dialog stays open.
			if (buyBtnClickHandler != null)
			{
				SoundControll.getInstance().CreateSound("tap");
				buyBtnClickHandler(numberCounter.Count);
				Destroy(gameObject);
			}
		}
		
		/// <summary>
		/// ボタンの活性化設定
		/// </summary>
		private void ShowBuyBtn()
		{
			// The total for the current count is compared with free plus paid coins, or with
			// money. When it is too high, the button is disabled and the notActive overlay is
			// shown.
			if (shopItemBuyInfo.itemShop.coin_price > 0)
			{
				if (player.free_coin + player.coin < oneItemPrice * numberCounter.Count)
				{
					buyConfirmBtn.GetComponent<Button>().enabled = false;
					notActive.SetActive(true);
				}
				else
				{
					buyConfirmBtn.GetComponent<Button>().enabled = true;
					notActive.SetActive(false);
				}
			}
			else
			{
				if (player.money < oneItemPrice * numberCounter.Count)
				{
					buyConfirmBtn.GetComponent<Button>().enabled = false;
					notActive.SetActive(true);
				}
				else
				{
					buyConfirmBtn.GetComponent<Button>().enabled = true;
					notActive.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Unhooks the listener added in Start.
		/// </summary>
		void OnDestroy()
		{
			buyConfirmBtn.onClick.RemoveListener(BuyButtonOnClickHandler);
		}

	}
}
