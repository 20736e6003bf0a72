namespace StandardComponentEditor.Application.Domain.Component;

/// <summary>
/// What a component holds at one moment.
/// </summary>
public record ComponentSnapshot(string Name);
