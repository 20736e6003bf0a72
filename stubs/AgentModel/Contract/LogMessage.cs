// Stand-in for the agent library: written from its callers in this project, not the library itself.
namespace AgentModel.Contract;

/// <summary>
/// A line that an agent sends to its log agent.
/// </summary>
public record LogMessage(string Text);
