/*
 * Field-only row holding an id, an album scenario id and a character id.
 */
namespace Game.Common.MasterEntities
{
    public class MAlbumCharacter
    {
        public int id;
        public int m_album_scenario_id;
        public int m_character_id;
    }
}
