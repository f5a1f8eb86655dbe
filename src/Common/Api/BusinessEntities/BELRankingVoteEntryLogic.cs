/*
 * Submits an entry to a vote ranking. Each field of rankingEntryBody is copied one-to-one into the
 * JSON body. On a reply without the API error flag, only the vote ranking info cache is replaced
 * before the optional delegate is told the outcome.
 */
using LitJson;
using Game.Common.Api;
using Game.Common.Api.Model;
using Game.Common.Data;

namespace Game.Common.Api.BusinessEntities
{
    /// <summary>
    /// ランキングエントリー
    /// </summary>
    public class BELRankingVoteEntryLogic : BELGeneralAPILogic
    {
        public BELRankingVoteEntryLogic() : base()
        {
        }

        /// <summary>
        /// Must be assigned before launch. SendAPIRequest reads nine fields from it, and a null
        /// body fails there before anything is posted.
        /// </summary>
        public BELVoteRankingEntryBody rankingEntryBody;

        public override void SendAPIRequest()
        {
            JsonData parametersData = new JsonData();
            // Each key equals the body's field name, so a new field on the body is only sent once
            // a matching line is added here.
            parametersData["m_ranking_id"] = this.rankingEntryBody.m_ranking_id;
            parametersData["m_character_group_id"] = this.rankingEntryBody.m_character_group_id;
            parametersData["selected_m_character_id"] = this.rankingEntryBody.selected_m_character_id;
            parametersData["character_1_body_m_avatar_material_id"] = this.rankingEntryBody.character_1_body_m_avatar_material_id;
            parametersData["character_1_face_m_avatar_material_id"] = this.rankingEntryBody.character_1_face_m_avatar_material_id;
            parametersData["character_1_making_m_avatar_material_id"] = this.rankingEntryBody.character_1_making_m_avatar_material_id;
            parametersData["background_m_avatar_material_id"] = this.rankingEntryBody.background_m_avatar_material_id;
            parametersData["logo_m_avatar_material_id"] = this.rankingEntryBody.logo_m_avatar_material_id;
            parametersData["effect_m_avatar_material_id"] = this.rankingEntryBody.effect_m_avatar_material_id;

            string parameter = parametersData.ToJson();

            this.SendAPIRequest<BELResponse>(APIs.RANKING_VOTE_ENTRY, parameter);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse res = obj as BELResponse;

            if (res.API_INFO.is_error == false)
            {
                // Error replies leave the cached vote ranking info untouched.
                PlayerDataSetter.SetVoteRankingInfo(res.UPDATE_INFO.vote_ranking_info);
            }
            if (functionDel != null)
            {
                this.functionDel(!res.API_INFO.is_error, obj);
            }
        }

    }
}
