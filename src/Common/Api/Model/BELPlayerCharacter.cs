/*
 * A player's character with favor and fan values, level and experience, and body, face and making
 * avatar materials, each followed by its serial number.
 */
using Game.Common.MasterEntities;

namespace Game.Common.Api.Model
{
    public class BELPlayerCharacter
    {
        public int id;
        public MCharacter character;
        public int favor_point;
        public int get_fan_from_battle;
        public int got_favor_point;
        public MAvatarMaterial bodyAvatarMaterial;
        public int bodySerialNum;
        public MAvatarMaterial faceAvatarMaterial;
        public int faceSerialNum;
        public MAvatarMaterial makingAvatarMaterial;
        public int makeSerialNum;
        public int level;
        public int experience_point;
    }
}
