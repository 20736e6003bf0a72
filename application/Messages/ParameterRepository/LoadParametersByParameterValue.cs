namespace StandardComponentEditor.Application.Messages.ParameterRepository;

/// <summary>
/// Asks for the parameters with this value.
/// </summary>
public record LoadParametersByParameterValue(string Value);
