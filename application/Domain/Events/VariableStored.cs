using StandardComponentEditor.Application.Domain.Variable;

namespace StandardComponentEditor.Application.Domain.Events;

/// <summary>
/// The variable with this name was stored.
/// </summary>
public record VariableStored(VariableName VariableName);
