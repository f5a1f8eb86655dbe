/*
 * Field-only row with an id and a chapter index.
 */
namespace Game.Common.MasterEntities
{
    public class MChapter
    {
        public int id;
        public int chapter_index;
    }
}
