/*
 * Requests a page of the vote ranking from RANKING_VOTELIST. When the response has no error, it
 * stores the total pages, the player's own entry, the entry players, the ranking list and the
 * ranking info. functionDel, if set, receives the negated is_error flag.
 */
using UnityEngine;
using LitJson;
using Game.Common.Api.Model;
using Game.Common.Data;

namespace Game.Common.Api.BusinessEntities
{
	public class BELVoteListLogic : BELGeneralAPILogic {

		public int mode = 3;
		public	int	pageNo = 0;
		public override void SendAPIRequest ()
		{
			JsonData jsn = new JsonData ();


			// The paging fields are sent only together. Mode 3 with pageNo 2 sends both, while the
			// default pageNo 0 or any other mode sends only a placeholder entry.
			if(mode == 3 && pageNo != 0){

				jsn["mode"]	=	mode;
				jsn ["pageNo"] = pageNo;
			}else{
				jsn[string.Empty] = string.Empty;
			}


			string param = jsn.ToJson ();
			
			SendAPIRequest<BELResponse> (APIs.RANKING_VOTELIST, param);
		}
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELResponse belResponse = obj as BELResponse;
			
			if (!belResponse.API_INFO.is_error) {
				PlayerDataSetter.SetVoteRankingTotalPage(belResponse.UPDATE_INFO.vote_ranking_total_page);
				PlayerDataSetter.SetOneSelfVoteRankingInfo(belResponse.UPDATE_INFO.oneself_vote_ranking_info);
				PlayerDataSetter.SetEntryPlayerDictionary(belResponse.UPDATE_INFO.entry_player_list);
				PlayerDataSetter.SetVoteRankingDictionary(belResponse.UPDATE_INFO.vote_ranking_list);
				PlayerDataSetter.SetVoteRankingInfo(belResponse.UPDATE_INFO.vote_ranking_info);

			}
			
			if (functionDel != null) {
				functionDel (!belResponse.API_INFO.is_error, obj);
			}
		}
	}
}
