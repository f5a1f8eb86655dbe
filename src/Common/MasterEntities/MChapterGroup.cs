/*
 * Field-only row with group and character ids, an index and a title.
 */
namespace Game.Common.MasterEntities
{
    public class MChapterGroup
    {
        public int id;
        public int m_character_group_id;
        public int m_character_id;
        public int chapter_group_index;
        public string title;
    }
}
