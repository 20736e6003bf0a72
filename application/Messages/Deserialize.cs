using AgentModel.Contract;

namespace StandardComponentEditor.Application.Messages;

/// <summary>
/// Reads a parameter file; DeserializeResult goes to the sender.
/// </summary>
public record Deserialize(string FileName, Guid ComponentId, string ComponentContent, IAgent<object>? Sender);
