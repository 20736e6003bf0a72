namespace StandardComponentEditor.Application.Messages;

/// <summary>
/// What was read from a parameter file, one entry a parameter.
/// </summary>
public record DeserializeResult(Guid ComponentId, string ComponentContent, IEnumerable<DeserializedData> Data);
