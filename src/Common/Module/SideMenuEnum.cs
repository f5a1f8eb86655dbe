/*
 * The screen last opened from the side menu; None until one is.
 */
namespace Game.Common.Module
{
    /// <summary>
    /// 今いるサイドメニューの画面
    /// </summary>
    public enum SideMenuEnum
    {
        None,
        MyPage,
        Status,
        Shop,
        Album,
        Menu,
        EventMyPage
    }
}
