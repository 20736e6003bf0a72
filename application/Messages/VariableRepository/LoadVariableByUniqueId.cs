namespace StandardComponentEditor.Application.Messages.VariableRepository;

/// <summary>
/// Asks for the variable with this id.
/// </summary>
public record LoadVariableByUniqueId(Guid VariableId);
