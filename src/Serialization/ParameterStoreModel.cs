/*
 * Holds the description, default value, channel type and id, and stored value text of one
 * parameter.
 */
namespace StandardComponentEditor.DAL.Serialization;

internal class ParameterStoreModel
{
    public string? Description { get; init; }
    public object? DefaultValue { get; init; }
    
    public int ChannelType { get; init; }

    public string? Value { get; init; }
    public int ChannelId { get; init; }
}
