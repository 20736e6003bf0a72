namespace StandardComponentEditor.Application.Messages.VariableRepository;

/// <summary>
/// Asks for the full names of all variables.
/// </summary>
public record LoadAllVariableNames;
