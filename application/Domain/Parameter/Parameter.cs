using AgentModel;

namespace StandardComponentEditor.Application.Domain.Parameter;

/// <summary>
/// A parameter of a component, built from a snapshot; an update changes its Value.
/// </summary>
public class Parameter(ParameterSnapshot snapshot) : AggregateRoot
{
    private ParameterSnapshot _snapshot = snapshot;

    public Guid UniqueId => _snapshot.UniqueId;

    public BaseParameterValue? Value
    {
        get => _snapshot.Value;
        set => _snapshot = _snapshot with { Value = value };
    }

    public ParameterSnapshot CreateSnapshot() => _snapshot;
}
