/*
 * Static helpers that put an event-style avatar on screen. One instantiates the EventAvatarPhoto
 * prefab under a given transform and builds it from AvatarData; the other builds into an object
 * that already carries that component.
 */
using Game.Events.Avatar;
using UnityEngine;

using Game.Common.Factory;

namespace Game.Common.MyAvatarImage
{
    public class EventAvatarImage
    {

        /// <summary>
        /// ロビーで使ってるイベントタイプのアバター
        /// </summary>
        /// <param name="avatarData"></param>
        /// <param name="transform"></param>
        public static GameObject Create(AvatarData avatarData, Transform transform, bool isHalfSize = false)
        {
            
            Vector3 scale;
            // Half size scales all three axes by 0.5, so the 450 by 450 prefab shows at 225 by
            // 225.
            if (isHalfSize)
            {
                scale = new Vector3(0.5f, 0.5f, 0.5f);
            }
            else
            {
                scale = Vector3.one;
            }

            //生成するのはEventAvatarPhoto
            GameObject avatarPhotoGameObject = GameObjectFactory.Create("Game/Events/Avatar/Prefab/EventAvatarPhoto", Vector2.zero, new Vector2(450,450), scale, transform);
            EventAvatarPhoto avatarPhoto = avatarPhotoGameObject.GetComponent<EventAvatarPhoto>();
            avatarPhoto.Create(avatarData);
            return avatarPhotoGameObject;
        }

        public static void Create(AvatarData avatarData, GameObject avatarPhotoGameObject)
        {
            EventAvatarPhoto avatarPhoto = avatarPhotoGameObject.GetComponent<EventAvatarPhoto>();
            avatarPhoto.Create(avatarData);
        }
    }
}
