/*
 * Shop categories with explicit values: Item 1, AvatarMaterial 2.
 */
namespace Game.Main.Shop
{
    public enum ItemShopCategory
    {
        Item = 1,
        AvatarMaterial = 2
    }
}
