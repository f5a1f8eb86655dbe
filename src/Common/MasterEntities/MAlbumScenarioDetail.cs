/*
 * Field-only row pairing an album scenario id with a scenario id.
 */
namespace Game.Common.MasterEntities
{
    public class MAlbumScenarioDetail
    {
        public int id;
        public int m_album_scenario_id;
        public int m_scenario_id;
    }
}
