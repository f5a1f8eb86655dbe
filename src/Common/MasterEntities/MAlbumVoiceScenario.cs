/*
 * Field-only row tying a character id and a scenario id to a level, a title and an image name.
 */
namespace Game.Common.MasterEntities
{
    public class MAlbumVoiceScenario
    {
        public int id;
        public int m_character_id;
        public int m_scenario_id;
        public int level;
        public string title;
        public string image_resource_name;
    }
}
