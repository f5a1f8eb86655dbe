/*
 * Character row that resolves its group row through MasterData when asked.
 */
using Game.Common.GlobalData;

namespace Game.Common.MasterEntities
{
    public class MCharacter
    {
        public int id;
        public int m_character_group_id;
        public string name;
        public string image_resource_name;
        public int body_m_avatar_material_id;
        public int face_m_avatar_material_id;
        public int making_m_avatar_material_id;

        public MCharacterGroup MCharacterGroup
        {
            get
            {
                // Looked up again on every read; no group object is kept on the row, so the result
                // follows whatever MasterData returns at that moment.
                return MasterData.GetMCharacterGroup(m_character_group_id);
            }
        }
    }
}
