namespace StandardComponentEditor.Application.Messages.VariableRepository;

/// <summary>
/// Asks for all variables.
/// </summary>
public record LoadAllVariables;
