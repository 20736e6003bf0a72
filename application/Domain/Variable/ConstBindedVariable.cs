using StandardComponentEditor.Application.Domain.Parameter;

namespace StandardComponentEditor.Application.Domain.Variable;

/// <summary>
/// A parameter value bound to a constant variable.
/// </summary>
public record ConstBindedVariable(string VariableName) : BaseParameterValue;
