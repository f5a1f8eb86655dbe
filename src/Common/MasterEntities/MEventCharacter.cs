/*
 * Field-only row with a name, an image name and three avatar material ids, laid out like the
 * character row.
 */
namespace Game.Common.MasterEntities
{
    public class MEventCharacter
    {
        public int id;
        public string name;
        public string image_resource_name;
        public int body_m_avatar_material_id;
        public int face_m_avatar_material_id;
        public int making_m_avatar_material_id;
    }
}
