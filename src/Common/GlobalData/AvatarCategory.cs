/*
 * All is an alias of Whole; both are 0 and compare equal.
 */
namespace Game.Common.GlobalData
{
    public enum AvatarCategory
    {
        Whole = 0,
        All = Whole,
        Card = 1,
        Scene = 2,
        ShopAll = 3
    }
}
