// Stand-in for the agent library: written from its callers in this project, not the library itself.
namespace AgentModel.Contract;

/// <summary>
/// An agent that stores aggregates of type TAggregate.
/// </summary>
public interface IRepositoryAgent<TAggregate> : IReplyAgent;
