namespace StandardComponentEditor.Application.Domain.Variable;

/// <summary>
/// A variable's name within its program.
/// </summary>
public record VariableName(string Name, string ProgramName)
{
    public string FullName => $"{ProgramName}.{Name}";
}
