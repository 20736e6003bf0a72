namespace StandardComponentEditor.Application.Domain.Parameter;

/// <summary>
/// What a parameter holds at one moment.
/// </summary>
public record ParameterSnapshot(
    Guid UniqueId,
    Guid ComponentUId,
    int Visible,
    int Editable,
    int ChannelType,
    TypeName TypeName,
    string Name,
    string DisplayName,
    string? Description,
    string? PredefinedBindedVariableName,
    object? DefaultValue,
    object? MinValue,
    object? MaxValue,
    string GroupName,
    string GroupDescription,
    bool IsSwitchableChannel,
    IReadOnlyCollection<Guid> Children,
    BaseParameterValue? Value,
    bool IsBitMask,
    string? FileName,
    int ChannelId);
