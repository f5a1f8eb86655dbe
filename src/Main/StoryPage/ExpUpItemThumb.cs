/*
 * Shows one player item as a clickable thumbnail. SetData stores the item, loads its sprite from
 * the Item bundle, greys it out when none are owned, and writes the name and count. A pointer
 * click passes this GameObject to itemClick, and the receiver reads the item through the
 * playerItem field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game.Common.Factory;
using Game.Common.Api;
using Game.Common.Scene;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Delegate;
using Game.Common.Popup;
using Game.Common.Language;
using Game.Main.Status;
using Game.Util;

namespace Game.Main.StoryPage
{
    public class ExpUpItemThumb : MonoBehaviour, IPointerClickHandler
    {

        public Image selectImage;

        public Image itemImage;
        public Text itemName;
        public Text itemNum;

        /// <summary>
        /// Public so the itemClick receiver can read the clicked item from the GameObject it gets.
        /// </summary>
        [HideInInspector]   // Player's item model.
        public BELPlayerItem playerItem;

        private Vector3 targetPos = Vector3.zero;

        private Vector3 direction;

        // 代理の宣言　ここから
        public delegate void ItemClickDelegate(GameObject go);
        public ItemClickDelegate itemClick;
        // 代理の宣言　ここまで

        // Update the infomation from the item model on the object's renderer.
        public void SetData(BELPlayerItem playerItem)
        {
            this.playerItem = playerItem;
            gameObject.AddComponent<Common.Assetbundle.AssetBundleSpriteSetter>().
                CreateSprite(Common.Assetbundle.AssetBundleName.Item.ToString(), playerItem.item.image_resource_name, itemImage);

            // Zero or negative counts darken the image to half brightness; the color is never
            // reset for a positive count, so an earlier grey would remain.
            if (playerItem.num <= 0)
            {
                itemImage.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            }

            itemName.text = playerItem.item.name;
            
            itemNum.text = playerItem.num.ToString();
        }

        public void OnPointerClick(PointerEventData eventData)
        {

            // Clicks are ignored when no handler is set.
            if (itemClick != null)
            {
                // 代理の呼ぶ
                itemClick(this.gameObject);
            }

        }

    }
}
