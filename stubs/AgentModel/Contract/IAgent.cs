// Stand-in for the agent library: written from its callers in this project, not the library itself.
namespace AgentModel.Contract;

/// <summary>
/// An agent that takes messages of type T.
/// </summary>
public interface IAgent<in T>
{
    /// <summary>
    /// Hands the message to the agent.
    /// </summary>
    Task Send(T message);
}
