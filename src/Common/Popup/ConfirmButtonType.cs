namespace Game.Common.Popup
{
    /// <summary>
    /// ボタンの種類。Game/Common/Prefab/ 以下のプレハブ名
    /// </summary>
    public enum ConfirmButtonType
    {
        YesBtn,
        NoBtn,
        NotClickBtn
    }
}
