/*
 * Fills an avatar item's purchase confirmation from a BELAvatarCheckMaterial: item sprite, rarity
 * icon, owned mark, name and price. SetData is the only entry point, and each sprite request adds
 * a new setter component to this GameObject.
 */
using Game.Common;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;
using NumberFormat = Game.Util.NumberFormat;

namespace Game.Main.StoryPage
{

public class AvatarBuyConfirm : MonoBehaviour
{
	public Image itemImage;
	public Image topBg;
	public Image rareIcon;
	public Image iconOwn;
	public Image onlyIcon;
	public Text itemName;
	public Image unitIconImage;
	public Text cost;
	public Image unitText;
	public Text priceText;
	private BELAvatarCheckMaterial avatarCheck;

	public void SetData(BELAvatarCheckMaterial avatarCheck)
	{
		this.avatarCheck = avatarCheck;
		gameObject.AddComponent<AssetBundleSpriteSetter>().
			CreateSprite(AssetBundleName.Avatar.ToString(), avatarCheck.avatarMaterial.image_resource_name, itemImage);
		string sourcName = string.Empty;
		topBg.sprite = PrefabImage.Get("Game/Main/StoryPage/Prefab/Image/" + sourcName);
		// The message uses coins when coin_price is positive, otherwise money_price with the money
		// unit.
		if (avatarCheck.mItemShop.coin_price > 0) {
			priceText.text = string.Format(LanguageJP.STORYPAGE_AVATARCHECK_AVATARBUY_CONFIRMTEXT, NumberFormat.NumberThreeSprite(avatarCheck.mItemShop.coin_price) + LanguageJP.SHOP_MONEY_COIN);
		}
		else {
			priceText.text = string.Format(LanguageJP.STORYPAGE_AVATARCHECK_AVATARBUY_CONFIRMTEXT, NumberFormat.NumberThreeSprite(avatarCheck.mItemShop.money_price) + LanguageJP.SHOP_MONEY_MONEY);
		}

		// The enum name of the rarity id sits between "reality_" and "-s".
		string sourcName2 = "reality_" + (RarityType)avatarCheck.avatarMaterial.m_avatar_material_rarity_id + "-s";
		gameObject.AddComponent<AssetBundleSpriteSetter>().
			CreateSprite(AssetBundleName.Common.ToString(), sourcName2, rareIcon);
		iconOwn.gameObject.SetActive(avatarCheck.isOwn);
		itemName.text = avatarCheck.mItemShop.name;
		// Any non-zero coin price selects the coin icons; with coin 0 and money 300, the money
		// icons are loaded.
		if (avatarCheck.mItemShop.coin_price != 0) {
			gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(
				AssetBundleName.Common.ToString(),
				"coin_img",
				unitIconImage
			);
			gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(
				AssetBundleName.Common.ToString(),
				"unit_coin",
				unitText
			);
		}
		else {
			gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(
				AssetBundleName.Common.ToString(),
				"horo_img",
				unitIconImage
			);
			gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(
				AssetBundleName.Common.ToString(),
				"unit_horo",
				unitText
			);
		}

		// Uses the same non-zero test: with coin 0 and money 300, it shows the formatted 300.
		cost.text = NumberFormat.NumberThreeSprite(avatarCheck.mItemShop.coin_price != 0 ? avatarCheck.mItemShop.coin_price : avatarCheck.mItemShop.money_price);
	}

	/// <summary>
	/// Loads a sprite from the given bundle into itemImage through a new setter component.
	/// </summary>
	private void SetItemImage(AssetBundleName type, string sourcName)
	{
		gameObject.AddComponent<AssetBundleSpriteSetter>().
			CreateSprite(type.ToString(), sourcName, itemImage);
	}
}

}
