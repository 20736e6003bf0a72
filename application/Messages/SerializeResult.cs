namespace StandardComponentEditor.Application.Messages;

/// <summary>
/// The component's parameters were written.
/// </summary>
public record SerializeResult(Guid ComponentId);
