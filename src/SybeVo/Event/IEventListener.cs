/*
 * Called by the EventManager with an event's name and data; the wrapper in EventListenerGroup
 * returns null when it does not act.
 */
namespace SybeVo.Event
{
    public interface IEventListener
    {
        EventResult OnEvent(string eventName, object eventData);
    }
}
