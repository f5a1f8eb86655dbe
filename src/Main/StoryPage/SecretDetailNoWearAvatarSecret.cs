/*
 * Bottom panel for a secret whose avatar the player owns but the character does not wear. SetData
 * shows the material's image and title, and sets avatarOwn from the player's items. It also shows
 * the shop price with matching currency icons. The edit button opens the avatar page as a stacked
 * view, then closes the parent dialog through closeParentClickHandler. Enabling the panel shows
 * the shared header.
 */
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Sound;
using Game.Common.Assetbundle;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Common.Api.Model;
using Game.Main.Gacha;

namespace Game.Main.StoryPage
{
	/// <summary>
	/// 隠しスレット「アバター未」
	/// </summary>
	public class SecretDetailNoWearAvatarSecret : MonoBehaviour
	{
		// アバター部分のアイコン表示
		public Image avatarImage;
		// 説明
		public Text avatarDescription;

		/// <summary>
		/// Active only when SetData finds an owned item with the secret's material id.
		/// </summary>
		public GameObject avatarOwn;

		// 購入時のコイン画像
		public Image coinIcon;

		// ダイアモンド画像
		public Text cost;

		// ユニットコイン画像
		public Image unitIcon;

		// 装備ボタン
		public Button avatarEditBtn;
		/// <summary>
		/// 閉じる親ボタン
		/// </summary>
		public delegate void CloseParentClick();

		/// <summary>
		/// 閉じる親ボタン
		/// </summary>
		public CloseParentClick closeParentClickHandler;

		#region
		/// <summary>
		/// 隠しスレット基本情報
		/// </summary>
		private MCharacterSecretInfo characterSecretInfo;

		/// <summary>
		/// アバター情報
		/// </summary>
		private MAvatarMaterial mAvatarMaterial;
		#endregion

		private void Start()
		{
			// Added once here and removed in OnDestroy.
			this.avatarEditBtn.onClick.AddListener(this.AvatarEditBtnClickHandler);
		}

		public void SetData(MCharacterSecretInfo characterSecretInfo)
		{
			this.characterSecretInfo = characterSecretInfo;

			mAvatarMaterial = MasterData.GetMAvatarMaterial(characterSecretInfo.m_avatar_material_id);
			// Precondition: the material needs a shop entry, because its price fields are read
			// below.
			MItemShop buyItem = MasterData.GetMItemShopByAvatarMaterialId(characterSecretInfo.m_avatar_material_id);

			// Same type-to-bundle mapping as the not-owned panel; an unlisted type leaves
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


			//アバター持たない場合
			//アバターを持っているかどうかのチェック
			Dictionary<int, PlayerItem> playerItemDictionary = PlayerDataGetter.GetPlayerItemDictionary();

			bool avatarbageSecret = false;
			foreach (KeyValuePair<int, PlayerItem> pair in playerItemDictionary)
			{
				PlayerItem item = pair.Value;
				// Same ownership test the parent dialog uses to choose this panel. An item id of 0
				// never matches, and num must be above zero.
				if (item.m_avatar_material_id != 0 && item.m_avatar_material_id == characterSecretInfo.m_avatar_material_id && item.num > 0)
				{
					avatarbageSecret = true;
					break;
				}
			}
			this.avatarOwn.SetActive(avatarbageSecret);

			//アバターの説明
			avatarDescription.text = mAvatarMaterial.title;

			//アバターの値段
			//コインはゴールドか
			if (buyItem.coin_price > 0)
			{
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "coin_img", this.coinIcon);
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_coin", this.unitIcon);
			}
			else
			{
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "horo_img", this.coinIcon);
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_horo", this.unitIcon);
			}

			// Shows the coin price when it is above zero, otherwise the money price.
			this.cost.text = Util.NumberFormat.NumberThreeSprite(buyItem.coin_price > 0 ? buyItem.coin_price : buyItem.money_price);
		}

		/// <summary>
		/// アイテムイメージセット
		/// </summary>
		/// <param name="type"></param>
		/// <param name="sourcName"></param>
		private void SetItemImage(AssetBundleName type, string sourcName)
		{
			// Adds a new AssetBundleSpriteSetter component on every call.
			this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(type.ToString(), sourcName, this.avatarImage);
		}

		/// <summary>
		/// アバターイベントへ導く
		/// </summary>
		private void AvatarEditBtnClickHandler()
		{
			//点击事件声音
			SoundControll.getInstance().CreateSound("tap", null, null);

			//跳转にアバ{ページ
			StackViewFactory.Create("Game/Main/Avatar/Prefab/Avatar", SceneConstant.sceneContainer.pageContainer,true);

			// The avatar page is created first; closing the parent then destroys this panel along
			// with it.
			if (this.closeParentClickHandler != null)
			{
				//父类的页面の关闭
				this.closeParentClickHandler();
			}
		}

		/// <summary>
		/// Runs when the instantiated panel becomes active, so the header is shown whenever this
		/// panel appears.
		/// </summary>
		void OnEnable()
		{
			// HEADERを表示
			SceneConstant.sceneContainer.header.Show();
		}

		private void OnDestroy()
		{
			// Pairs with the listener added in Start.
			this.avatarEditBtn.onClick.RemoveListener(this.AvatarEditBtnClickHandler);
		}
	}
}
