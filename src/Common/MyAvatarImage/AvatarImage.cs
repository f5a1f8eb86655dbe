/*
 * Creates avatar pictures from the AvatarPhoto prefab. It hands either AvatarData or a ready layer
 * map to the prefab's AvatarPhoto component. Full-size creation spawns a 450 by 450 photo under
 * the given transform. Thumbnails spawn under a container and pass its sizeDelta so AvatarPhoto
 * can fit them to it. A photo already created can be redrawn in place with new data.
 */
using System.Collections.Generic;
using Game.Common.Factory;
using UnityEngine;

namespace Game.Common.MyAvatarImage
{
    /// <summary>
    /// AvatarPhotoのプレハブからアバター画像を作る
    /// </summary>
    public class AvatarImage
    {
        private const string AVATAR_PHOTO_PATH = "Game/Main/Avatar/Prefab/AvatarPhoto";

        public static GameObject Create(AvatarData avatarData, Transform transform)
        {
            GameObject avatarPhotoGameObject = CreateAvatarPhoto(transform);
            Create(avatarData, avatarPhotoGameObject);
            return avatarPhotoGameObject;
        }

        /// <summary>
        /// 作ってあるアバター画像を描き直す
        /// </summary>
        public static void Create(AvatarData avatarData, GameObject avatarPhotoGameObject)
        {
            // The prefab must carry an AvatarPhoto component; otherwise GetComponent returns null
            // and this call throws.
            avatarPhotoGameObject.GetComponent<AvatarPhoto>().Create(avatarData);
        }

        /// <summary>
        /// 遷移中に出すアバター
        /// </summary>
        public static GameObject CreateTransition(AvatarData avatarData, Transform transform)
        {
            // Gives the same result as Create.
            return Create(avatarData, transform);
        }

        /// <summary>
        /// 入れ物の大きさに縮めたアバター
        /// </summary>
        public static GameObject CreateThumbnail(AvatarData avatarData, GameObject container)
        {
            GameObject avatarPhotoGameObject = CreateAvatarPhoto(container.transform);
            avatarPhotoGameObject.GetComponent<AvatarPhoto>().CreateThumbnail(avatarData, container.GetComponent<RectTransform>().sizeDelta);
            return avatarPhotoGameObject;
        }

        public static GameObject CreateThumbnail(Dictionary<int, string> avatarLayerDictionary, GameObject container)
        {
            GameObject avatarPhotoGameObject = CreateAvatarPhoto(container.transform);
            avatarPhotoGameObject.GetComponent<AvatarPhoto>().CreateThumbnail(avatarLayerDictionary, container.GetComponent<RectTransform>().sizeDelta);
            return avatarPhotoGameObject;
        }

        private static GameObject CreateAvatarPhoto(Transform transform)
        {
            // Places the photo at the parent's origin with unit scale.
            return GameObjectFactory.Create(AVATAR_PHOTO_PATH, Vector2.zero, new Vector2(450, 450), Vector3.one, transform);
        }
    }
}
