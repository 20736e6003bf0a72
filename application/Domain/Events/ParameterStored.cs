namespace StandardComponentEditor.Application.Domain.Events;

/// <summary>
/// The parameter with this id was stored.
/// </summary>
public record ParameterStored(Guid UniqueId);
