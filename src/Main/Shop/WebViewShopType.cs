namespace Game.Main.Shop
{
    /// <summary>
    /// the shop page a web view link opens ("shop:Name"); the item shop's tab names are RecoverySp, GachaMedal, Others
    /// </summary>
    public enum WebViewShopType
    {
        Avatar,
        Coin,
        Limit,
        Ticket,
        RecoverySp,
        GachaMedal,
        Others
    }
}
