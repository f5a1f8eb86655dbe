/*
 * Item category codes; SongTicket is pinned to the value 3.
 */
namespace Game.Main.Shop
{
    public enum ItemCategory
    {
        SongTicket = 3
    }
}
