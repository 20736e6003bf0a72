namespace StandardComponentEditor.Application.Domain.Component;

/// <summary>
/// A component of the editor, known by its unique id.
/// </summary>
public class Component(Guid uniqueId, string name)
{
    public Guid UniqueId { get; } = uniqueId;

    public ComponentSnapshot CreateSnapshot() => new(name);
}
