/*
 * Builds event avatar images from sets of avatar material ids. Every overload resolves body, face
 * and makeup image names through AvatarCharacterData.GetImageName, using the material images from
 * MasterData. Background, logo and effect use the first image's resource name, or an empty string
 * when their id is 0. The names are packed into MyAvatarData, the alias for
 * Game.Common.MyAvatarImage.AvatarData. All overloads except CreateEventAvatarTarget then create
 * the image with EventAvatarImage.Create under the given parent or this object's transform. The
 * EventCharacter and EventGuestPlayer versions first replace zero body, face and making ids with
 * the MEventCharacter master defaults and write them back into the passed object; the album save
 * and ranking versions use the ids as given.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Common.MyAvatarImage;
using Game.Events.Avatar;
using UnityEngine;
using MyAvatarData = Game.Common.MyAvatarImage.AvatarData;

namespace Game.Main.Avatar
{
    /// <summary>
    /// Stateless apart from its own transform, which serves as the default parent for created
    /// images.
    /// </summary>
    public class EventCreateAvatarManager : MonoBehaviour
    {


        public EventAvatarPhoto CreateEventAvatar(EventCharacter eventCharacter, bool isHaleSize,
            Transform parent = null)
        {
            GameObject avatarObj = null;

            // Master character data gives the default materials used when a slot is empty or, for
            // body and making, not owned.
            MEventCharacter mEventCharacter = MasterData.GetMEventCharacter(eventCharacter.m_event_character_id);
            // Body falls back to the master default when the id is 0 or the player holds none of
            // it. For example, body id 7 with num 0 in the player's items is replaced by the
            // master body id. The resolved id is written back into eventCharacter.
            eventCharacter.body_m_avatar_material_id = eventCharacter.body_m_avatar_material_id == 0
                || !IsExist(eventCharacter.body_m_avatar_material_id) ? mEventCharacter.body_m_avatar_material_id
                : eventCharacter.body_m_avatar_material_id;

            // Face falls back only when it is 0; ownership is not checked for this slot.
            eventCharacter.face_m_avatar_material_id = eventCharacter.face_m_avatar_material_id == 0
                ? mEventCharacter.face_m_avatar_material_id
                : eventCharacter.face_m_avatar_material_id;

            eventCharacter.making_m_avatar_material_id = eventCharacter.making_m_avatar_material_id == 0
                || !IsExist(eventCharacter.making_m_avatar_material_id) ? mEventCharacter.making_m_avatar_material_id :
                eventCharacter.making_m_avatar_material_id;

            string body = AvatarCharacterData.GetImageName(eventCharacter.m_event_character_id,
                MasterData.GetMAvatarMaterialImage(eventCharacter.body_m_avatar_material_id));

            string face = AvatarCharacterData.GetImageName(eventCharacter.m_event_character_id,
                 MasterData.GetMAvatarMaterialImage(eventCharacter.face_m_avatar_material_id));

            string makeup = AvatarCharacterData.GetImageName(eventCharacter.m_event_character_id,
                MasterData.GetMAvatarMaterialImage(eventCharacter.making_m_avatar_material_id));

            // Only the first entry of the material's image list is used for background, logo and
            // effect, and an id of 0 gives an empty name.
            string background = eventCharacter.background_m_avatar_material_id == 0 ? string.Empty :
                MasterData.GetMAvatarMaterialImage(eventCharacter.background_m_avatar_material_id)[0].image_resource_name;



            string logo = eventCharacter.logo_m_avatar_material_id == 0 ? string.Empty :
                MasterData.GetMAvatarMaterialImage(eventCharacter.logo_m_avatar_material_id)[0].image_resource_name;

            string effect = eventCharacter.effect_m_avatar_material_id == 0 ? string.Empty :
                MasterData.GetMAvatarMaterialImage(eventCharacter.effect_m_avatar_material_id)[0].image_resource_name;

            // The constructor takes effect before logo, so the locals are passed in that order
            // rather than the order they were built in.
            var avatarData = new MyAvatarData(body, face, makeup, background, effect, logo);

            // With no parent given, the image is placed under this manager's own object.
            if (parent == null)
            {
                avatarObj = EventAvatarImage.Create(avatarData, transform, isHaleSize);
            }
            else
            {

                avatarObj = EventAvatarImage.Create(avatarData, parent, isHaleSize);
            }

            // Returns the EventAvatarPhoto component of the created object rather than the object
            // itself.
            return avatarObj.GetComponent<EventAvatarPhoto>();
        }

        /// <summary>
        /// Scans every entry of the player's item dictionary for one with this material id and a
        /// count above 0. It returns true on the first match and false when none matches or the
        /// dictionary is empty.
        /// </summary>
        private bool IsExist(int m_avatar_materal_id)
        {
            var playerItem = PlayerDataGetter.GetPlayerItemDictionary();

            foreach (var item in playerItem)
            {
                var data = item.Value;
                if (data.m_avatar_material_id == m_avatar_materal_id && data.num > 0)
                    return true;

            }

            return false;
        }


        /// <summary>
        /// For guest players each of body, face and making falls back to the master default only
        /// when it is 0; ownership is not checked. The resolved ids are written back into
        /// guestPlayer.
        /// </summary>
        public EventAvatarPhoto CreateEventAvatar(EventGuestPlayer guestPlayer, bool isHaleSize,
            Transform parent = null)
        {
            GameObject avatarObj = null;

            MEventCharacter mEventCharacter = MasterData.GetMEventCharacter(guestPlayer.m_event_character_id);

            guestPlayer.body_m_avatar_material_id = guestPlayer.body_m_avatar_material_id == 0
                ? mEventCharacter.body_m_avatar_material_id
                : guestPlayer.body_m_avatar_material_id;

            guestPlayer.face_m_avatar_material_id = guestPlayer.face_m_avatar_material_id == 0
                ? mEventCharacter.face_m_avatar_material_id
                : guestPlayer.face_m_avatar_material_id;

            guestPlayer.making_m_avatar_material_id = guestPlayer.making_m_avatar_material_id == 0
                ? mEventCharacter.making_m_avatar_material_id
                : guestPlayer.making_m_avatar_material_id;

            string body = AvatarCharacterData.GetImageName(guestPlayer.m_event_character_id,
                MasterData.GetMAvatarMaterialImage(guestPlayer.body_m_avatar_material_id));

            string face = AvatarCharacterData.GetImageName(guestPlayer.m_event_character_id,
                 MasterData.GetMAvatarMaterialImage(guestPlayer.face_m_avatar_material_id));

            string makeup = AvatarCharacterData.GetImageName(guestPlayer.m_event_character_id,
                MasterData.GetMAvatarMaterialImage(guestPlayer.making_m_avatar_material_id));

            string background = guestPlayer.background_m_avatar_material_id == 0 ? string.Empty :
                MasterData.GetMAvatarMaterialImage(guestPlayer.background_m_avatar_material_id)[0].image_resource_name;

            string logo = guestPlayer.logo_m_avatar_material_id == 0 ? string.Empty :
                MasterData.GetMAvatarMaterialImage(guestPlayer.logo_m_avatar_material_id)[0].image_resource_name;

            string effect = guestPlayer.effect_m_avatar_material_id == 0 ? string.Empty :
                MasterData.GetMAvatarMaterialImage(guestPlayer.effect_m_avatar_material_id)[0].image_resource_name;

            var avatarData = new MyAvatarData(body, face, makeup, background, effect, logo);


            if (parent == null)
            {
                avatarObj = EventAvatarImage.Create(avatarData, transform, isHaleSize);
            }
            else
            {

                avatarObj = EventAvatarImage.Create(avatarData, parent, isHaleSize);
            }

            return avatarObj.GetComponent<EventAvatarPhoto>();
        }



        /// <summary>
        /// Resolves the ids and names the same way as the guest overload above, but returns the
        /// data without creating any object; isHaleSize is not read.
        /// </summary>
        public MyAvatarData CreateEventAvatarTarget(EventGuestPlayer guestPlayer, bool isHaleSize)
        {
            MEventCharacter mEventCharacter = MasterData.GetMEventCharacter(guestPlayer.m_event_character_id);

            guestPlayer.body_m_avatar_material_id = guestPlayer.body_m_avatar_material_id == 0
                ? mEventCharacter.body_m_avatar_material_id
                : guestPlayer.body_m_avatar_material_id;

            guestPlayer.face_m_avatar_material_id = guestPlayer.face_m_avatar_material_id == 0
                ? mEventCharacter.face_m_avatar_material_id
                : guestPlayer.face_m_avatar_material_id;

            guestPlayer.making_m_avatar_material_id = guestPlayer.making_m_avatar_material_id == 0
                ? mEventCharacter.making_m_avatar_material_id
                : guestPlayer.making_m_avatar_material_id;

            string body = AvatarCharacterData.GetImageName(guestPlayer.m_event_character_id,
                MasterData.GetMAvatarMaterialImage(guestPlayer.body_m_avatar_material_id));

            string face = AvatarCharacterData.GetImageName(guestPlayer.m_event_character_id,
                 MasterData.GetMAvatarMaterialImage(guestPlayer.face_m_avatar_material_id));

            string makeup = AvatarCharacterData.GetImageName(guestPlayer.m_event_character_id,
                MasterData.GetMAvatarMaterialImage(guestPlayer.making_m_avatar_material_id));

            string background = guestPlayer.background_m_avatar_material_id == 0 ? string.Empty :
                MasterData.GetMAvatarMaterialImage(guestPlayer.background_m_avatar_material_id)[0].image_resource_name;

            string effect = guestPlayer.effect_m_avatar_material_id == 0 ? string.Empty :
                MasterData.GetMAvatarMaterialImage(guestPlayer.effect_m_avatar_material_id)[0].image_resource_name;

            string logo = guestPlayer.logo_m_avatar_material_id == 0 ? string.Empty :
                MasterData.GetMAvatarMaterialImage(guestPlayer.logo_m_avatar_material_id)[0].image_resource_name;

            var avatarDat = new MyAvatarData(body, face, makeup, background, effect, logo);

            return avatarDat;

        }


        /// <summary>
        /// Album saves use selected_m_character_id with the character_1 material ids as stored,
        /// with no fallback, and the save object is left unchanged.
        /// </summary>
        public EventAvatarPhoto CreateEventAvatar(PlayerAlbumAvatarSave playerAlbumAvatarSave, bool isHaleSize, Transform parent = null)
        {
            GameObject avatarObj = null;

            string body = AvatarCharacterData.GetImageName(playerAlbumAvatarSave.selected_m_character_id,
                MasterData.GetMAvatarMaterialImage(playerAlbumAvatarSave.character_1_body_m_avatar_material_id));

            string face = AvatarCharacterData.GetImageName(playerAlbumAvatarSave.selected_m_character_id,
                MasterData.GetMAvatarMaterialImage(playerAlbumAvatarSave.character_1_face_m_avatar_material_id));

            string makeup = AvatarCharacterData.GetImageName(playerAlbumAvatarSave.selected_m_character_id,
                MasterData.GetMAvatarMaterialImage(playerAlbumAvatarSave.character_1_making_m_avatar_material_id));

            string background = playerAlbumAvatarSave.background_m_avatar_material_id == 0 ? string.Empty :
                 MasterData.GetMAvatarMaterialImage(playerAlbumAvatarSave.background_m_avatar_material_id)[0].image_resource_name;

            string logo = playerAlbumAvatarSave.logo_m_avatar_material_id == 0 ? string.Empty :
                 MasterData.GetMAvatarMaterialImage(playerAlbumAvatarSave.logo_m_avatar_material_id)[0].image_resource_name;

            string effect = playerAlbumAvatarSave.effect_m_avatar_material_id == 0 ? string.Empty :
                MasterData.GetMAvatarMaterialImage(playerAlbumAvatarSave.effect_m_avatar_material_id)[0].image_resource_name;

            var avatarData = new MyAvatarData(body, face, makeup, background, effect, logo);

            if (parent == null)
            {
                avatarObj = EventAvatarImage.Create(avatarData, transform, isHaleSize);
            }
            else
            {

                avatarObj = EventAvatarImage.Create(avatarData, parent, isHaleSize);
            }
            return avatarObj.GetComponent<EventAvatarPhoto>();
        }


        /// <summary>
        /// Ranking entries use their stored ids with no fallback; unlike the other overloads this
        /// returns the created GameObject itself.
        /// </summary>
        public GameObject CreateEventAvatar(EventRankingInfo eventRanking, bool isHaleSize, Transform parent = null)
        {
            GameObject avatarObj = null;

            string body = AvatarCharacterData.GetImageName(eventRanking.m_event_character_id,
                MasterData.GetMAvatarMaterialImage(eventRanking.body_m_avatar_material_id));

            string face = AvatarCharacterData.GetImageName(eventRanking.m_event_character_id,
                MasterData.GetMAvatarMaterialImage(eventRanking.face_m_avatar_material_id));

            string makeup = AvatarCharacterData.GetImageName(eventRanking.m_event_character_id,
                MasterData.GetMAvatarMaterialImage(eventRanking.making_m_avatar_material_id));

            string background = eventRanking.background_m_avatar_material_id == 0 ? string.Empty :
                 MasterData.GetMAvatarMaterialImage(eventRanking.background_m_avatar_material_id)[0].image_resource_name;

            string logo = eventRanking.logo_m_avatar_material_id == 0 ? string.Empty :
                 MasterData.GetMAvatarMaterialImage(eventRanking.logo_m_avatar_material_id)[0].image_resource_name;

            string effect = eventRanking.effect_m_avatar_material_id == 0 ? string.Empty :
                MasterData.GetMAvatarMaterialImage(eventRanking.effect_m_avatar_material_id)[0].image_resource_name;

            var avatarData = new MyAvatarData(body, face, makeup, background, effect, logo);

            if (parent == null)
            {
                avatarObj = EventAvatarImage.Create(avatarData, transform, isHaleSize);
            }
            else
            {

                avatarObj = EventAvatarImage.Create(avatarData, parent, isHaleSize);
            }

            return avatarObj;
        }



    }
}
