using AgentModel.Contract;
using StandardComponentEditor.Application.Domain.Parameter;

namespace StandardComponentEditor.Application.Messages.ParameterRepository;

/// <summary>
/// Updates the parameter with this id; its events go to the handler.
/// </summary>
public record UpdateParameterByUniqueId(Guid ParameterUId, Action<Parameter> Update, IAgent<object>? Handler);
