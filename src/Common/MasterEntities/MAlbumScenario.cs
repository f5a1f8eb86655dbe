/*
 * Field-only row with an id, a type number, a title and an image name.
 */
namespace Game.Common.MasterEntities
{
    public class MAlbumScenario
    {
        public int id;
        public int scenario_type;
        public string title;
        public string image_resource_name;
    }
}
