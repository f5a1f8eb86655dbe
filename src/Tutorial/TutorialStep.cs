namespace Game.Tutorial
{
    /// <summary>
    /// the steps of the first tutorial, in order
    /// </summary>
    public enum TutorialStep
    {
        Scenario,
        AvatarEdit,
        Battle
    }
}
