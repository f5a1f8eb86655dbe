/*
 * Dialog for the reward dropped by a battle. It reads drop_m_reward_id from belResponse after
 * InstanceSet and looks up the reward detail. It then shows either an item or an avatar material
 * with its image, name and extra text. A non-zero item id takes precedence; when both ids are
 * zero, neither description panel is activated.
 */
using Game.Common.Assetbundle;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Battle
{
    public class ItemDropDlg : BattleDialogCommon
    {
        public GameObject dropItemDescription;
        public GameObject avatarItemDescription;

        public Image dropItemImage;
        public Text dropItemName;
        public Text dropItemDectription;

        public Text avatarYell;
        public Image avatarRarity;
        public Text avatarCategory;

        private MItem mItem;
        private MAvatarMaterial mAvatarMaterial;

        void Start(){
            // 画像と言葉のセット
            InstanceSet();

            int mRewardId = this.belResponse.API_INFO.drop_m_reward_id;
            MRewardDetail mReward = GlobalData.MasterData.GetMRewardDetailByMRewardId(mRewardId);

            // Each branch activates only its own description panel.
            if (0 != mReward.m_item_id)
            {
                // アイテム取得の時のセット
                dropItemDescription.SetActive(true);

                mItem = GlobalData.MasterData.GetMItem(mReward.m_item_id);

                this.itemPhoteSet(AssetBundleName.Item, mItem.image_resource_name);

                this.dropItemName.text = mItem.name;
                this.dropItemDectription.text = mItem.description;
            }
            else if (0 != mReward.m_avatar_material_id)
            {
                // アバター部品の時のセット

                avatarItemDescription.SetActive(true);

                mAvatarMaterial = GlobalData.MasterData.GetMAvatarMaterial(mReward.m_avatar_material_id);
                this.itemPhoteSet(AssetBundleName.Avatar, mAvatarMaterial.image_resource_name);

                this.dropItemName.text = mAvatarMaterial.title;
                // For avatar materials the avatar point and category name fill the extra labels in
                // place of a description.
                this.avatarYell.text = Util.StringUtils.NumberFormat(mAvatarMaterial.avatar_point);
                this.avatarCategory.text = GlobalData.MasterData.GetAvatarCategoryName(mAvatarMaterial.item_type);

                // The rarity id is cast to GlobalData.RarityType, and the member's name goes
                // between reality_ and -s. An id with no matching member yields its number
                // instead.
                string realityBg = "reality_" + (GlobalData.RarityType)mAvatarMaterial.m_avatar_material_rarity_id + "-s";
                this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), realityBg, avatarRarity);
            }
        }

        /// <summary>
        /// 写真のセット
        /// </summary>
        /// <param name="type"></param>
        /// <param name="itemName"></param>
        private void itemPhoteSet(AssetBundleName type, string itemName)
        {
            // Each call adds a new AssetBundleSpriteSetter component to this object to load the
            // sprite.
            this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(type.ToString(), itemName, dropItemImage);
        }
    }
}
