/*
 * Field-only row tying a gacha id and a character group id to a reward id.
 */
namespace Game.Common.MasterEntities
{
    public class MGachaDeck
    {
        public int id;
        public int m_gacha_id;
        public int m_character_group_id;
        public int m_reward_id;
    }
}
