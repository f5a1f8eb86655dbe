/*
 * Field-only row holding start and end times as strings.
 */
namespace Game.Common.MasterEntities
{
    public class MItemShopCondition
    {
        public int id;
        public string start_at;
        public string end_at;
    }
}
