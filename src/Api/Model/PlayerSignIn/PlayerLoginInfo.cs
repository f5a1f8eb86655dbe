/*
 * Holds sp, ticket counts and timing fields for the player, and derives the current sp, capped at
 * the master MAX_SP_VALUE.
 */
using Game.Common.Data;
using Game.Util;

namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerLoginInfo
	{
		public int sp;

		public int recover_sp_start_at;

		public static int local_recover_sp_start_at;

		public int ticket_num;

		public int free_ticket_num;

		public int last_get_ticket_at;

		public int last_login_at;

		public int to_sp_max_at;

		public static bool IsUseServerTime = true;

		public int GetSP()
		{
			int maxSpValue = PlayerDataGetter.GetSystemInfo().m_parameter.MAX_SP_VALUE;
			// Adds the minute interval since recovery started: server time with
			// recover_sp_start_at, or local time with the static local_recover_sp_start_at when
			// IsUseServerTime is false.
			int currentSp = ((!IsUseServerTime) ? (sp + DateTimeUtil.GetMinuteInterval(DateTimeUtil.GetCurrentLocalTimeStamp(), local_recover_sp_start_at)) : (sp + DateTimeUtil.GetMinuteInterval(DateTimeUtil.GetServerTimeStamp(), recover_sp_start_at)));
			// E.g. max 100, sp 90 and 20 minutes give 110, capped to 100; once the server clock
			// reaches to_sp_max_at, the max is returned anyway.
			if (currentSp > maxSpValue || to_sp_max_at <= DateTimeUtil.GetServerTimeStamp())
			{
				return maxSpValue;
			}
			return currentSp;
		}

		public int GetSliderSp()
		{
			int maxSpValue = PlayerDataGetter.GetSystemInfo().m_parameter.MAX_SP_VALUE;
			// Amount missing from the maximum, e.g. max 100 and current 70 gives 30.
			return maxSpValue - GetSP();
		}
	}
}
