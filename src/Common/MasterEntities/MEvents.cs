/*
 * Field-only event row holding titles, names, image names, time strings and several link strings.
 */
namespace Game.Common.MasterEntities
{
    public class MEvents
    {
        public int id;
        public string title;
        public string unit_name;
        public string unit_url;
        public string image_resource_name;
        public string backgroud_image_resource_name;
        /// <summary>
        /// Start and end are kept as unparsed strings; this class does no date conversion.
        /// </summary>
        public string start_at;
        public string end_at;
        public string reward_url;
        public string start_before_url;
        public string start_after_url;
    }
}
