/*
 * Vote ranking entry: a ranking id plus the same eight ids as BELRankingAvatarImage, all plain
 * ints with no nested objects.
 */
namespace Game.Common.Api.Model
{
    public class BELVoteRankingEntryBody
    {
        public int m_ranking_id;
        public int m_character_group_id;
        public int selected_m_character_id;
        public int character_1_body_m_avatar_material_id;
        public int character_1_face_m_avatar_material_id;
        public int character_1_making_m_avatar_material_id;
        public int background_m_avatar_material_id;
        public int logo_m_avatar_material_id;
        public int effect_m_avatar_material_id;
    }
}
