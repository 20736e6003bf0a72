namespace StandardComponentEditor.Application.Messages.ParameterRepository;

/// <summary>
/// Asks for the parameter with this id.
/// </summary>
public record LoadParameterByUniqueId(Guid ParameterUId);
