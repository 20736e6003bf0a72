namespace StandardComponentEditor.Application.Messages.ParameterRepository;

/// <summary>
/// Asks for the file name of the component's parameters.
/// </summary>
public record LoadComponentFileNameByComponentId(Guid ComponentId);
