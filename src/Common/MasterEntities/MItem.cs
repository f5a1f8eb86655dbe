/*
 * Field-only item row with a type, text fields, an image name and a float value.
 */
namespace Game.Common.MasterEntities
{
    public class MItem
    {
        public int id;
        public int item_type;
        public string name;
        public string description;
        public string image_resource_name;
        public float value;
    }
}
