namespace Game.Scenario
{
    /// <summary>
    /// choice_type of a scenario choice; its name is the choice logo's image
    /// </summary>
    public enum ChoiceType
    {
        CHOICE_A_TYPE = 1,
        CHOICE_HEART = 2
    }
}
