using AgentModel.Contract;
using FunctionalProgramming;
using StandardComponentEditor.Application.Domain.Parameter;

namespace StandardComponentEditor.Application.Messages.ParameterRepository;

/// <summary>
/// Updates the component's parameters; Update gives back those it changed, and their events go to the handler.
/// </summary>
public record UpdateParametersByComponentUId(Guid ComponentUid, Func<FList<Parameter>, IEnumerable<Parameter>> Update, IAgent<object>? Handler);
