/*
 * Rarity levels numbered 1 to 3; names are lowercase and used as written.
 */
namespace Game.Common.GlobalData
{
    public enum RarityType
    {
        normal = 1,
        rare = 2,
        superrare = 3
    }
}
