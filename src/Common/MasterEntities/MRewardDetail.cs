/*
 * Field-only row linking a reward id to an item id and an avatar material id.
 */
namespace Game.Common.MasterEntities
{
    public class MRewardDetail
    {
        public int id;
        public int m_reward_id;
        public int m_item_id;
        public int m_avatar_material_id;
    }
}
