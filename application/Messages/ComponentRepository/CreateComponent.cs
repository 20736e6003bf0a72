using StandardComponentEditor.Application.Domain.Component;

namespace StandardComponentEditor.Application.Messages.ComponentRepository;

/// <summary>
/// Stores a new component.
/// </summary>
public record CreateComponent(Component Aggregate);
