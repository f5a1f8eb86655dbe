/*
 * Field-only row placing a scenario id at an index under an ending id.
 */
namespace Game.Common.MasterEntities
{
    public class MEndingChapter
    {
        public int id;
        public int m_ending_id;
        public int m_scenario_id;
        public int index;
    }
}
