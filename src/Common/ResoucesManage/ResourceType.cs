/*
 * Category key under which loaded resources are grouped.
 */
namespace Game.Common.ResoucesManage
{
    /// <summary>
    /// 読み込んだ資源の種類(AssetPoolの分類キー)
    /// </summary>
    public enum ResourceType
    {
        Common,
        Scene
    }
}
