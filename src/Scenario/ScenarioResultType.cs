namespace Game.Scenario
{
    /// <summary>
    /// what follows the scenario the server answered (ScenarioData.PrepareData)
    /// </summary>
    public enum ScenarioResultType
    {
        None,
        Result,
        Continue,
        Choice,
        Checkpoint,
        Character_Select
    }
}
