/*
 * Checkpoint with an id, a fan_num value and a description.
 */
namespace Game.Common.Api.Model
{
	public class BELCheckPoint
	{
		public int id;
		public int fan_num;
		public string description;
	}
}
