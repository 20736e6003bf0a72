using StandardComponentEditor.Application.Domain.Variable;

namespace StandardComponentEditor.Application.Domain.Parameter;

/// <summary>
/// A parameter's value: a literal, a bound variable or a const-bound variable.
/// </summary>
public abstract record BaseParameterValue
{
    /// <summary>
    /// Joins the stored fields back into the value they were split from; null when none is set.
    /// The predefined bound variable name is stored beside the value, not in it.
    /// </summary>
    public static BaseParameterValue? From(string? value, string? predefinedBindedVariableName,
        string? bindedVariableName, string? bindedVariableType, string? constBindedVariableName)
    {
        if (constBindedVariableName is not null)
        {
            return new ConstBindedVariable(constBindedVariableName);
        }

        if (bindedVariableName is not null)
        {
            return new BindedVariable(bindedVariableName, new TypeName(bindedVariableType!));
        }

        return value is null ? null : new ParameterValue(value);
    }
}
