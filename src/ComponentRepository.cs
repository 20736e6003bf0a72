/*
 * Keeps an in-memory map from component unique id to a snapshot taken when the component is
 * created, and answers three messages: create, reset and a name lookup. The constructor registers
 * a handler per message type. Create and reset change the map, and the name lookup only reads it.
 */
using System.Diagnostics.CodeAnalysis;
using AgentModel;
using AgentModel.Contract;
using FunctionalProgramming;
using StandardComponentEditor.Application.Domain.Component;
using StandardComponentEditor.Application.Messages;
using StandardComponentEditor.Application.Messages.ComponentRepository;

namespace StandardComponentEditor.DAL;

public class ComponentRepository :
    RepositoryAgent<Application.Domain.Component.Component, Guid>
{
    /// <summary>
    /// Keyed by the aggregate's UniqueId, and holds the snapshot rather than the aggregate itself.
    /// </summary>
    private readonly Dictionary<Guid, ComponentSnapshot> _components = new Dictionary<Guid, ComponentSnapshot>();

    [SuppressMessage("Usage", "VSTHRD101:Avoid unsupported async delegates")]
    public ComponentRepository(IAgent<Exception> errorHandler, IAgent<LogMessage> logAgent) :
        base(errorHandler, logAgent)
    {
        RegisterHandler<CreateComponent>(Handle);
        RegisterHandler<ResetRepository>(Handle);
        RegisterAskHandler<LoadComponentNameByUniqueId, Option<string>>(Handle);
    }

    private void Handle(CreateComponent c)
    {
        // TryAdd returns false when the id is already present, so a second create with the same id
        // throws and the first snapshot stays in place.
        if (!_components.TryAdd(c.Aggregate.UniqueId, c.Aggregate.CreateSnapshot()))
        {
            throw new InvalidOperationException();
        }
    }

    private void Handle(ResetRepository c) => _components.Clear();

    private Option<string> Handle(LoadComponentNameByUniqueId c)
    {
        // An unknown id gives None instead of throwing. A found name becomes Option<string>
        // through the implicit conversion that lets the string be returned from this method.
        if (!_components.TryGetValue(c.UniqueId, out var snapshot))
        {
            return Prelude.None;
        }

        return snapshot.Name;
    }
}
