// Stand-in for the agent library: written from its callers in this project, not the library itself.
using System.Threading.Channels;
using AgentModel.Contract;

namespace AgentModel;

/// <summary>
/// A mailbox: messages are handled one at a time, in the order in which they were sent, each by the
/// handler registered for its type. An exception in a handler goes to the error handler (and fails
/// that Ask), and the agent goes on with the next message.
/// </summary>
public abstract class BaseAgent : IReplyAgent
{
    private readonly Channel<(object Message, TaskCompletionSource<object?>? Reply)> _mailbox =
        Channel.CreateUnbounded<(object, TaskCompletionSource<object?>?)>();

    private readonly Dictionary<Type, Func<object, Task<object?>>> _handlers = new();
    private readonly IAgent<Exception> _errorHandler;
    private readonly IAgent<LogMessage>? _logAgent;
    private readonly string? _name;
    private readonly bool _logHandledMessages;

    /// <param name="errorHandler">Receives every exception that a handler throws.</param>
    /// <param name="logAgent">Receives the log lines, when given.</param>
    /// <param name="name">The agent's name in its log lines; its type name when null.</param>
    /// <param name="logHandledMessages">Whether a log line is sent for each handled message.</param>
    protected BaseAgent(IAgent<Exception> errorHandler, IAgent<LogMessage>? logAgent = null, string? name = null,
        bool logHandledMessages = true)
    {
        _errorHandler = errorHandler;
        _logAgent = logAgent;
        _name = name;
        _logHandledMessages = logHandledMessages;
        _ = Task.Run(HandleMessagesAsync);
    }

    public Task Send(object message) => _mailbox.Writer.WriteAsync((message, null)).AsTask();

    public async Task<TResult> Ask<TResult>(object message)
    {
        var reply = new TaskCompletionSource<object?>(TaskCreationOptions.RunContinuationsAsynchronously);
        await _mailbox.Writer.WriteAsync((message, reply));
        return (TResult)(await reply.Task)!;
    }

    protected void RegisterHandler<T>(Action<T> handler) =>
        _handlers[typeof(T)] = message =>
        {
            handler((T)message);
            return Task.FromResult<object?>(null);
        };

    protected void RegisterHandler<T>(Func<T, Task> handler) =>
        _handlers[typeof(T)] = async message =>
        {
            await handler((T)message);
            return null;
        };

    protected void RegisterAskHandler<T, TResult>(Func<T, TResult> handler) =>
        _handlers[typeof(T)] = message => Task.FromResult<object?>(handler((T)message));

    private async Task HandleMessagesAsync()
    {
        await foreach (var (message, reply) in _mailbox.Reader.ReadAllAsync())
        {
            try
            {
                if (!_handlers.TryGetValue(message.GetType(), out var handler))
                {
                    throw new InvalidOperationException($"No handler for {message.GetType().Name}.");
                }

                var result = await handler(message);
                if (_logHandledMessages && _logAgent is not null)
                {
                    await _logAgent.Send(new LogMessage($"{_name ?? GetType().Name} handled {message.GetType().Name}"));
                }

                reply?.SetResult(result);
            }
            catch (Exception e)
            {
                await _errorHandler.Send(e);
                reply?.SetException(e);
            }
        }
    }
}
