// Stand-in for the agent library: written from its callers in this project, not the library itself.
namespace AgentModel.Contract;

/// <summary>
/// An agent that also answers questions.
/// </summary>
public interface IReplyAgent : IAgent<object>
{
    /// <summary>
    /// Queues the message and completes with what its handler returns (null for a handler that
    /// returns nothing), or with the handler's exception.
    /// </summary>
    Task<TResult> Ask<TResult>(object message);
}
