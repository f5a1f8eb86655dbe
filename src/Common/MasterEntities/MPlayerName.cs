/*
 * Field-only row with a name type and a name.
 */
namespace Game.Common.MasterEntities
{
    public class MPlayerName
    {
        public int id;
        public int name_type;
        public string name;
    }
}
