namespace StandardComponentEditor.Application.Messages.ParameterRepository;

/// <summary>
/// Asks for the component's parameters.
/// </summary>
public record LoadParametersByComponentId(Guid ComponentId);
