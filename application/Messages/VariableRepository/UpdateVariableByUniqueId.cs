using AgentModel.Contract;
using StandardComponentEditor.Application.Domain.Variable;

namespace StandardComponentEditor.Application.Messages.VariableRepository;

/// <summary>
/// Stores what Update makes of the variable with this id (null when unknown); its events go to the handler.
/// </summary>
public record UpdateVariableByUniqueId(Guid VariableUId, Func<Variable?, Variable> Update, IAgent<object>? Handler);
