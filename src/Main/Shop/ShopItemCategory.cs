namespace Game.Main.Shop
{
    /// <summary>
    /// tabs of the item shop: the item_type the tab lists (0: the others)
    /// </summary>
    public enum ShopItemCategory
    {
        ShopItemTab = 0,
        ShopRecoverTab = 101,
        ShopMedalTab = 102
    }
}
