/*
 * Runs each job once against the agents that AgentTest builds, and checks both the stored result
 * and what reached the Handler collector. Most messages are sent with Send and checked with a
 * later Ask on the same agent. Each agent handles its mailbox in order, so the Ask's answer comes
 * only after the earlier messages are handled. Jobs 3 and 6 also check that answers keep their
 * contents after a reset.
 */
namespace StandardComponentEditor.DAL.Tests;

/// <summary>
/// One test for each job of the data-access layer, numbered as in the list of jobs.
/// </summary>
public class JobTests : AgentTest
{
    [Fact]
    public async Task Job1_StoresComponentAndLooksUpItsName()
    {
        var id = Guid.NewGuid();
        // Send returns once the message is queued; the Ask inside ComponentName waits behind it.
        await Components.Send(new CreateComponent(new Component(id, "Valve")));

        Assert.Equal("Valve", await ComponentName(id));
    }

    [Fact]
    public async Task Job2_StoresParameterAndSendsParameterStored()
    {
        var parameter = NewParameter(new ParameterValue("50"));
        await Parameters.Send(new CreateParameter(parameter, Handler));

        Assert.Equal(parameter.UniqueId, (await LoadParameter(parameter.UniqueId))?.UniqueId);
        // ParameterStored is sent while the create is handled, so it is already in Handler by the
        // time the load answers.
        Assert.Equal(new object[] { new ParameterStored(parameter.UniqueId) }, Handler.Received);
    }

    [Fact]
    public async Task Job3_LooksParametersUp()
    {
        var literal = NewParameter(new ParameterValue("Auto"));
        var bound = NewParameter(new BindedVariable("Main.Speed", new TypeName("INT")));
        var hidden = NewParameter(new ParameterValue("50"), visible: 2);
        // It has the same literal as literal but belongs to another component, so only the value
        // lookup should return it.
        var otherComponents = NewParameter(new ParameterValue("Auto"), componentId: Guid.NewGuid());
        foreach (var parameter in new[] { literal, bound, hidden, otherComponents })
        {
            // A null handler means this test checks no events.
            await Parameters.Send(new CreateParameter(parameter, null));
        }

        // Expected ids follow creation order. hidden has Visible 2, so it drops out of the visible
        // lookup.
        Assert.Equal([literal.UniqueId, bound.UniqueId, hidden.UniqueId],
            await LoadParameterIds(new LoadParametersByComponentId(ComponentId)));
        Assert.Equal([literal.UniqueId, bound.UniqueId],
            await LoadParameterIds(new LoadVisibleParametersByComponentId(ComponentId)));
        // The mixed case still finds Main.Speed, and auto finds both Auto literals, including the
        // other component's one.
        var byBoundName = await Parameters.Ask<IEnumerable<Parameter>>(new LoadParametersByBindedVariableName("MAIN.speed"));
        var byValue = await Parameters.Ask<IEnumerable<Parameter>>(new LoadParametersByParameterValue("auto"));
        Assert.Equal("valve.json", await Parameters.Ask<string?>(new LoadComponentFileNameByComponentId(ComponentId)));

        // An answer read after a reset still holds what was stored when it was asked.
        await Parameters.Ask<object?>(new ResetRepository());
        // These are asserted after the reset, so they pass only if the answers do not follow the
        // stored data.
        Assert.Equal([bound.UniqueId], byBoundName.Select(p => p.UniqueId));
        Assert.Equal([literal.UniqueId, otherComponents.UniqueId], byValue.Select(p => p.UniqueId));
    }

    [Fact]
    public async Task Job4_UpdatesParameterAndSendsParameterStored()
    {
        var parameter = NewParameter(new ParameterValue("50"));
        await Parameters.Send(new CreateParameter(parameter, null));
        // Only the update is given Handler, so exactly one ParameterStored is expected.
        await Parameters.Send(new UpdateParameterByUniqueId(parameter.UniqueId, p => p.Value = new ParameterValue("75"), Handler));

        Assert.Equal(new ParameterValue("75"), (await LoadParameter(parameter.UniqueId))?.Value);
        Assert.Equal(new object[] { new ParameterStored(parameter.UniqueId) }, Handler.Received);
    }

    [Fact]
    public async Task Job5_StoresUpdatesAndRemovesVariables()
    {
        var speed = NewVariable("Speed");
        // A caller-recorded event comes out first, before the repository's own VariableStored.
        speed.RecordEvent("recorded by the caller");
        var limit = NewVariable("Limit");
        await Variables.Send(new CreateVarible(speed, Handler));
        await Variables.Send(new UpdateVariableByUniqueId(speed.UniqueId,
            v => new Variable(v!.UniqueId, v.VariableName, new TypeName("REAL")), Handler));
        // limit was never created, so Update gets null and v ?? limit stores limit. That gives a
        // VariableStored for it before VariableRemoved.
        await Variables.Send(new UpdateVariableByUniqueId(limit.UniqueId, v => v ?? limit, Handler));
        await Variables.Send(new RemoveVariableByUniqueId(limit.UniqueId, Handler));

        // speed gets one VariableStored for its create and one for its update, and its type is now
        // REAL.
        Assert.Equal(new TypeName("REAL"), (await LoadVariable(speed.UniqueId))?.TypeName);
        Assert.Equal(
            new object[]
            {
                "recorded by the caller", new VariableStored(speed.VariableName), new VariableStored(speed.VariableName),
                new VariableStored(limit.VariableName), new VariableRemoved(limit.VariableName)
            }, Handler.Received);
    }

    [Fact]
    public async Task Job6_LooksVariablesUp()
    {
        var speed = NewVariable("Speed");
        // It has the same bare name as speed in another program, so only the program part tells
        // the two apart.
        var other = new Variable(Guid.NewGuid(), new VariableName("Speed", "Other"), new TypeName("REAL"));
        await Variables.Send(new CreateVarible(speed, null));
        await Variables.Send(new CreateVarible(other, null));

        Assert.Equal(speed.VariableName, (await LoadVariable(speed.UniqueId))?.VariableName);
        // Full-name lookups ignore case: both OTHER.speed and other.SPEED find Other.Speed.
        Assert.Equal(other.UniqueId, (await Variables.Ask<Variable?>(new LoadVariableByName("OTHER.speed")))?.UniqueId);
        Assert.Equal(new TypeName("REAL"), await Variables.Ask<TypeName?>(new LoadTypeNameByVariableName("other.SPEED")));
        var all = await Variables.Ask<IEnumerable<Variable>>(new LoadAllVariables());
        var allNames = await Variables.Ask<IEnumerable<string>>(new LoadAllVariableNames());
        var namesInMain = await Variables.Ask<IEnumerable<string>>(new LoadVariableNamesByProgramName("main"));

        // An answer read after a reset still holds what was stored when it was asked.
        await Variables.Ask<object?>(new ResetRepository());
        Assert.Equal(2, all.Count());
        // All names are full names in creation order, while main matches program Main and gives
        // bare names.
        Assert.Equal(["Main.Speed", "Other.Speed"], allNames);
        Assert.Equal(["Speed"], namesInMain);
    }

    [Fact]
    public async Task Job7_ResetEmptiesEachRepository()
    {
        var id = Guid.NewGuid();
        await Components.Send(new CreateComponent(new Component(id, "Valve")));
        await Parameters.Send(new CreateParameter(NewParameter(new ParameterValue("50")), null));
        await Variables.Send(new CreateVarible(NewVariable("Speed"), null));
        foreach (var repository in new IReplyAgent[] { Components, Parameters, Variables })
        {
            // Send only queues the reset; the Asks below run after each reset is handled.
            await repository.Send(new ResetRepository());
        }

        Assert.Equal("none", await ComponentName(id));
        Assert.Empty(await LoadParameterIds(new LoadParametersByComponentId(ComponentId)));
        Assert.Empty(await Variables.Ask<IEnumerable<Variable>>(new LoadAllVariables()));
    }

    [Fact]
    public async Task Job8_SavesParametersToFileInMissingFolder()
    {
        await Parameters.Send(new CreateParameter(NewParameter(new ParameterValue("50")), null));
        // The folder named missing does not exist, and the serializer is expected to create it.
        var fileName = Path.Combine(TempFolder, "missing", "valve.json");
        await Serializer.Ask<object?>(new Serialize(ComponentId, fileName, Handler));

        var saved = JsonDocument.Parse(await File.ReadAllTextAsync(fileName)).RootElement;
        // One stored parameter gives a one-element array whose Value is the literal's text.
        Assert.Equal("50", Assert.Single(saved.EnumerateArray()).GetProperty("Value").GetString());
        Assert.Equal(new object[] { new SerializeResult(ComponentId) }, Handler.Received);
    }

    [Fact]
    public async Task Job9_ReadsParameterFile()
    {
        Directory.CreateDirectory(TempFolder);
        var fileName = Path.Combine(TempFolder, "valve.json");
        await File.WriteAllTextAsync(fileName,
            """[{ "ChannelId": 3, "Description": "Opening", "DefaultValue": 1, "ChannelType": 2, "Value": "50" },]""");
        await Serializer.Ask<object?>(new Deserialize(fileName, ComponentId, "Valve", Handler));

        var result = Assert.IsType<DeserializeResult>(Assert.Single(Handler.Received));
        Assert.Equal((ComponentId, "Valve"), (result.ComponentId, result.ComponentContent));
        // DeserializedData is a record, so Assert.Equal compares it field by field.
        Assert.Equal(
            new DeserializedData { ChannelId = 3, Description = "Opening", DefaultValue = "1", ChannelType = 2, Value = "50" },
            Assert.Single(result.Data));
    }
}
