using AgentModel.Contract;
using StandardComponentEditor.Application.Messages;

namespace StandardComponentEditor.DAL.Example;

/// <summary>
/// A caller's agent that prints each message it receives under its label.
/// </summary>
internal class PrintingAgent(string label) : IAgent<object>
{
    public Task Send(object message)
    {
        Console.WriteLine($"   {label}: {message switch
        {
            Exception e => $"{e.GetType().Name}: {e.Message}",
            DeserializeResult r => $"{r.ComponentContent}: {string.Join("; ", r.Data)}",
            _ => message
        }}");
        return Task.CompletedTask;
    }
}
