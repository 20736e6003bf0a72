/*
 * Flat copy of a `Variable`: its id, name, program name and type name are stored as plain strings.
 * `CreateVariable` builds a new `Variable` from these strings on every call.
 */
using StandardComponentEditor.Application.Domain;
using StandardComponentEditor.Application.Domain.Variable;

namespace StandardComponentEditor.DAL.StoreModels;

internal class VariableStoreModel
{
    internal required Guid   UniqueId    { get; init; }
    internal required string Name        { get; init; }
    internal          string TypeName    { get; init; } = null!;
    internal          string ProgramName { get; init; } = null!;

    /// <summary>
    /// Splits the composite `VariableName` into `Name` and `ProgramName` so that each part can be
    /// compared separately.
    /// </summary>
    internal static VariableStoreModel From(Variable v)
    {
        return new VariableStoreModel
        {
            UniqueId    = v.UniqueId,
            Name        = v.VariableName.Name,
            TypeName    = v.TypeName.Value,
            ProgramName = v.VariableName.ProgramName
        };
    }

    internal Variable CreateVariable()
    {
        return new Variable(UniqueId, new VariableName(Name, ProgramName), new TypeName(TypeName));
    }
}
