namespace Game.Scenario
{
    /// <summary>
    /// the page a single scenario goes back to when it closes (None: its caller decides)
    /// </summary>
    public enum ScenarioEntrance
    {
        None,
        Album,
        Bonus,
        GachaGet,
        MyPage,
        NameEntry,
        CharacterSelect,
        CharacterGroupSelect,
        SECRETSCENARIO
    }
}
