/*
 * Field-only row with event and event character ids, an index and a title.
 */
namespace Game.Common.MasterEntities
{
    public class MEventChapter
    {
        public int id;
        public int m_event_id;
        public int m_event_character_id;
        public int chapter_index;
        public string title;
    }
}
