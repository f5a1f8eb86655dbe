/*
 * Indexes into each [key name, display name] pair in MasterData.AvatarSubCategoryNameDictionary.
 */
namespace Game.Common.GlobalData
{
    public enum SubCategoryData
    {
        KeyName = 0,
        Name = 1
    }
}
