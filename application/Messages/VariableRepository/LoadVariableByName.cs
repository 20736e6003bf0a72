namespace StandardComponentEditor.Application.Messages.VariableRepository;

/// <summary>
/// Asks for the variable with this full name.
/// </summary>
public record LoadVariableByName(string Name);
