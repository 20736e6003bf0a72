using AgentModel.Contract;
using StandardComponentEditor.Application.Domain.Parameter;

namespace StandardComponentEditor.Application.Messages.ParameterRepository;

/// <summary>
/// Stores a new parameter; its events go to the handler.
/// </summary>
public record CreateParameter(Parameter Aggregate, IAgent<object>? Handler);
