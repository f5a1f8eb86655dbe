/*
 * Information kinds, numbered from 1; 0 matches no member.
 */
namespace Game.Common.GlobalData
{
    public enum InformationType
    {
        News = 1,
        Events = 2,
        Pickup = 3
    }
}
