using AgentModel;

namespace StandardComponentEditor.Application.Domain.Variable;

/// <summary>
/// A variable of a program, known by its unique id.
/// </summary>
public class Variable(Guid uniqueId, VariableName variableName, TypeName typeName) : AggregateRoot
{
    public Guid UniqueId { get; } = uniqueId;
    public VariableName VariableName { get; } = variableName;
    public TypeName TypeName { get; } = typeName;
}
