/*
 * Field-only product row with a group, a platform string, a product id, text and a yen amount.
 */
namespace Game.Common.MasterEntities
{
    public class MProduct
    {
        public int id;
        public int group;
        public string platform;
        public string product_id;
        public string name;
        public string description;
        public int jpy_amount;
    }
}
