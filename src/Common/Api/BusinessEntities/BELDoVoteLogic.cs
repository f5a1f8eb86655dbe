/*
 * Casts a vote in a ranking for a player by sending the ranking id and the voted player's id. The
 * player record is replaced only when the server reports no error, and the delegate gets the same
 * success flag.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Api.Model.PlayerSignIn;
    using Game.Common.Api.Model;
    using Game.Common.Data;
    using LitJson;

    public class BELDoVoteLogic : BELGeneralAPILogic
    {
        public int rankingid;
        public int playerid;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            // Field names differ from the JSON keys: rankingid is sent as m_ranking_id and
            // playerid as vote_player_id.
            data["m_ranking_id"] = this.rankingid;
            data["vote_player_id"] = this.playerid;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.RANKING_DO_VOTE, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            if (!response.API_INFO.is_error)
            {
                PlayerDataSetter.SetPlayer(response.UPDATE_INFO.player);
            }
            if (base.functionDel != null)
            {
                base.functionDel(!response.API_INFO.is_error, obj);
            }
        }
    }
}
