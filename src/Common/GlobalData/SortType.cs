/*
 * Sort orders; Default is 0, so an unset field means Default.
 */
namespace Game.Common.GlobalData
{
    public enum SortType
    {
        Default = 0,
        CreateTime = 1,
        Name = 2,
        Point = 3
    }
}
