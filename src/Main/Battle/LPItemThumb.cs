/*
 * Thumbnail for one player item in a list. SetData loads its image, name and count, and a click
 * passes this object to the itemClick delegate set by the owner.
 */
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Sound;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Main.Battle
{
    public class LPItemThumb : MonoBehaviour, IPointerClickHandler
    {
        public Image selectImage; // 選択効果に光り効果
        public Image itemImage; // アイテム画像
        public Text itemName; // アイテム名前
        public Text itemNum; // アイテムの数量
        [HideInInspector]
        public BELPlayerItem playerItem; // 対応するアイテムデータ
        public ItemClickDelegate itemClick; // アイテムクリック時に処理デリゲートメソッド
        private Vector3 direction;
        private Vector3 targetPos = Vector3.zero;

        /// <summary>
        /// APIで受取ったユーザーアイテムデータから、アイテム画像名セット
        /// </summary>
        /// <param name="playerItem">アイテムのデータ</param>
        public void SetData(BELPlayerItem playerItem)
        {
            this.playerItem = playerItem;
            // LPを所有していない場合は、グレー表示にしている
            this.gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Item.ToString(), playerItem.item.image_resource_name, itemImage);
            // A count of zero or less dims the image to half brightness; the thumbnail still
            // reacts to clicks.
            if (playerItem.num <= 0)
            {
                // Image横縦黒いにして処理する
                this.itemImage.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            }

            this.itemName.text = playerItem.item.name;
            this.itemNum.text = playerItem.num.ToString();
        }

        /// <summary>
        /// OnPointer時に、UIのon-clickメソッド
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks are ignored until a delegate is assigned.
            if(itemClick != null){
                itemClick(this.gameObject);
            }
        }

        public delegate void ItemClickDelegate(GameObject go);
    }
}
