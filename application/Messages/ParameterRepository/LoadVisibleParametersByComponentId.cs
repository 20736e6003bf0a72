namespace StandardComponentEditor.Application.Messages.ParameterRepository;

/// <summary>
/// Asks for the component's visible parameters.
/// </summary>
public record LoadVisibleParametersByComponentId(Guid ComponentId);
