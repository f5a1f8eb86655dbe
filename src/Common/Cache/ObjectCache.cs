/*
 * Declares a class with no members, so it holds no state.
 */
namespace Game.Common.Cache
{
    public class ObjectCache
    {
    }
}
