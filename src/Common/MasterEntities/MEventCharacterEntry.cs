/*
 * Field-only row pairing an event id with an event character id.
 */
namespace Game.Common.MasterEntities
{
    public class MEventCharacterEntry
    {
        public int id;
        public int m_event_id;
        public int m_event_character_id;
    }
}
