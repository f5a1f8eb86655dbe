/*
 * Pairs a shop entry with an item under one id.
 */
using Game.Common.MasterEntities;

namespace Game.Common.Api.Model
{
	public class BELShopItemBuyInfo
	{
		public int id;
		public MItemShop itemShop;
		public MItem item;
	}
}
