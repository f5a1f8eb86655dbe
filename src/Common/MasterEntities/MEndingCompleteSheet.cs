/*
 * Field-only row with group and character ids, a chapter group index, a scenario id and a title.
 */
namespace Game.Common.MasterEntities
{
    public class MEndingCompleteSheet
    {
        public int id;
        public int m_character_group_id;
        public int m_character_id;
        public int chapter_group_index;
        public int m_scenario_id;
        public string title;
    }
}
