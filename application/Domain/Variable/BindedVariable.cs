using StandardComponentEditor.Application.Domain.Parameter;

namespace StandardComponentEditor.Application.Domain.Variable;

/// <summary>
/// A parameter value bound to a variable of the given type.
/// </summary>
public record BindedVariable(string VariableName, TypeName VariableType) : BaseParameterValue;
