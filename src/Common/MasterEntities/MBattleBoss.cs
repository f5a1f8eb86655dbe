/*
 * Field-only row with an id, a name and an image name.
 */
namespace Game.Common.MasterEntities
{
    public class MBattleBoss
    {
        public int id;
        public string name;
        public string image_resource_name;
    }
}
