/*
 * Album kinds, numbered from 1; no member has the value 0.
 */
namespace Game.Common.GlobalData
{
    public enum AlbumType
    {
        Trunk = 1,
        Events = 2,
        Extra = 3,
        Ending = 4
    }
}
