/*
 * Fills a login bonus popup and closes it on confirm. SetData looks up the reward detail by the
 * bonus's reward id and writes the title with the login count, the name and the description. It
 * then shows one of two images and loads its sprite from an asset bundle. BonusBtnConfirm plays a
 * sound, calls the optional okBtnClick callback and destroys the popup.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Assetbundle;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Bonus
{
	public class PlayerLoginBonus : MonoBehaviour 
	{
		public delegate void OkBtnClickDelegate();
		//アイテムの画像
		public Image resourceImageName;
		
		public Image bonusImageAvatar;
		
		public Text title;
		
		public Text description;
		
		public Text bonusName;
		
		public OkBtnClickDelegate okBtnClick;


		public void SetData(LoginBonus loginBonus)
		{
			MRewardDetail rewardDetail = MasterData.GetRewardDetai(loginBonus.m_reward_id);

			title.text = string.Format(LanguageJP.PRESENT_LOGINBONUS_ITEMDETAIL_TITLE, loginBonus.login_num);
			
			bonusName.text = loginBonus.name;

			description.text = loginBonus.description;

	
			// Item rewards are checked first, and an item id of 0 falls through to the avatar
			// material. A detail with both ids at 0 leaves both images as they were.
			if(rewardDetail.m_item_id != 0)//アイテムなら
			{
				resourceImageName.gameObject.SetActive(true);
				
				bonusImageAvatar.gameObject.SetActive(false);

				gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), loginBonus.image_resource_name, resourceImageName);
			}else if(rewardDetail.m_avatar_material_id != 0)//アバターマテリアルなら
			{
				resourceImageName.gameObject.SetActive(false);
				
				bonusImageAvatar.gameObject.SetActive(true);

				MAvatarMaterial avatarMaterial = MasterData.GetMAvatarMaterial(rewardDetail.m_avatar_material_id);
				
				gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Avatar.ToString(), avatarMaterial.image_resource_name, bonusImageAvatar);
			}
		}
		
		public void BonusBtnConfirm()
		{
			SoundControll.getInstance().CreateSound("enter", null, null);
			
			
			// The callback runs before Destroy, which Unity defers to the end of the frame.
			if (okBtnClick != null) 
			{
				okBtnClick();
			}
			
			Destroy(gameObject);
		}
	}
}
