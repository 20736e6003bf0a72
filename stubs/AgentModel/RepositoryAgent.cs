// Stand-in for the agent library: written from its callers in this project, not the library itself.
using AgentModel.Contract;

namespace AgentModel;

/// <summary>
/// A BaseAgent that stores aggregates of type TAggregate keyed by TKey.
/// </summary>
public abstract class RepositoryAgent<TAggregate, TKey> : BaseAgent, IRepositoryAgent<TAggregate>
{
    protected RepositoryAgent(IAgent<Exception> errorHandler, IAgent<LogMessage>? logAgent) :
        base(errorHandler, logAgent)
    {
    }
}
