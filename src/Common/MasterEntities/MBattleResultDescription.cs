/*
 * Field-only row keyed by character id and a win flag, holding a description and a voice name.
 */
namespace Game.Common.MasterEntities
{
    public class MBattleResultDescription
    {
        public int id;
        public int m_character_id;
        public bool is_win;
        public string description;
        public string voice_resource_name;
    }
}
