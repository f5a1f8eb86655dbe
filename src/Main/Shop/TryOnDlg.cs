/*
 * Previews one shop avatar material before purchase: its image, its avatar points, how the
 * player's point totals would change if it were owned, and a thumbnail of the current outfit with
 * the item swapped in. After the object is created, Awake runs SetPlayerData and caches package
 * counts, the caller calls SetData, and Start then wires the coin and money buttons from the price
 * data SetData stored, so SetData must come before Start. Picking a currency checks package room,
 * hands off to a currency confirmation dialog and destroys this one, while closing reopens the
 * avatar buy confirmation with the same info and handler.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.MyAvatarImage;
using Game.Common.Sound;
using Game.Common.Scene;
using Game.Util;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DeepCopyCSharp;

namespace Game.Main.Shop
{
	public class TryOnDlg : ShopBuyConfirmCommon
	{
		public Image itemImage;
		public Button coinBuyConfirmBtn;
		public Button moneyBuyConfirmBtn;
		public GameObject coinNotActive;
		public GameObject moneyNotActive;
		public Text ptValue;

		public GameObject coinCostImageContainer;
		public GameObject moneyCostImageContainer;
		public Text coinCostText;
		public Text moneyCostText;

		public Text yell;
		public Text attack;
		public Text yellChange;
		public Text attackChange;
		public GameObject avatarContainer;
		GameObject avatarImageGameObject;

		/// <summary>
		/// Currently equipped items; ShowAvatarPhoto swaps the try-on item into it before building
		/// the thumbnail.
		/// </summary>
		private List<PlayerItem> avatarInUsingList;
		/// <summary>
		/// Synthetic one-piece item for the previewed material, used for both the point preview and
		/// the thumbnail.
		/// </summary>
		private PlayerItem tryonPlayerItem;

		int oneItemPrice;
		/// <summary>
		/// Owned avatar item count and its cap, read once in Awake and compared in
		/// BuyButtonOnClickHandler.
		/// </summary>
		int packageSpace;
		int packageLimitSpace;

		private void Awake()
		{
			SetPlayerData();
			packageSpace = BELLocalPlayerData.GetPlayerAvatarPossessionNum();
			packageLimitSpace = PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num;
		}

		// Use this for initialization
		private void Start()
		{
			// Reads avatarBuyInfo, which is only set by SetData, so this depends on SetData
			// running between Awake and Start.
			SetButton(player.coin, avatarBuyInfo.itemShop.coin_price, coinBuyConfirmBtn, true, coinNotActive);
			SetButton(player.money, avatarBuyInfo.itemShop.money_price, moneyBuyConfirmBtn, false, moneyNotActive);
			SetCloseButton();
		}

		public override void CloseButtonOnClickHandler ()
		{
			// Closing returns to the buy confirmation, passing along the same info and purchase
			// callback so the flow can continue there.
			GameObject avatarBuyConfirm = GameObjectFactory.Create ("Game/Main/Shop/Prefab/ShopAvatarBuyConfirm", SceneConstant.UIContainer.transform);
			ShopAvatarBuyConfirm shopAvatarBuyConfirm = avatarBuyConfirm.GetComponent<ShopAvatarBuyConfirm> ();
			shopAvatarBuyConfirm.SetData (avatarBuyInfo);
			shopAvatarBuyConfirm.buyBtnClickHandler = this.buyBtnClickHandler;

			base.CloseButtonOnClickHandler ();
		}

		/// <summary>
		/// cost is the player's balance and jacketCost the item price; a click listener is attached
		/// only when the balance covers the price, otherwise the button is disabled and its overlay
		/// shown.
		/// </summary>
		private void SetButton(int cost, int jacketCost, Button button, bool isCoin, GameObject NotActive)
		{
			if (cost >= jacketCost) {
				button.onClick.AddListener (delegate{BuyButtonOnClickHandler (isCoin);});
				NotActive.SetActive (false);
			} else {
				button.enabled = false;
				NotActive.SetActive (true);
			}
		}

		public void SetData(BELAvatarCheckMaterial avatarCheckMaterial){
			BELAvatarBuyInfo info = new BELAvatarBuyInfo();
			info.avatarMaterial = avatarCheckMaterial.avatarMaterial;
			info.itemShop = avatarCheckMaterial.mItemShop;
			SetData (info);
		}

		public void SetData(BELAvatarBuyInfo avatarInfo)
		{
			avatarBuyInfo = avatarInfo;
			tryonPlayerItem = new PlayerItem ();
			tryonPlayerItem.m_avatar_material_id = avatarBuyInfo.avatarMaterial.id;
			tryonPlayerItem.num = 1;
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Avatar.ToString(), avatarInfo.avatarMaterial.image_resource_name, itemImage);
			ptValue.text = NumberFormat.NumberThreeSprite(avatarBuyInfo.avatarMaterial.avatar_point);

			// The total includes the try-on item, so the bracketed texts below show the gain over
			// the player's current totals.
			int totalAvatarPoint = GetTryOnTotalAvatarPoint (tryonPlayerItem);
			// Attack preview is the selected character's skill point plus the capped avatar point
			// total.
			int yellPoint = (PlayerDataGetter.GetCurrentSelectedPlayerCharacter().GetSkillPoint() + totalAvatarPoint);
			
			yell.text = NumberFormat.NumberThreeSprite(totalAvatarPoint);
			attack.text = NumberFormat.NumberThreeSprite(yellPoint);
			yellChange.text = "(+" + NumberFormat.NumberThreeSprite(totalAvatarPoint - PlayerDataGetter.GetTotalAvatarPoint()) + ")";
			attackChange.text = "(+" + NumberFormat.NumberThreeSprite(yellPoint - PlayerDataGetter.GetCurrentAttackPoint()) + ")";

			ShowBuyBtnAndPayment();
			avatarInUsingList = PlayerDataGetter.GetUsingPlayerAvatarItem ();
			ShowAvatarPhoto();
		}

		private void ShowAvatarPhoto()
		{
			// Deep copy so setting the preview's items does not change the shared
			// PlayerAvatarData.avatarData.
			AvatarData avatarImageJsonSources = DeepCopyHelper.DeepCopy<AvatarData>(PlayerAvatarData.avatarData);
			AvatarInUsingListAdd(tryonPlayerItem);
			avatarImageJsonSources.SetPlayerItems (avatarInUsingList);

			Dictionary<int, string> layers = new Dictionary<int, string>();
			foreach(KeyValuePair<int, string> layer in avatarImageJsonSources.GetAvatarLayerDictionary())
			{
				// Keeps only layers whose key lies in 300..1900 inclusive for the thumbnail.
				if(300 <= layer.Key && layer.Key <= 1900)
				{
					layers.Add(layer.Key, layer.Value);
				}
			}
			AvatarImage.CreateThumbnail(layers, avatarContainer);
		}

		private void BuyButtonOnClickHandler(bool isPayCoin)
		{
			SoundControll.getInstance().CreateSound("tap", null, null);

			// Blocks when already at the cap or when adding add_num times buyCount would pass it;
			// e.g. 98 owned, cap 100, add_num 1, buyCount 3 gives 101, which shows the
			// full-package notice and closes.
			if (packageSpace == packageLimitSpace || (packageSpace + (avatarBuyInfo.itemShop.add_num * buyCount) > packageLimitSpace)) {
				ShowFullPackage ();
				Destroy(this.gameObject);
				return;
			}

			GameObject sellCurrencyConfirm = GameObjectFactory.Create("Game/Main/Shop/Prefab/ShopSellCurrencyConfirm", SceneConstant.UIContainer.transform);
			ShopSellCurrencyConfirm shopSellCurrencyConfirm = sellCurrencyConfirm.GetComponent<ShopSellCurrencyConfirm>();
			shopSellCurrencyConfirm.buyBtnClickHandler = this.buyBtnClickHandler;

			int paymentPrice;
			if(isPayCoin)
				paymentPrice = avatarBuyInfo.itemShop.coin_price;
			else
				paymentPrice = avatarBuyInfo.itemShop.money_price;
			// Recomputes affordability for the chosen currency and passes it on, since the confirm
			// dialog receives it as a flag.
			isBuyBtnCanClick = paymentPrice <= (isPayCoin ? player.coin : player.money);
			shopSellCurrencyConfirm.SetData(avatarBuyInfo, isBuyBtnCanClick, isPayCoin, paymentPrice);
			Destroy(this.gameObject);
		}

		private void ShowBuyBtnAndPayment()
		{
			BuyButtonCreate(coinBuyConfirmBtn, coinNotActive, coinCostImageContainer, coinCostText, avatarBuyInfo.itemShop.coin_price);
			BuyButtonCreate(moneyBuyConfirmBtn, moneyNotActive, moneyCostImageContainer, moneyCostText, avatarBuyInfo.itemShop.money_price);
		}

		private void BuyButtonCreate(Button buyConfirmBtn, GameObject NotActive, GameObject CostImageContainer, Text costText, int price)
		{
			// A price of zero or less means that currency is not offered, so the button and its
			// cost icon are hidden.
			if(price > 0)
			{
				buyConfirmBtn.gameObject.SetActive(true);
				costText.text = price.ToString();
		
				BuyButtonSetActive(buyConfirmBtn, NotActive);
			}
			else
			{
				buyConfirmBtn.gameObject.SetActive(false);
				CostImageContainer.SetActive(false);
			}
		}

		private void BuyButtonSetActive(Button buyConfirmBtn, GameObject NotActive)
		{
			// The button reference decides which currency is checked: the coin button compares
			// coin_price with coins, any other button compares money_price with money.
			if (buyConfirmBtn == coinBuyConfirmBtn ? avatarBuyInfo.itemShop.coin_price <= player.coin : avatarBuyInfo.itemShop.money_price <= player.money)
			{
				buyConfirmBtn.gameObject.GetComponent<Button>().enabled = true;
				isBuyBtnCanClick = true;
				NotActive.SetActive(false);
			}
			else
			{
				buyConfirmBtn.gameObject.GetComponent<Button>().enabled = false;
				isBuyBtnCanClick = false;
				NotActive.SetActive(true);
			}
		}

		private void OnDestroy()
		{
			// Removes the listeners SetButton added so no click reaches a destroyed dialog.
			coinBuyConfirmBtn.onClick.RemoveAllListeners();
			moneyBuyConfirmBtn.onClick.RemoveAllListeners();
		}

		private void AvatarInUsingListAdd(PlayerItem playerItem)
		{
			// Walks backwards so removing an entry does not skip the next one; any equipped item
			// sharing a layer index with the new item is dropped, then the new item is appended.
			for (int i = avatarInUsingList.Count - 1; i >= 0; i--)
			{
				PlayerItem checkPlayerItem = avatarInUsingList[i];
				if (checkPlayerItem.MAvatarMaterial.LayerIndexList.Intersect(playerItem.MAvatarMaterial.LayerIndexList).ToArray().Length > 0)
				{
					avatarInUsingList.Remove(checkPlayerItem);
				}
			}

			avatarInUsingList.Add(playerItem);
		}

		/// <summary>
		/// Sums avatar points over owned avatar items plus the given item, taking the highest-point
		/// pieces first until AVATAR_MAX_EQUIPMENT_NUM pieces are counted.
		/// </summary>
		public static int GetTryOnTotalAvatarPoint(PlayerItem playerItem)
		{
			Dictionary<int, PlayerItem> playerItemDic = PlayerDataGetter.GetPlayerItemDictionary();
			List<PlayerItem> list = new List<PlayerItem>();
			foreach(KeyValuePair<int, PlayerItem> kvp in playerItemDic)
			{
				// Entries with material id 0 are not avatar items and are skipped.
				if(kvp.Value.m_avatar_material_id == 0)
					continue;
				list.Add(kvp.Value);
			}
			list.Add(playerItem);

			// Sorts by avatar_point descending so the cap keeps the most valuable pieces.
			list.Sort(delegate(PlayerItem a, PlayerItem b)
			          {
				return b.MAvatarMaterial.avatar_point - a.MAvatarMaterial.avatar_point;
			});

			int result = 0;
			int haveNum = 0;
			int maxGetNum = Constants.AVATAR_MAX_EQUIPMENT_NUM;

			foreach(PlayerItem pi in list)
			{
				int num = pi.num;
				// Trims the last counted item to fit the cap; with a cap of 3, items worth 50 x2,
				// 40 x2 and 30 x1 give 100, then 40 x1 for 140, and the loop stops.
				if (haveNum + pi.num > maxGetNum)
				{
					num -= (haveNum + pi.num) - maxGetNum;
				}

				result += num * pi.MAvatarMaterial.avatar_point;
				haveNum += num;
				if (haveNum >= maxGetNum)
					break;
			}
			return result;
		}
	}
}
