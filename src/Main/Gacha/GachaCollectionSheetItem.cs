/*
 * One cell of the collection grid. SetData picks the SR or R frame from isSuperRare, loads the
 * material image into both itemImage and itemCover, and greys out the frame and image when the
 * player does not own the item. A pointer click opens a GachaCollectionItemDetail under the UI
 * container with the same material.
 */
using UnityEngine;
using DG.Tweening;
using Game.Common.GlobalData;
using Game.Common.Factory;
using Game.Common.Data;
using Game.Common.Api.Model;
using Game.Util;
using Game.Common.Scene;
using Game.Common.Assetbundle;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Game.Main.Gacha
{
    public class GachaCollectionSheetItem : MonoBehaviour, IPointerClickHandler
    {
        public Image itemImage;

        public Image itemCover;

        public Image itemBg;

        [HideInInspector]
        public bool isSuperRare = false;

        private BELGachaCollectionMeterial gachaCollectionMeterial;

        public void SetData(BELGachaCollectionMeterial gachaCollectionMeterial)
        {
            this.gachaCollectionMeterial = gachaCollectionMeterial;

            if (isSuperRare == true)
            {
                itemBg.sprite = PrefabImage.Get("Game/Main/Gacha/Prefab/Image/frame_CS_SR");
            }
            else
            {
                itemBg.sprite = PrefabImage.Get("Game/Main/Gacha/Prefab/Image/frame_CS_R");
            }

            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Avatar.ToString(), gachaCollectionMeterial.avatarMaterial.image_resource_name, itemImage);
            gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Avatar.ToString(), gachaCollectionMeterial.avatarMaterial.image_resource_name, itemCover);

            // The 0.5 grey tint halves each color channel; owned items keep their prefab colors,
            // and itemCover is never tinted.
            if (gachaCollectionMeterial.isOwn == false)
            {
                itemBg.color = new Color(0.5f, 0.5f, 0.5f, 1);

                itemImage.color = new Color(0.5f, 0.5f, 0.5f, 1);
            }
        }

        /// <summary>
        /// Each click creates a new detail popup, so repeated clicks stack several popups.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            GameObject dialog = GameObjectFactory.Create("Game/Main/Gacha/Prefab/GachaCollectionItemDetail", SceneConstant.UIContainer.transform);
            GachaCollectionItemDetail gachaCollectionItemDetail = dialog.GetComponent<GachaCollectionItemDetail>();
            gachaCollectionItemDetail.SetData(gachaCollectionMeterial);
        }
    }
}
