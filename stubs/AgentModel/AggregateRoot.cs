// Stand-in for the agent library: written from its callers in this project, not the library itself.
namespace AgentModel;

/// <summary>
/// An aggregate that records events until they are sent.
/// </summary>
public abstract class AggregateRoot
{
    private readonly List<object> _recordedEvents = new();

    public void RecordEvent(object @event) => _recordedEvents.Add(@event);

    /// <summary>
    /// Gives back the recorded events in order and forgets them, so each is sent once.
    /// </summary>
    internal object[] TakeRecordedEvents()
    {
        var events = _recordedEvents.ToArray();
        _recordedEvents.Clear();
        return events;
    }
}
