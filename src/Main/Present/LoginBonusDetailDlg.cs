/*
 * Shows the details of one login bonus reward. SetData picks which of two images to show, starts
 * loading its sprite from an asset bundle, and fills the day title, name and description. Plain
 * items load into bonusImage from the Item bundle. Avatar materials load into bonusImageAvatar
 * from a bundle chosen by the material's item_type. The OK button only plays a sound and calls
 * okButtonClick, leaving closing to whoever assigned the delegate, as LoginBonusItemScript does.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Scene;
using Game.Common.Sound;
using UnityEngine;
using UnityEngine.UI;
namespace Game.Main.Present
{
    public class LoginBonusDetailDlg : MonoBehaviour
    {
        public Image bonusImage;
        public Image bonusImageAvatar;
        public Text title;
        public Text name;
        public Text description;
        public Button okBtn;

        public OKButtonClickDelegate okButtonClick;
        public delegate void OKButtonClickDelegate();
        private void Start()
        {
            okBtn.onClick.AddListener(OKButtonOnClickHandler);
        }

		public void SetData(BELLoginBonusInfo bonusInfo){
            Debuger.Log("image resource name :" + bonusInfo.reward_sourcename);
            // The item id takes precedence, so a reward with both ids set is shown as an item.
            // With neither id set, no sprite is loaded and both images keep their prefab state.
            if(bonusInfo.rewardDetail.m_item_id != 0){
                bonusImage.gameObject.SetActive(true);
                bonusImageAvatar.gameObject.SetActive(false);
                // Each sprite request adds a fresh AssetBundleSpriteSetter component to this
                // object.
                gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), bonusInfo.reward_sourcename, bonusImage);
            } else if (bonusInfo.rewardDetail.m_avatar_material_id != 0) {
                bonusImage.gameObject.SetActive(false);
                bonusImageAvatar.gameObject.SetActive(true);
                MAvatarMaterial avatarMaterial= GlobalData.MasterData.GetMAvatarMaterial(bonusInfo.rewardDetail.m_avatar_material_id);
                // Maps six item_type codes to bundle names. Any other code loads nothing, leaving
                // bonusImageAvatar visible with whatever sprite it already had.
                switch (avatarMaterial.item_type)
                {
                    case 112:
                        {
                             SetItemImage(AssetBundleName.Make, avatarMaterial.image_resource_name);
                             break;
                             
                        } 
                    case 11:
                        {
                             SetItemImage(AssetBundleName.Face, avatarMaterial.image_resource_name);
                             break;
                             
                        } 
                    case 111:
                        {
                             SetItemImage(AssetBundleName.Body, avatarMaterial.image_resource_name);
                             break;
                        } 
                    case 110:
                        {
                             SetItemImage(AssetBundleName.Logo, avatarMaterial.image_resource_name);
                             break;
                        } 
                    case 109:
                        {
                             SetItemImage(AssetBundleName.Effect, avatarMaterial.image_resource_name);
                             break;
                        } 
                    case 16:
                        {
                             SetItemImage(AssetBundleName.Background, avatarMaterial.image_resource_name);
                             break;
                        } 
                }
            }
            // login_num fills the first placeholder of the localized title format.
            title.text = string.Format(LanguageJP.PRESENT_LOGINBONUS_ITEMDETAIL_TITLE, bonusInfo.login_num);
			name.text = bonusInfo.reward_name;
			description.text = bonusInfo.reward_description;
        }
        /// <summary>
        /// Always targets bonusImageAvatar, never bonusImage.
        /// </summary>
        private void SetItemImage(AssetBundleName type,string sourcName)
        {
            this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(type.ToString(), sourcName, bonusImageAvatar);
        }
        private void OKButtonOnClickHandler()
        {
            SoundControll.getInstance().CreateSound("enter");
            // Null when no opener assigned it; then the click only plays the sound.
            if (okButtonClick != null)
            {
                okButtonClick();
            }
        }

        private void Update()
        {

        } 

        void OnDestroy()
        {
            okBtn.onClick.RemoveListener(OKButtonOnClickHandler);
        }

    }
}
