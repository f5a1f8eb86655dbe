namespace Game.Scenario
{
    /// <summary>
    /// Normal: the story's chapters (NormalScenario); Single: a scenario played by its labels (SingleScenario)
    /// </summary>
    public enum ScenarioType
    {
        Normal,
        Single,
        Extra
    }
}
