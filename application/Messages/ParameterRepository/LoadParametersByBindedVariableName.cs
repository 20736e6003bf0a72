namespace StandardComponentEditor.Application.Messages.ParameterRepository;

/// <summary>
/// Asks for the parameters bound to this variable.
/// </summary>
public record LoadParametersByBindedVariableName(string BindedVariableName);
