/*
 * Builds a layered avatar picture from numbered layers, where each key sets a draw order and each
 * value names a sprite in the Avatar asset bundle. Each build first returns the current layer
 * images to a stack pool. It then fills a fresh key-to-image map from pooled or newly made images,
 * and finally reorders them so lower keys sit behind higher ones. Key 100 goes to a separate
 * background image instead of the map. The thumbnail and character-change entry points run the
 * same build and then scale the mask or fade one layer.
 */
using System.Collections.Generic;
using DG.Tweening;
using Game.Common.Assetbundle;
using Game.Common.Factory;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Game.Common.MyAvatarImage
{
    public class AvatarPhoto : MonoBehaviour
    {
        /// <summary>
        /// アバターのレイヤーが入っているリスト.ソート用に使う
        /// </summary>
        Dictionary<int, Image> avatarImageList = new Dictionary<int, Image>();

        /// <summary>
        /// アバターの背景
        /// </summary>
        public Image avatarBg;

        public Image avatarBackgroudLayer;

        /// <summary>
        /// 画像を再利用するためのプール
        /// </summary>
        Stack<Image> imagePool = new Stack<Image>();

        public GameObject mask;

        public RectTransform avatarMain;

        /// <summary>
        /// AvatarDataからアバターの画像を作る
        /// </summary>
        /// <param name="avatarData"></param>
        public void Create(AvatarData avatarData)
        {
            var avatarDataDetailDictionary = avatarData.GetAvatarLayerDictionary();
            Create(avatarDataDetailDictionary);
        }

        /// <summary>
        /// アバターの範囲作成
        /// </summary>
        /// <param name="avatarData"></param>
        /// <param name="low"></param>
        /// <param name="high"></param>
        public void CreateLimitedRangeLayer(AvatarData avatarData, int low, int high)
        {
            var d = new Dictionary<int, string>();
            foreach (var pair in avatarData.GetAvatarLayerDictionary())
            {
                // Both bounds are inclusive: with low 200 and high 1000, keys 200 and 1000 are
                // kept and 1600 is dropped.
                if (pair.Key >= low && pair.Key <= high)
                {
                    d.Add(pair.Key, pair.Value);
                }
            }

            // Unlike the full Create, no extra layer 400 is added here; if key 100 falls inside
            // the range it still loads into the background image.
            ResetavatarImageList();
            AddAvatarLayer(d);
            SortImageListDisplay();
        }

        /// <summary>
        /// アバターデータをもとにアバターの立ち絵をセットする
        /// </summary>
        /// <param name="avatarDataDetailDictionary"></param>
        public void Create(Dictionary<int, string> avatarDataDetailDictionary)
        {
            
            ResetavatarImageList();
            AddAvatarLayer(avatarDataDetailDictionary);
            // Adds a layer keyed 400 that shows the AvatarLayer prefab sprite, because no resource
            // name is passed; the input must not already hold key 400, since Dictionary.Add throws
            // on a duplicate key.
            AddAvatarLayer(400);

            SortImageListDisplay();
        }

        private void AddAvatarLayer(Dictionary<int, string> avatarDataDetailDictionary)
        {
            // Keys are visited in ascending order, so pooled images are taken and named in draw
            // order.
            var layerKeyList = avatarDataDetailDictionary.OrderBy(pair => pair.Key);
            foreach (var layer in layerKeyList)
            {
                // Key 100 loads into avatarBackgroudLayer and gets no pooled image, so it never
                // takes part in the sort or the pool.
                if (layer.Key == 100)
                {
                    gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Avatar.ToString(), layer.Value, avatarBackgroudLayer);
                }
                else
                {
                    AddAvatarLayer(layer.Key, layer.Value);
                }
            }
        }

        /// <summary>
        /// アバター画像に指定の番号のレイヤーを追加
        /// no_player_avatarか足りないレイヤーはAvatarLayerのプレハブを使う
        /// </summary>
        /// <param name="layerIndex"></param>
        private void AddAvatarLayer(int layerIndex, string resourceName = null)
        {
            var imageObject = GetImageObject();
            if (resourceName != null)
            {
                // The sprite is loaded through a new AssetBundleSpriteSetter component added to
                // this object, which targets the pooled image.
                gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Avatar.ToString(), resourceName, imageObject);
            }
            else
            {
                imageObject.sprite = PrefabImage.Get("Game/Main/Avatar/Prefab/AvatarLayer");
            }
            
            imageObject.gameObject.name = layerIndex.ToString();

            avatarImageList.Add(layerIndex, imageObject);
        }

        private void SortImageListDisplay()
        {
            int count = 0;

            foreach (var pair in avatarImageList.OrderBy(pair => pair.Key))
            {
                // Sibling order sets uGUI draw order, so the lowest key is drawn first and the
                // highest on top; keys 200, 400 and 1600 get indices 0, 1 and 2.
                pair.Value.transform.SetSiblingIndex(count);
                count++;
            }
        }

        /// <summary>
        /// 使われていない画像のGameObjectを返す.
        /// 全部使われているならプールから持ってくる
        /// </summary>
        /// <returns></returns>
        private Image GetImageObject()
        {
            //使われていない画像がない
            if (imagePool.Count <= 0)
            {
                // With an empty pool, a fresh AvatarLayer prefab is made under avatarMain at its
                // origin and sized to avatarMain's current sizeDelta.
                var avatarPhotoLayer = GameObjectFactory.Create("Game/Main/Avatar/Prefab/AvatarLayer", Vector2.zero, avatarMain.sizeDelta, Vector3.one, avatarMain.transform);
                return avatarPhotoLayer.GetComponent<Image>();
            }

            var image = imagePool.Pop();

            image.gameObject.SetActive(true);
            return image;
        }

        /// <summary>
        /// オブジェクトの中にあるイメージをリセットする
        /// </summary>
        private void ResetavatarImageList()
        {
            //イメージを非表示にするだけで後から可視化できる
            foreach (var pair in avatarImageList)
            {
                // Deactivating keeps the object alive for reuse instead of destroying it.
                pair.Value.gameObject.SetActive(false);
                imagePool.Push(pair.Value);
            }

            // Only avatarBg is blanked below; avatarBackgroudLayer keeps whatever sprite key 100
            // last loaded.
            this.avatarImageList = new Dictionary<int, Image>();

            //背景を削除
            avatarBg.sprite = null;
        }

        public void CharacterChange(AvatarData avatarData)
        {
            Create(avatarData);
            // The indexer throws if the built avatar has no layer 1600, so the data passed in must
            // contain that key.
            var image = avatarImageList[1600];
            // The layer starts fully transparent, and DOTween then fades its alpha to 1 over half
            // a second.
            image.color = new Color(1, 1, 1, 0);
            image.DOFade(1, 0.5f);
        }

        /// <summary>
        /// 比較検討用に縮小可能なアバター作成
        /// </summary>
        public void CreateThumbnail(AvatarData avatarData, Vector2 vector2)
        {
            Create(avatarData);
            ThumbnailInit(vector2);
        }

        public void CreateThumbnail(Dictionary<int,string> avatarData, Vector2 vector2)
        {
            Create(avatarData);
            ThumbnailInit(vector2);
        }


        private void ThumbnailInit(Vector2 vector2)
        {
            // Both the Mask and its Image are switched on, because uGUI's Mask clips by the
            // graphic on the same object.
            mask.GetComponent<Mask>().enabled = true;
            mask.GetComponent<Image>().enabled = true;
            RectTransform rectTransform = mask.GetComponent<RectTransform>();
            // Scales the mask so its size matches the one requested: a 450 by 450 mask with
            // vector2 (225, 225) gets 0.5 on x and y, while z stays 1.
            mask.transform.localScale = new Vector3(vector2.x / rectTransform.sizeDelta.x, vector2.y / rectTransform.sizeDelta.y, 1);
            // Recentres the mask on its anchor.
            rectTransform.anchoredPosition3D = new Vector3(0, 0);
        }

        public void ShowAvatarBg(bool isShow)
        {
            avatarBg.gameObject.SetActive(isShow);
        }

    }
}
