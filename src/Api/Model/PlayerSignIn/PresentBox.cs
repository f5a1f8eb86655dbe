/*
 * Present box entry: title, body, creation and end times, reward master id, image resource name,
 * display name and count.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class PresentBox : PlayerResponse
	{
		public string title;

		public string body;

		public int created_at;

		public int end_at;

		public int m_reward_id;

		public string image_resource_name;

		public string name;

		public int num;
	}
}
