/*
 * Vote ranking period: master ranking id, overall and voting time windows, an entry flag held as
 * int, and two URLs.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class VoteRankingInfo
	{
		public int m_ranking_id;

		public int start_at;

		public int end_at;

		public int vote_start_at;

		public int vote_end_at;

		public int is_entry;

		public string reward_url;

		public string vote_description_url;
	}
}
