/*
 * Moves a component's parameters between the parameter repository and a JSON file. Serialize asks
 * the repository for the component's serialization models, creates the target folder if it is
 * missing, writes indented JSON and replies SerializeResult. Deserialize reads and parses the file
 * and replies with a DeserializeResult carrying the component id, its content and one
 * DeserializedData per store model. Both reply only when the command has a Sender, and both use
 * the same serializer options.
 */
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using AgentModel;
using AgentModel.Contract;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Messages;
using StandardComponentEditor.DAL.Serialization;
using LoadParametersByComponentId = StandardComponentEditor.DAL.Messages.LoadParametersByComponentId;
using ParameterStoreModel = StandardComponentEditor.DAL.Serialization.ParameterStoreModel;

namespace StandardComponentEditor.DAL;

internal class ParameterSerializer : BaseAgent
{
    private readonly IReplyAgent _parameterRepository;

    private readonly JsonSerializerOptions _options = new()
    {
        AllowTrailingCommas = true,
        WriteIndented = true,
        Encoder = JavaScriptEncoder.Create(System.Text.Unicode.UnicodeRanges.All)
    };

    public ParameterSerializer(
        IAgent<Exception> errorHandler,
        IRepositoryAgent<Parameter> parameterRepository,
        IAgent<LogMessage>? logAgent = null)
        : base(errorHandler, logAgent, null, false)
    {
        _parameterRepository = parameterRepository;
        RegisterHandler<Serialize>(HandleSerialize);
        RegisterHandler<Deserialize>(HandleDeserialize);
    }

    private async Task HandleDeserialize(Deserialize command)
    {
        // A file whose JSON is the literal null deserializes to null and throws. DefaultValue is
        // turned into text with ToString, while a null DefaultValue stays null.
        var storeModels = JsonSerializer.Deserialize<IEnumerable<ParameterStoreModel>>(
                              await File.ReadAllTextAsync(command.FileName), _options) ??
                          throw new InvalidOperationException();

        if (command.Sender is not null)
        {
            await command.Sender.Send(
                new DeserializeResult(command.ComponentId, command.ComponentContent, storeModels.Select(
                    storeModel => new DeserializedData
                    {
                        ChannelId = storeModel.ChannelId,
                        Description = storeModel.Description,
                        DefaultValue = storeModel.DefaultValue?.ToString(),
                        ChannelType = storeModel.ChannelType,
                        Value = storeModel.Value
                    })));
        }
    }

    private async Task HandleSerialize(Serialize command)
    {
        // A null reply from the repository throws before any folder or file is touched.
        var storeModels = await _parameterRepository.Ask<IEnumerable<ParameterStoreModel>>(new LoadParametersByComponentId(command.ComponentId)) ??
                          throw new InvalidOperationException();

        // Null for a root path and an empty string for a bare file name are both skipped, so a
        // file in the working folder is written without creating a folder.
        var directory = Path.GetDirectoryName(command.FileName);

        if (!string.IsNullOrEmpty(directory))
        {
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        // The whole file is replaced with the serialized models, and the reply is sent only after
        // the write completes.
        await File.WriteAllTextAsync(command.FileName, JsonSerializer.Serialize(storeModels, _options));

        if (command.Sender is not null)
        {
            await command.Sender.Send(new SerializeResult(command.ComponentId));
        }
    }
}
