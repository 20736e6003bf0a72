namespace StandardComponentEditor.Application.Messages.VariableRepository;

/// <summary>
/// Asks for the type name of the variable with this full name.
/// </summary>
public record LoadTypeNameByVariableName(string VariableName);
