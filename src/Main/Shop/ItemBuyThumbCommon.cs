/*
 * Shared base for shop item thumbnails: it holds the name, description, image, buy button and
 * price UI that subclasses fill in. It also has a helper that loads the cost and unit sprites for
 * either coin or horo from the Common asset bundle.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Scroll;
using Game.Common.Api.Model;
using Game.Common.Api.BusinessEntities;
using Game.Common.MasterEntities;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Language;
using Game.Common.GlobalData;
using Game.Common;
using Game.Util;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Factory;
using Game.Common.Assetbundle;

namespace Game.Main.Shop
{
	public class ItemBuyThumbCommon : MonoBehaviour
	{
		public Text itemNameText;
		public Text itemDescriptionText;
		public Image itemImage;
		public Button itemBuyButton;
		public Text itemPriceText;

		/// <summary>
		/// Subclasses set this flag; no code in this base class reads it.
		/// </summary>
		protected bool isItemCanBuy;

		// 購入コストUI初期化
		protected void SetCurrencyImage(Image costImage, Image unitImage, bool isUsingCoin = true)
		{
			if(isUsingCoin) { // コインなら、ピンク色
				// Every call attaches two new AssetBundleSpriteSetter components to this
				// GameObject, one for each sprite, so calling it again adds more components.
				gameObject.AddComponent<Game.Common.Assetbundle.AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "coin_img", costImage);
				gameObject.AddComponent<Game.Common.Assetbundle.AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_coin", unitImage);
			} else { // ホロならオレンジ色
				gameObject.AddComponent<Game.Common.Assetbundle.AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "horo_img", costImage);
				gameObject.AddComponent<Game.Common.Assetbundle.AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), "unit_horo", unitImage);
			}
		}
	}
}
