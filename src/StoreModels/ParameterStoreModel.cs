/*
 * Converts parameter snapshots to a flat record and back. `From` breaks the polymorphic `p.Value`
 * into separate name, type and value fields, and moves channel data, description and default into
 * the nested serialization model. `CreateParameterSnapshot` reverses this: it reads those fields
 * back from `StoreModel` and passes the separate value fields to `BaseParameterValue.From`.
 */
using StandardComponentEditor.Application.Domain;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Domain.Variable;

namespace StandardComponentEditor.DAL.StoreModels;

internal class ParameterStoreModel
{
    /// <summary>
    /// Set only through `From`, because every property's initializer is private; the object is
    /// immutable after that call.
    /// </summary>
    internal Guid UniqueId   { get; private init; }
    internal Guid ComponentUId { get; private init; }

    internal int Visible { get; private init; }

    /// <summary>
    /// Each of these fields is filled by a type test on `p.Value`, so a field is non-null only when
    /// the value has the matching runtime type.
    /// </summary>
    private string? ConstBindedVariableName { get; init; }
    private string? PredefinedBindedVariableName { get; init; }
    internal string? BindedVariableName { get; private init; }
    private string? BindedVariableType { get; init; }
    public string? Value { get; private init; }

    /// <summary>
    /// `CreateParameterSnapshot` reads channel type, channel id, description and default value from
    /// this object, so a model built by `From` always has it set.
    /// </summary>
    internal Serialization.ParameterStoreModel? StoreModel { get; private init; }

    private int    Editable     { get; init; }
    private string TypeName     { get; init; } = null!;
    private string DisplayName  { get; init; } = null!;
    private object? MinValue      { get; init; }
    private object? MaxValue      { get; init; }
    private string GroupName    { get; init; } = null!;
    private string GroupDescription    { get; init; } = null!;
    private bool IsSwitchableChannel { get; init; }
    
    private bool IsBitMask { get; init; }

    private IReadOnlyCollection<Guid> Children { get; init; } = null!;

    internal string? FileName { get; private init; }

    private string Name { get; init; } = null!;

    /// <summary>
    /// Each `as` cast returns null unless the runtime type matches, so the fields that describe
    /// other kinds of value stay null.
    /// </summary>
    internal static ParameterStoreModel From(ParameterSnapshot p)
    {
        return new ParameterStoreModel
        {
            UniqueId    = p.UniqueId,
            Visible    = p.Visible,
            ConstBindedVariableName = (p.Value as ConstBindedVariable)?.VariableName,
            PredefinedBindedVariableName = p.PredefinedBindedVariableName,
            BindedVariableName = (p.Value as BindedVariable)?.VariableName,
            BindedVariableType = (p.Value as BindedVariable)?.VariableType.Value,
            Value = (p.Value as ParameterValue)?.Value,
            TypeName  = p.TypeName.Value,
            GroupName = p.GroupName,
            GroupDescription = p.GroupDescription,
            Editable  = p.Editable,
            DisplayName  = p.DisplayName,
            MinValue  = p.MinValue,
            MaxValue  = p.MaxValue,
            IsSwitchableChannel = p.IsSwitchableChannel,
            IsBitMask = p.IsBitMask,
            ComponentUId  = p.ComponentUId,
            Children  = p.Children,
            FileName  = p.FileName,
            Name  = p.Name,
            StoreModel  = new Serialization.ParameterStoreModel
            {
                ChannelType = p.ChannelType,
                Description = p.Description,
                DefaultValue = p.DefaultValue,
                Value = ((p.Value as BindedVariable)?.VariableName) ?? (p.Value as ParameterValue)?.Value ?? p.PredefinedBindedVariableName,
                ChannelId = p.ChannelId
            }
        };
    }

    /// <summary>
    /// `Value` is rebuilt from the separately stored value, name and type fields rather than from
    /// `StoreModel.Value`, which holds only the merged text.
    /// </summary>
    internal ParameterSnapshot CreateParameterSnapshot()
    {
        return new ParameterSnapshot(
            UniqueId: UniqueId,
            ComponentUId: ComponentUId,
            Visible: Visible,
            Editable: Editable,
            ChannelType: StoreModel.ChannelType,
            TypeName: new TypeName(TypeName),
            Name: Name,
            DisplayName: DisplayName,
            Description: StoreModel.Description,
            PredefinedBindedVariableName: PredefinedBindedVariableName,
            DefaultValue: StoreModel.DefaultValue,
            MinValue: MinValue,
            MaxValue: MaxValue,
            GroupName: GroupName,
            GroupDescription: GroupDescription,
            IsSwitchableChannel: IsSwitchableChannel,
            Children: Children,
            Value: BaseParameterValue.From(Value, PredefinedBindedVariableName, BindedVariableName, BindedVariableType,
                ConstBindedVariableName),
            IsBitMask: IsBitMask,
            FileName: FileName,
            ChannelId: StoreModel.ChannelId
        );
    }
}
