// Stand-in for the agent library: written from its callers in this project, not the library itself.
using AgentModel.Contract;

namespace AgentModel;

/// <summary>
/// Sending of an aggregate's recorded events.
/// </summary>
public static class AgentExtensions
{
    /// <summary>
    /// Sends each event that the aggregate has recorded to the handler, in order, once.
    /// </summary>
    public static async Task SendAllRecordedEvents(this IAgent<object> handler, AggregateRoot aggregate)
    {
        foreach (var @event in aggregate.TakeRecordedEvents())
        {
            await handler.Send(@event);
        }
    }
}
