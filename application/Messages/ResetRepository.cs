namespace StandardComponentEditor.Application.Messages;

/// <summary>
/// Empties the repository that receives it.
/// </summary>
public record ResetRepository;
