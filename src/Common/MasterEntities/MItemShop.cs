/*
 * Field-only shop row with categories, text, two separate prices, a once-only flag, an add count
 * and a condition id.
 */
namespace Game.Common.MasterEntities
{
    public class MItemShop
    {
        public int id;
        public int category;
        public int sub_category;
        public string name;
        public string description;
        public string image_resource_name;
        public int coin_price;
        public int money_price;
        /// <summary>
        /// A bool that this class only stores; nothing here limits purchases.
        /// </summary>
        public bool is_once_buy;
        public int add_num;
        public int m_item_shop_condition_id;
    }
}
