/*
 * Field-only row with an id and a title.
 */
namespace Game.Common.MasterEntities
{
    public class MEnding
    {
        public int id;
        public string title;
    }
}
