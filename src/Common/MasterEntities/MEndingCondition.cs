/*
 * Field-only row with two point thresholds under one id.
 */
namespace Game.Common.MasterEntities
{
    public class MEndingCondition
    {
        public int id;
        public int special_favor_point;
        public int special_experience_point;
    }
}
