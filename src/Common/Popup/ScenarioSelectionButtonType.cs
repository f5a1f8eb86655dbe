namespace Game.Common.Popup
{
    /// <summary>
    /// 選択肢ボタンの種類。Game/Main/Scenario/Prefab/ 以下のプレハブ名
    /// </summary>
    public enum ScenarioSelectionButtonType
    {
        ScenarioWhiteSelectionButton
    }
}
