/*
 * Purchase summary: money amount as double, coin count and creation time.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerPurchaseInfo
	{
		public double py_money;

		public int coin;

		public int py_create_time;
	}
}
