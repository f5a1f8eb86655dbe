/*
 * Field-only row pairing an avatar material id and a character id with an image name.
 */
namespace Game.Common.MasterEntities
{
    public class MAvatarMaterialImage
    {
        public int id;
        public int m_avatar_material_id;
        public int m_character_id;
        public string image_resource_name;
    }
}
