namespace StandardComponentEditor.Application.Messages.ComponentRepository;

/// <summary>
/// Asks for the name of the component with this id.
/// </summary>
public record LoadComponentNameByUniqueId(Guid UniqueId);
