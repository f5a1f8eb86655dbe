/*
 * Field-only row mapping a level to needed experience and skill points.
 */
namespace Game.Common.MasterEntities
{
    public class MCharacterLevel
    {
        public int id;
        public int level;
        public int need_experience;
        public int skill_point;
    }
}
