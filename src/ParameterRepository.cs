/*
 * Holds parameters in memory as store models keyed by unique id, and serves the create, update,
 * reset and query messages registered in the constructor. Each read builds a new Parameter from a
 * store model's snapshot. Each write turns the changed Parameter's snapshot back into a store
 * model. The create and update handlers record a ParameterStored event on every parameter they
 * write and, when the message carries a Handler, pass it that parameter's recorded events. The
 * queries filter by component id, visibility, value or bound variable name, and return arrays. One
 * message type returns the raw serialization models that ParameterSerializer writes to file.
 */
using System.Diagnostics.CodeAnalysis;
using AgentModel;
using AgentModel.Contract;
using FunctionalProgramming;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Messages.ParameterRepository;
using StandardComponentEditor.DAL.StoreModels;
using CreateParameter = StandardComponentEditor.Application.Messages.ParameterRepository.CreateParameter;
using LoadComponentFileNameByComponentId = StandardComponentEditor.Application.Messages.ParameterRepository.LoadComponentFileNameByComponentId;
using LoadParameterByUniqueId = StandardComponentEditor.Application.Messages.ParameterRepository.LoadParameterByUniqueId;
using LoadParametersByBindedVariableName = StandardComponentEditor.Application.Messages.ParameterRepository.LoadParametersByBindedVariableName;
using LoadParametersByComponentId = StandardComponentEditor.Application.Messages.ParameterRepository.LoadParametersByComponentId;
using LoadParametersByParameterValue = StandardComponentEditor.Application.Messages.ParameterRepository.LoadParametersByParameterValue;
using LoadVisibleParametersByComponentId = StandardComponentEditor.Application.Messages.ParameterRepository.LoadVisibleParametersByComponentId;
using ResetRepository = StandardComponentEditor.Application.Messages.ResetRepository;
using UpdateParameterByUniqueId = StandardComponentEditor.Application.Messages.ParameterRepository.UpdateParameterByUniqueId;
using UpdateParameterByVariableName = StandardComponentEditor.Application.Messages.ParameterRepository.UpdateParameterByVariableName;
using UpdateParametersByComponentUId = StandardComponentEditor.Application.Messages.ParameterRepository.UpdateParametersByComponentUId;
// ReSharper disable LoopCanBeConvertedToQuery
#pragma warning disable CA1859
#pragma warning disable CA1869

namespace StandardComponentEditor.DAL;

internal class ParameterRepository :
    RepositoryAgent<Parameter, Guid>
{
    /// <summary>
    /// The update handlers assign through the indexer and so overwrite existing entries; only
    /// CreateParameter rejects a key that is already present.
    /// </summary>
    private readonly Dictionary<Guid, ParameterStoreModel> _parameters = new();

    public ParameterRepository(IAgent<Exception> errorHandler, IAgent<LogMessage> logAgent) :
        base(errorHandler, logAgent)
    {
        RegisterHandler<UpdateParametersByComponentUId>(Handle);
        RegisterHandler<UpdateParameterByVariableName>(Handle);
        RegisterHandler<UpdateParameterByUniqueId>(Handle);
        RegisterHandler<CreateParameter>(Handle);
        RegisterHandler<ResetRepository>(HandleResetRepository);
        RegisterAskHandler<LoadParameterByUniqueId, Parameter>(HandleLoadByUniqueId);
        RegisterAskHandler<LoadParametersByComponentId, IEnumerable<Parameter>>(HandleLoadParametersByComponentId);
        RegisterAskHandler<LoadVisibleParametersByComponentId, IEnumerable<Parameter>>(
            HandleLoadVisibleParametersByComponentId);
        RegisterAskHandler<LoadParametersByBindedVariableName, IEnumerable<Parameter>>(HandleLoadParametersByBindedVariable);
        RegisterAskHandler<LoadParametersByParameterValue, IEnumerable<Parameter>>(HandleLoadParametersByParameterValue);
        // Messages.LoadParametersByComponentId resolves to the DAL Messages type that
        // ParameterSerializer asks with, not the aliased application message registered above. It
        // answers with serialization models instead of Parameters.
        RegisterAskHandler<Messages.LoadParametersByComponentId, IEnumerable<Serialization.ParameterStoreModel>>(
            HandleLoadStoreModelsByComponentId);
        RegisterAskHandler<LoadComponentFileNameByComponentId, string>(HandleLoadComponentFileNameByComponentId);
    }

    [SuppressMessage("Usage", "VSTHRD200:Use \"Async\" suffix for async methods")]
    [SuppressMessage("Usage", "VSTHRD101:Avoid unsupported async delegates")]
    private async Task Handle(UpdateParametersByComponentUId c)
    {
        // All of the component's parameters are rebuilt and handed to c.Update, but only the ones
        // it returns are written back. A parameter it leaves out keeps its stored state. Each
        // returned parameter is stored and its events are sent, awaited, before the next one is
        // handled.
        var parameters = _parameters.Values
            .Where(p => p.ComponentUId == c.ComponentUid)
            .Select(item => new Parameter(item.CreateParameterSnapshot()))
            .ToFList();

        foreach (var parameter in c.Update(parameters))
        {
            _parameters[parameter.UniqueId] = ParameterStoreModel.From(parameter.CreateSnapshot());

            parameter.RecordEvent(new Application.Domain.Events.ParameterStored(parameter.UniqueId));
            if (c.Handler is not null)
            {
                await c.Handler.SendAllRecordedEvents(parameter);
            }
        }
    }

    private Task Handle(UpdateParameterByUniqueId c)
    {
        // The lookup scans the values by their own UniqueId instead of using the dictionary key.
        // An unknown id leaves None, so nothing is updated, stored or sent, and the Match at the
        // end returns a completed task.
        var returnValue = _parameters.Values.SingleOrDefault(item => item.UniqueId == c.ParameterUId)
            .AsOption()
            .Map(storeModel => new Parameter(storeModel.CreateParameterSnapshot()));

        // The order is update, then record the event, then store, then send; each Tap runs only
        // when a parameter was found.
        returnValue = returnValue.Tap(parameter =>
        {
            c.Update(parameter);
            parameter.RecordEvent(new Application.Domain.Events.ParameterStored(parameter.UniqueId));
        });

        returnValue = returnValue.Tap(p => _parameters[p.UniqueId] = ParameterStoreModel.From(p.CreateSnapshot()));

        // With no Handler, the null-conditional call yields null and ?? replaces it with a
        // completed task.
        return returnValue.Match(p => c.Handler?.SendAllRecordedEvents(p) ?? Task.CompletedTask, () => Task.CompletedTask);
    }

    [SuppressMessage("Usage", "VSTHRD200:Use \"Async\" suffix for async methods")]
    [SuppressMessage("Usage", "VSTHRD101:Avoid unsupported async delegates")]
    private void Handle(UpdateParameterByVariableName c)
    {
        // A parameter matches when either its Value or its BindedVariableName equals the variable
        // name, ignoring case. For example, "speed" matches a Value of "Speed" or a binding of
        // "SPEED".
        var parameters = _parameters.Values
            .Where(p => c.VariableName.Equals(p.Value, StringComparison.OrdinalIgnoreCase) ||
                        c.VariableName.Equals(p.BindedVariableName, StringComparison.OrdinalIgnoreCase))
            .Select(item => new Parameter(item.CreateParameterSnapshot()))
            .ToArray();

        // The whole array is updated in one call before any parameter is stored, so the update
        // sees every match at once.
        c.Update(parameters);

        foreach (var parameter in parameters)
        {
            parameter.RecordEvent(new Application.Domain.Events.ParameterStored(parameter.UniqueId));
            _parameters[parameter.UniqueId] = ParameterStoreModel.From(parameter.CreateSnapshot());
            c.Handler?.SendAllRecordedEvents(parameter);
        }
    }

    [SuppressMessage("Usage", "VSTHRD200:Use \"Async\" suffix for async methods")]
    [SuppressMessage("Usage", "VSTHRD101:Avoid unsupported async delegates")]
    private void Handle(CreateParameter c)
    {
        // A duplicate UniqueId throws before anything is stored or any event is recorded.
        if (_parameters.ContainsKey(c.Aggregate.UniqueId))
        {
            throw new InvalidOperationException();
        }

        _parameters.Add(c.Aggregate.UniqueId, ParameterStoreModel.From(c.Aggregate.CreateSnapshot()));
        // The event is recorded on the caller's own aggregate after it is stored, and then its
        // events are passed to the Handler.
        c.Aggregate.RecordEvent(new Application.Domain.Events.ParameterStored(c.Aggregate.UniqueId));
        c.Handler?.SendAllRecordedEvents(c.Aggregate);
    }

    private string HandleLoadComponentFileNameByComponentId(LoadComponentFileNameByComponentId c)
    {
        // Collects the distinct file names of the component's parameters. For example, three
        // parameters that all name file A give one name, which is returned. Two different names
        // throw. A component with no parameters yields null from FirstOrDefault.
        var fileNames = _parameters.Values.Where(p => p.ComponentUId.Equals(c.ComponentId)).Select(p => p.FileName).Distinct().ToArray();
        if (fileNames.Length > 1)
        {
            throw new InvalidOperationException();
        }

        return fileNames.FirstOrDefault();
    }

    /// <summary>
    /// Returns each matching store model's StoreModel, copied into an array, in the form
    /// ParameterSerializer writes out.
    /// </summary>
    private IEnumerable<Serialization.ParameterStoreModel> HandleLoadStoreModelsByComponentId(Messages.LoadParametersByComponentId c) =>
        _parameters.Values.Where(parameter => parameter.ComponentUId.Equals(c.ComponentId))
            .Select(p => p.StoreModel).ToArray();

    /// <summary>
    /// Materialized on the agent's thread, so later changes to _parameters do not reach the
    /// caller's enumeration.
    /// </summary>
    private IEnumerable<Parameter> HandleLoadParametersByParameterValue(LoadParametersByParameterValue c) =>
        _parameters.Values.Where(p => c.Value.Equals(p.Value, StringComparison.OrdinalIgnoreCase))
            .Select(item => new Parameter(item.CreateParameterSnapshot())).ToArray();

    /// <summary>
    /// Parameters whose Visible equals 2 are left out; any other Visible value is returned.
    /// </summary>
    private IEnumerable<Parameter> HandleLoadVisibleParametersByComponentId(LoadVisibleParametersByComponentId c) =>
        _parameters.Values
            .Where(p => p.ComponentUId == c.ComponentId)
            .Where(p => p.Visible != 2)
            .Select(item => new Parameter(item.CreateParameterSnapshot())).ToArray();

    /// <summary>
    /// Like the value lookup, this result is materialized and case-insensitive.
    /// </summary>
    private IEnumerable<Parameter> HandleLoadParametersByBindedVariable(LoadParametersByBindedVariableName c) =>
        _parameters.Values.Where(p => c.BindedVariableName.Equals(p.BindedVariableName, StringComparison.OrdinalIgnoreCase))
            .Select(item => new Parameter(item.CreateParameterSnapshot())).ToArray();

    /// <summary>
    /// Drops every stored parameter.
    /// </summary>
    private void HandleResetRepository(ResetRepository arg) => _parameters.Clear();

    /// <summary>
    /// Uses FirstOrDefault, so unlike the SingleOrDefault lookup in the update handler it never
    /// throws on repeated ids. An unknown id answers null.
    /// </summary>
    private Parameter? HandleLoadByUniqueId(LoadParameterByUniqueId c)
    {
        var parameterStoreModel = _parameters.Values.FirstOrDefault(item => item.UniqueId == c.ParameterUId);
        if (parameterStoreModel is null)
        {
            return null;
        }

        return new Parameter(parameterStoreModel.CreateParameterSnapshot());
    }

    /// <summary>
    /// The array is filled when the handler runs, and each element is a new Parameter built from
    /// the store model's snapshot.
    /// </summary>
    private IEnumerable<Parameter> HandleLoadParametersByComponentId(LoadParametersByComponentId c) =>
        _parameters.Values.Where(p => p.ComponentUId == c.ComponentId)
            .Select(item => new Parameter(item.CreateParameterSnapshot()))
            .ToArray();
}
