/*
 * Field-only row tying a login count under a bonus id to a reward id and its display texts.
 */
namespace Game.Common.MasterEntities
{
    public class MLoginBonusDetail
    {
        public int id;
        public int m_login_bonus_id;
        public int login_num;
        public int m_reward_id;
        public string reward_title;
        public string reward_message;
    }
}
