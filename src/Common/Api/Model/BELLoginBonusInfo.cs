/*
 * Login bonus entry pairing reward_id and login_num with a reward detail and five reward text
 * fields.
 */
using Game.Common.MasterEntities;

namespace Game.Common.Api.Model
{
	public class BELLoginBonusInfo
	{
		public int id;
		public int reward_id;
		public int login_num;
		public MRewardDetail rewardDetail;
		public string reward_title;
		public string reward_message;
		public string reward_sourcename;
		public string reward_name;
		public string reward_description;
	}
}
