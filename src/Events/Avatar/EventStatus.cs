namespace Game.Events.Avatar
{
    /// <summary>
    /// what EventInstance.GetEventEffectStatus answers
    /// </summary>
    public enum EventStatus
    {
        BeforeEvent = 1,
        InEvent = 2,
        BeforeOpen = 3
    }
}
