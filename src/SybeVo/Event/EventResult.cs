namespace SybeVo.Event
{
    /// <summary>
    /// What a listener gives back for an event; the game's listeners give null.
    /// </summary>
    public class EventResult
    {
    }

    public delegate EventResult EventCallback(string eventName, object eventData);
}
