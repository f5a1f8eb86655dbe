/*
 * Field-only row with an id, a description and an image name.
 */
namespace Game.Common.MasterEntities
{
    public class MCharacterGroup
    {
        public int id;
        public string description;
        public string image_resource_name;
    }
}
