/*
 * Tabs of the album screen, numbered from 0 starting with CG.
 */
namespace Game.Common.GlobalData
{
    public enum AlbumTabType
    {
        Cg = 0,
        Scenario = 1,
        Voice = 2
    }
}
