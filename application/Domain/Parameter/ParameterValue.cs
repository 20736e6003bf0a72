namespace StandardComponentEditor.Application.Domain.Parameter;

/// <summary>
/// A literal parameter value.
/// </summary>
public record ParameterValue(string Value) : BaseParameterValue;
