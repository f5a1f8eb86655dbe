/*
 * Field-only row holding one word string under an id.
 */
namespace Game.Common.MasterEntities
{
    public class MNgWordClient
    {
        public int id;
        public string word;
    }
}
