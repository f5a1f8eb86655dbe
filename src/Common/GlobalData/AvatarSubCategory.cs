/*
 * Subcategory numbers; MasterData maps each one except None to item types.
 */
namespace Game.Common.GlobalData
{
    public enum AvatarSubCategory
    {
        None = 0,
        Body = 1,
        Face = 2,
        Make = 3,
        Background = 4,
        Effect = 5,
        Logo = 6
    }
}
