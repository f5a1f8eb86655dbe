namespace Game.Scenario
{
    /// <summary>
    /// the scenario_type the server sends; its name is the folder of the scenario files
    /// </summary>
    public enum ScenarioFunctionType
    {
        trunk = 1,
        events = 2,
        extra = 3,
        ending = 4
    }
}
