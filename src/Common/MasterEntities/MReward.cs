/*
 * Field-only reward row with text, an image name and a display number.
 */
namespace Game.Common.MasterEntities
{
    public class MReward
    {
        public int id;
        public string name;
        public string description;
        public string image_resource_name;
        public int num_for_show;
    }
}
