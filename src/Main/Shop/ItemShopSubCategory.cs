/*
 * Shop subcategory values: Normal 0, LimitedItem 1.
 */
namespace Game.Main.Shop
{
    public enum ItemShopSubCategory
    {
        Normal = 0,
        LimitedItem = 1
    }
}
