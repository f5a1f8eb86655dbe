/*
 * A player's character in an event, holding battle and win counts, fever points, six avatar
 * material slots each paired with a serial number, and finished and current flags.
 */
using Game.Common.MasterEntities;

namespace Game.Common.Api.Model
{
    public class BELEventPlayerCharacter
    {
        public int id;
        public MEventCharacter eventCharacter;
        public int battleNum;
        public int win_battle_num;
        public int fever_point_num;
        /// <summary>
        /// Each material field is followed by its own serial number field; keep the pairs together
        /// when adding or moving slots.
        /// </summary>
        public MAvatarMaterial bodyAvatarMaterial;
        public int bodySerialNum;
        public MAvatarMaterial faceAvatarMaterial;
        public int faceSerialNum;
        public MAvatarMaterial makingAvatarMaterial;
        public int makeSerialNum;
        public MAvatarMaterial backgroundAvatarMaterial;
        public int bgSerialNum;
        public MAvatarMaterial logoAvatarMaterial;
        public int logoSerialNum;
        public MAvatarMaterial effectAvatarMaterial;
        public int effectSerialNum;

        public int fever_end_at;
        public bool has_finished;
        public bool is_current;
        public int avatar_point;
    }
}
