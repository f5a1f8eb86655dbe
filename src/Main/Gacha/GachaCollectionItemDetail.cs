/*
 * Detail popup for one gacha collection item. SetData, called by the creator right after
 * instantiation, loads the avatar image and rarity icon from asset bundles and fills the title,
 * formatted points and category. It shows the head image only for bonus items. Start hooks the
 * close button, which plays a cancel sound and destroys the popup, and OnDestroy unhooks it.
 */
using UnityEngine;
using Game.Common.GlobalData;
using Game.Common.View;
using Game.Common.Factory;
using Game.Common.Data;
using Game.Common.Language;
using Game.Common.Api.Model;
using Game.Util;
using Game.Common.Scene;
using Game.Common.Assetbundle;
using UnityEngine.UI;
using Game.Main.Menu;
using Game.Common.Sound;

namespace Game.Main.Gacha
{
    public class GachaCollectionItemDetail : MonoBehaviour
    {

        public Image itemImage;

        public Image headImage;

        public Text itemTitle;

        public Text ptValue;

        public Image iconDetailImage;

        public Image onlySuitImage;

        public Button closeBtn;

        public Text categoryText;

        private BELGachaCollectionMeterial gachaCollectionMeterial;

        // Use this for initialization
        void Start()
        {
            closeBtn.onClick.AddListener(CloseBtnClickHandler);
        }

        public void SetData(BELGachaCollectionMeterial gachaCollectionMeterial)
        {
            this.gachaCollectionMeterial = gachaCollectionMeterial;

            // Each image gets its own AssetBundleSpriteSetter component, added at call time, to
            // load its sprite.
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Avatar.ToString(), gachaCollectionMeterial.avatarMaterial.image_resource_name, itemImage);

            itemTitle.text = gachaCollectionMeterial.avatarMaterial.title;

            ptValue.text = NumberFormat.NumberThreeSprite(gachaCollectionMeterial.avatarMaterial.avatar_point);

            headImage.gameObject.SetActive(gachaCollectionMeterial.isBonus);
            // The rarity id is cast to RarityType and formatted by its enum name between reality_
            // and -s; an id with no named member formats as its number.
            string iconName = "reality_" + (RarityType)gachaCollectionMeterial.avatarMaterial.m_avatar_material_rarity_id + "-s";
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Common.ToString(), iconName, iconDetailImage);

            categoryText.text = MasterData.GetAvatarCategoryName(gachaCollectionMeterial.avatarMaterial.item_type);
        }

        private void CloseBtnClickHandler()
        {
            SoundControll.getInstance().CreateSound("cancel", null);

            Destroy(gameObject);
        }

        void OnDestroy()
        {
            closeBtn.onClick.RemoveListener(CloseBtnClickHandler);
        }
    }
}
