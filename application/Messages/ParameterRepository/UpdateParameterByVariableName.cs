using AgentModel.Contract;
using StandardComponentEditor.Application.Domain.Parameter;

namespace StandardComponentEditor.Application.Messages.ParameterRepository;

/// <summary>
/// Updates, at once, the parameters whose value or bound variable is this name; their events go to the handler.
/// </summary>
public record UpdateParameterByVariableName(string VariableName, Action<IEnumerable<Parameter>> Update, IAgent<object>? Handler);
