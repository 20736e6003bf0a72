using AgentModel.Contract;
using StandardComponentEditor.Application.Domain.Variable;

namespace StandardComponentEditor.Application.Messages.VariableRepository;

/// <summary>
/// Stores a new variable; its events go to the handler.
/// </summary>
public record CreateVarible(Variable Aggregate, IAgent<object>? Handler);
