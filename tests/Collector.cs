using System.Collections.Concurrent;
using AgentModel.Contract;

namespace StandardComponentEditor.DAL.Tests;

/// <summary>
/// A caller's agent that keeps what it receives, in order.
/// </summary>
internal class Collector : IAgent<object>
{
    public ConcurrentQueue<object> Received { get; } = new();

    public Task Send(object message)
    {
        Received.Enqueue(message);
        return Task.CompletedTask;
    }
}
