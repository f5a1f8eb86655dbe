/*
 * Row carrying only an id; no other fields are read here.
 */
namespace Game.Common.MasterEntities
{
    public class MEventCheckPointMaterial
    {
        public int id;
    }
}
