/*
 * Agent that keeps variables in memory and answers messages about them. The constructor maps each
 * message type to a handler: tell handlers change the store, and ask handlers return results.
 * Entries are kept as `VariableStoreModel` records keyed by `UniqueId`. Every load builds new
 * `Variable` objects, so callers never share stored instances. Writes send the aggregate's
 * recorded events and then `VariableStored`; removal sends `VariableRemoved`.
 */
using System.Text.Json;
using AgentModel;
using AgentModel.Contract;
using StandardComponentEditor.Application.Domain;
using StandardComponentEditor.Application.Domain.Events;
using StandardComponentEditor.Application.Domain.Variable;
using StandardComponentEditor.Application.Messages;
using StandardComponentEditor.Application.Messages.VariableRepository;
using StandardComponentEditor.DAL.StoreModels;

namespace StandardComponentEditor.DAL;

internal class VariableRepository : RepositoryAgent<Variable, Guid>
{
    /// <summary>
    /// The key always equals the model's own `UniqueId`, because every write uses the variable's id
    /// as the key.
    /// </summary>
    private readonly Dictionary<Guid, VariableStoreModel> _variables = new();

    public VariableRepository(IAgent<Exception> errorHandler, IAgent<LogMessage>? logAgent = null) : base(errorHandler, logAgent)
    {
        RegisterHandler<UpdateVariableByUniqueId>(Handle);
        RegisterAskHandler<LoadVariableByUniqueId, Variable>(HandleLoadByUniqueId);
        RegisterAskHandler<LoadAllVariables, IEnumerable<Variable>>(HandleLoadAllVariables);
        RegisterAskHandler<LoadVariableNamesByProgramName, IEnumerable<string>>(HandleLoadVariableNamesByProgramName);
        RegisterAskHandler<LoadAllVariableNames, IEnumerable<string>>(HandleLoadAllVariableNames);
        RegisterAskHandler<LoadVariableByName, Variable?>(HandleLoadVariableByName);
        RegisterAskHandler<LoadTypeNameByVariableName, TypeName?>(HandleLoadVariableTypeNameByVariableName);
        RegisterHandler<RemoveVariableByUniqueId>(HandleRemoveVariableByUniqueId);
        RegisterHandler<ResetRepository>(HandleResetVariableRepository);
        RegisterHandler<CreateVarible>(Handle);
    }

    private async Task Handle(UpdateVariableByUniqueId c)
    {
        // Scans the values rather than using the key, and yields null for an unknown id. In that
        // case `c.Update` receives null and decides what to return.
        var storeModel = _variables.Values.SingleOrDefault(item => item.UniqueId == c.VariableUId);
        var updatedVariable = c.Update(storeModel?.CreateVariable());
        // Stored under the id returned by the update, and written before any events are sent, so
        // handlers that react can already load the new state.
        _variables[updatedVariable.UniqueId] = VariableStoreModel.From(updatedVariable);
        if (c.Handler is not null)
        {
            await c.Handler.SendAllRecordedEvents(updatedVariable);
            await c.Handler.Send(new VariableStored(updatedVariable.VariableName));
        }
    }

    private async Task Handle(CreateVarible c)
    {
        // A duplicate id throws; nothing is stored and no events are sent.
        if (_variables.ContainsKey(c.Aggregate.UniqueId))
        {
            throw new InvalidOperationException();
        }

        _variables.Add(c.Aggregate.UniqueId, VariableStoreModel.From(c.Aggregate));
        if (c.Handler is not null)
        {
            await c.Handler.SendAllRecordedEvents(c.Aggregate);
            await c.Handler.Send(new VariableStored(c.Aggregate.VariableName));
        }
    }

    private TypeName? HandleLoadVariableTypeNameByVariableName(LoadTypeNameByVariableName c)
    {
        // Matches on the full name built from the variable's name and program, ignoring case. If
        // several entries match, the first one in dictionary order wins.
        var storeModel =
            _variables.Values.FirstOrDefault(item =>
                new VariableName(item.Name, item.ProgramName).FullName.Equals(c.VariableName,
                    StringComparison.OrdinalIgnoreCase));
        if (storeModel is null)
        {
            return null;
        }

        return new TypeName(storeModel.TypeName);
    }

    private void HandleResetVariableRepository(ResetRepository arg)
    {
        _variables.Clear();
    }

    private Variable? HandleLoadVariableByName(LoadVariableByName c)
    {
        var storeModel =
            _variables.Values.FirstOrDefault(item =>
                new VariableName(item.Name, item.ProgramName).FullName.Equals(c.Name,
                    StringComparison.OrdinalIgnoreCase));
        if (storeModel is null)
        {
            return null;
        }

        return storeModel.CreateVariable();
    }

    /// <summary>
    /// Materialized on the agent's thread, so later changes to the dictionary do not reach the
    /// caller's enumeration.
    /// </summary>
    private IEnumerable<string> HandleLoadAllVariableNames(LoadAllVariableNames c) =>
        _variables.Values.Select(item => new VariableName(item.Name, item.ProgramName).FullName).ToArray();

    /// <summary>
    /// Returns short names only, without the program part. The program name match ignores case.
    /// </summary>
    private IEnumerable<string> HandleLoadVariableNamesByProgramName(LoadVariableNamesByProgramName c) =>
        _variables.Values.Where(item => item.ProgramName.Equals(c.ProgramName, StringComparison.OrdinalIgnoreCase))
            .Select(item => item.Name).ToArray();

    private IEnumerable<Variable> HandleLoadAllVariables(LoadAllVariables c) =>
        _variables.Values.Select(item => item.CreateVariable()).ToArray();

    /// <summary>
    /// Linear scan by id; returns null when no entry matches.
    /// </summary>
    private Variable? HandleLoadByUniqueId(LoadVariableByUniqueId c) =>
        _variables.Values.FirstOrDefault(item => item.UniqueId == c.VariableId)?.CreateVariable();

    private void HandleRemoveVariableByUniqueId(RemoveVariableByUniqueId c)
    {
        // Looked up before removal so that the name is still available for the `VariableRemoved`
        // event. Removing an unknown id changes nothing and sends no event.
        var storeModel = _variables.Values.FirstOrDefault(item => item.UniqueId == c.UniqueId);
        _variables.Remove(c.UniqueId);
        if (storeModel?.Name is not null)
        {
            c.Handler?.Send(
                new VariableRemoved(new VariableName(storeModel.Name, storeModel.ProgramName)));
        }
    }
}
