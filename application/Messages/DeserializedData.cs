namespace StandardComponentEditor.Application.Messages;

/// <summary>
/// One parameter as read from a file.
/// </summary>
public record DeserializedData
{
    public int ChannelId { get; init; }
    public string? Description { get; init; }
    public string? DefaultValue { get; init; }
    public int ChannelType { get; init; }
    public string? Value { get; init; }
}
