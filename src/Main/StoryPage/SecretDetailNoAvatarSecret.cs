/*
 * Bottom panel for a secret whose avatar the player does not own. SetData loads the avatar
 * material and its shop entry from master data and stores them in a BELAvatarCheckMaterial. It
 * then sets the image, title, currency icons and price. The buy button first checks the avatar
 * possession limit, then whether the price is covered: by coin plus free_coin, or by money. It
 * then opens the confirm popup with an active or an unclickable buy button. A confirmed buy sends
 * a shop request for one item. On success the header currency is updated, and OK calls
 * RefreshParent so the parent dialog rebuilds its bottom panel.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Api.BusinessEntities;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Main.Gacha;
using UnityEngine;
using UnityEngine.UI;


namespace Game.Main.StoryPage
{
	/// <summary>
	/// 隠しスレット「アバター開放」
	/// </summary>
	public class SecretDetailNoAvatarSecret : MonoBehaviour
	{
		// アバター部分のアイコン表示
		public Image avatarImage;
		// 説明
		public Text avatarDescription;

		// 購入時のコイン画像
		public Image coinIcon;

		// ダイアモンド画像
		public Text cost;

		// ユニットコイン画像
		public Image unitIcon;

		// 購入ボタン
		public Button avatarBuyBtn;

		/// <summary>
		/// The parent passes the secret back through this so it can rebuild the panel.
		/// </summary>
		public delegate void RefreshParentHandler(MCharacterSecretInfo characterSecretInfo);

		/// <summary>
		/// Set by the parent to its RefreshData, which destroys this panel and runs the parent's
		/// SetData again.
		/// </summary>
		public RefreshParentHandler RefreshParent;

		#region
		/// <summary>
		/// 隠しスレット基本情報
		/// </summary>
		private MCharacterSecretInfo characterSecretInfo;

		/// <summary>
		/// アバター情報
		/// </summary>
		private MAvatarMaterial mAvatarMaterial;

		/// <summary>
		/// アバターを購入する関連情報
		/// </summary>
		private BELAvatarCheckMaterial avatarBuy;
		#endregion

		/// <summary>
		/// 購入時のフレーム
		/// </summary>
		private GameObject buyConfirmPopup;

		private void Start()
		{
			this.avatarBuyBtn.onClick.AddListener(this.AvatarBuyBtnClickHankler);
		}


		public void SetData(MCharacterSecretInfo characterSecretInfo)
		{
			// A fresh purchase record on each SetData; the buy handlers read its shop entry later.
			avatarBuy = new BELAvatarCheckMaterial();


			this.characterSecretInfo = characterSecretInfo;

			mAvatarMaterial = MasterData.GetMAvatarMaterial(characterSecretInfo.m_avatar_material_id);
			// Precondition: the material needs a shop entry, because its price fields are read
			// below.
			MItemShop buyItem = MasterData.GetMItemShopByAvatarMaterialId(characterSecretInfo.m_avatar_material_id);

			//アバター画像セット
			avatarBuy.avatarMaterialId = characterSecretInfo.m_avatar_material_id;
			avatarBuy.avatarMaterial = mAvatarMaterial;
			avatarBuy.mItemShop = buyItem;

			// item_type picks the asset bundle for the image; a type not listed here leaves
			// avatarImage unchanged.
			switch (mAvatarMaterial.item_type)
			{
				//アバター化粧
				case 112: SetItemImage(AssetBundleName.Make, mAvatarMaterial.image_resource_name); break;
				//アバター顔
				case 11: SetItemImage(AssetBundleName.Face, mAvatarMaterial.image_resource_name); break;
				//アバター身体
				case 111: SetItemImage(AssetBundleName.Body, mAvatarMaterial.image_resource_name); break;
				//アバターニックネーム
				case 110: SetItemImage(AssetBundleName.Logo, mAvatarMaterial.image_resource_name); break;
				//アバターエフェクト
				case 109: SetItemImage(AssetBundleName.Effect, mAvatarMaterial.image_resource_name); break;
				//アバター背景
				case 16: SetItemImage(AssetBundleName.Background, mAvatarMaterial.image_resource_name); break;
			}

			avatarDescription.text = mAvatarMaterial.title;

			//アバターの値段
			//コインはゴールドか
			if (buyItem.coin_price > 0)
			{
			// A coin_price above zero means the avatar is priced in coins. Otherwise the money
			// price and its icons are used.
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "coin_img", this.coinIcon);
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_coin", this.unitIcon);
			}
			else
			{
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "horo_img", this.coinIcon);
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_horo", this.unitIcon);
			}

			// Example: coin_price 0 and money_price 300 shows 300, formatted by NumberThreeSprite.
			this.cost.text = Util.NumberFormat.NumberThreeSprite(buyItem.coin_price > 0 ? buyItem.coin_price : buyItem.money_price);
		}

		/// <summary>
		/// アイテムイメージセット
		/// </summary>
		/// <param name="type"></param>
		/// <param name="sourcName"></param>
		private void SetItemImage(AssetBundleName type, string sourcName)
		{
			// Each call adds a new AssetBundleSpriteSetter component that requests the named
			// sprite from the bundle for avatarImage.
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(type.ToString(), sourcName, this.avatarImage);
		}
			

		/// <summary>
		/// アイコン購入
		/// </summary>
		private void AvatarBuyBtnClickHankler()
		{
			//点击事件声音
			SoundControll.getInstance().CreateSound("tap", null, null);

			// The confirm content is instantiated with no parent, before the limit check.
			GameObject avatarBuyConfirm = GameObjectFactory.Instantiate("Game/Main/StoryPage/Prefab/AvatarBuyConfirm", null);
			AvatarBuyConfirm component = avatarBuyConfirm.GetComponent<AvatarBuyConfirm>();
			component.SetData(this.avatarBuy);

			//口座IDに遇äぎる
			int num = BELLocalPlayerData.GetPlayerAvatarPossessionNum();
			int avatar_material_limit_num = PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num;

			// At or above the limit, for example 200 owned with a limit of 200, the package-full
			// dialog is shown instead of the purchase popup.
			if (num >= avatar_material_limit_num)
			{
				GameObject packageFull = GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaShowPackageFull", SceneConstant.UIContainer.transform);
				GachaShowPackageFull gachaShowPackageFull = packageFull.GetComponent<GachaShowPackageFull>();
				gachaShowPackageFull.SetData(BELLocalPlayerData.GetPlayerAvatarPossessionNum(), PlayerDataGetter.GetPlayerAvatarLimit().avatar_material_limit_num);
				gachaShowPackageFull.ShowButton();

			}
			else
			{
				////ダーヤモンド、ゴールドチェック
				//解禁条件は必要な情報が足りるかどうか
				//ステータスは獲得する得ないか
				bool enough = false;
				Player player = PlayerDataGetter.GetPlayer();

				// Uses the same currency choice as the price display: coin plus free_coin against
				// coin_price, otherwise money against money_price.
				if (this.avatarBuy.mItemShop.coin_price > 0)
				{
					//ゴールドチェック
					if (player.coin + player.free_coin >= this.avatarBuy.mItemShop.coin_price)
					{
						enough = true;
					}
					else
					{
						enough = false;
					}
				}
				else
				{
					//ダーヤモンド
					if (player.money >= this.avatarBuy.mItemShop.money_price)
					{
						enough = true;
					}
					else
					{
						enough = false;
					}
				}

				if (enough)
				{
					// アバターを購入する
					this.buyConfirmPopup = PopupDlgController.Popup(LanguageJP.BUY_DLG_TITLE, avatarBuyConfirm, Vector2.zero,
						 Vector3.one, new System.Collections.Generic.List<ConfirmButton>(){
							new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.AVATAR_BUY, this.AvatarBuyComplete,false),
							new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.NO_BTN, null,true),
					});
				}
				else
				{
					// Not enough currency: the buy button is shown as NotClickBtn with no action.
					PopupDlgController.Popup(LanguageJP.BUY_DLG_TITLE, avatarBuyConfirm, Vector2.zero,
						 Vector3.one, new System.Collections.Generic.List<ConfirmButton>(){
							new ConfirmButton(ConfirmButtonType.NotClickBtn, LanguageJP.AVATAR_BUY,null,false),
							new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.NO_BTN, null,true),
					});
				}
			}

		}

		/// <summary>
		/// アバターを購入
		/// </summary>
		private void AvatarBuyComplete()
		{

			//新しくす
			BELShopBuyItemLogic request = this.gameObject.AddComponent<BELShopBuyItemLogic>();
			// Buys exactly one of the shop entry prepared in SetData.
			request.itemShopId = avatarBuy.mItemShop.id;
			request.buyNum = 1;
			request.functionDel = this.BuyAvatarFinish;
			request.launch = true;
		}

		/// <summary>
		/// アバターを購入成功後
		/// </summary>
		/// <param name="succeed"></param>
		/// <param name="obj"></param>
		private void BuyAvatarFinish(bool succeed, object obj)
		{
			// response is read only on success, where it carries the updated player.
			BELResponse response = obj as BELResponse;
			if (succeed)
			{
				//購入成功後、購入完成フレームを空ける
				string successTitle = LanguageJP.BUY_COMPLETE_TITLE;
				string successDetail = LanguageJP.EVENT_BUY_AVATAR_CHECKPOINT;

				PopupDlgController.Popup(successTitle, successDetail, new System.Collections.Generic.List<ConfirmButton>(){
				new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, RefreshData,true)
				}, false);

				//HEADD,ダイアモンド、ゴールド
				SceneConstant.sceneContainer.header.SetMoneyNum(response.UPDATE_INFO.player.money);
				// The header coin count is coin plus free_coin, matching the affordability check.
				SceneConstant.sceneContainer.header.SetCoinNum(response.UPDATE_INFO.player.coin + response.UPDATE_INFO.player.free_coin);
			}

			if (buyConfirmPopup != null)
			{
				// The confirm popup is destroyed whether or not the purchase succeeded.
				Destroy(buyConfirmPopup);
			}
		}

		/// <summary>
		/// 更新
		/// </summary>
		private void RefreshData()
		{
			if (this.RefreshParent != null)
			{
				// Hands back the same secret; the parent then destroys this panel and picks a new
				// one from the updated ownership.
				RefreshParent(this.characterSecretInfo);
			}
		}

		private void OnDestroy()
		{
			// Pairs with the listener added in Start.
			this.avatarBuyBtn.onClick.RemoveListener(this.AvatarBuyBtnClickHankler);
		}
	}
}
