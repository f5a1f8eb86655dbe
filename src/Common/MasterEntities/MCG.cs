/*
 * CG row whose dialog image name is derived from its image name.
 */
namespace Game.Common.MasterEntities
{
    public class MCG
    {
        public int id;
        public int m_character_id;
        public int still_type;
        public string title;
        public string image_resource_name;
        public string voice_resource_name;

        public string GetDlgImageResourceName()
        {
            // Example: "cg01" becomes "cg01_dlg"; a null name gives just "_dlg".
            return image_resource_name + "_dlg";
        }
    }
}
