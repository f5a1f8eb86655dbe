/*
 * Field-only row with a scenario type and a file path and file name.
 */
namespace Game.Common.MasterEntities
{
    public class MScenario
    {
        public int id;
        public int scenario_type;
        public string utage_file_path;
        public string utage_file_name;
    }
}
