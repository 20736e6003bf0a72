using AgentModel.Contract;

namespace StandardComponentEditor.Application.Messages;

/// <summary>
/// Writes the component's parameters to the file; SerializeResult goes to the sender.
/// </summary>
public record Serialize(Guid ComponentId, string FileName, IAgent<object>? Sender);
