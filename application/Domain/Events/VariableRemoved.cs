using StandardComponentEditor.Application.Domain.Variable;

namespace StandardComponentEditor.Application.Domain.Events;

/// <summary>
/// The variable with this name was removed.
/// </summary>
public record VariableRemoved(VariableName VariableName);
