namespace Game.Events.Avatar
{
    /// <summary>
    /// event_status of the player's event character progress
    /// </summary>
    public enum EventStatusType
    {
        Event_None = 0,
        EventUnderway = 1,
        EventClear = 9
    }
}
