using AgentModel.Contract;

namespace StandardComponentEditor.Application.Messages.VariableRepository;

/// <summary>
/// Removes the variable with this id; VariableRemoved goes to the handler.
/// </summary>
public record RemoveVariableByUniqueId(Guid UniqueId, IAgent<object>? Handler);
