/*
 * Explicit values pin each scene number, so reordering members changes nothing.
 */
namespace Game.Common.Scene
{
    /// <summary>
    /// シーン番号
    /// </summary>
    public enum SceneEnum
    {
        StartSplash = 0,
        Main = 1,
        Loading = 2,
        Scenario = 3
    }
}
