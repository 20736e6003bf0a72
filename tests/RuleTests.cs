/*
 * Drives the component, parameter, variable and serializer agents through Send and Ask messages,
 * then checks what they stored, what reached Handler and which exceptions reached Errors. Each
 * test creates its data with the inherited helpers, awaits every send, and only then asserts, so
 * the checks see the final state. A refused Ask both throws to the caller and leaves one
 * InvalidOperationException in Errors.
 */
namespace StandardComponentEditor.DAL.Tests;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : AgentTest
{
    [Fact]
    public async Task SecondCreateWithSameIdIsRefusedAndFirstKept()
    {
        var id = Guid.NewGuid();
        await Components.Send(new CreateComponent(new Component(id, "Valve")));
        await Components.Send(new CreateComponent(new Component(id, "Pump")));
        var parameter = NewParameter(new ParameterValue("50"));
        await Parameters.Send(new CreateParameter(parameter, null));
        // The copy keeps the original UniqueId but clears Value, so a duplicate that was accepted
        // would show up as a null value at the check below.
        await Parameters.Send(new CreateParameter(new Parameter(parameter.CreateSnapshot() with { Value = null }), null));
        var variable = NewVariable("Speed");
        await Variables.Send(new CreateVarible(variable, null));
        // Same UniqueId and name but REAL instead of the INT type that NewVariable gives, so the
        // check on TypeName tells which create won.
        await Variables.Send(new CreateVarible(new Variable(variable.UniqueId, variable.VariableName, new TypeName("REAL")), null));

        Assert.Equal("Valve", await ComponentName(id));
        Assert.Equal(new ParameterValue("50"), (await LoadParameter(parameter.UniqueId))?.Value);
        Assert.Equal(new TypeName("INT"), (await LoadVariable(variable.UniqueId))?.TypeName);
        // One refusal for each of the three duplicate creates: component, parameter and variable.
        Assert.Equal(3, Errors.Received.OfType<InvalidOperationException>().Count());
    }

    [Fact]
    public async Task UnknownIdsFindNothingAndChangeNothing()
    {
        var unknown = Guid.NewGuid();
        await Parameters.Send(new UpdateParameterByUniqueId(unknown, p => p.Value = null, Handler));
        await Variables.Send(new RemoveVariableByUniqueId(unknown, Handler));

        // An unknown component id reads back as the text "none", not null.
        Assert.Equal("none", await ComponentName(unknown));
        Assert.Null(await LoadParameter(unknown));
        Assert.Null(await LoadVariable(unknown));
        Assert.Null(await Variables.Ask<Variable?>(new LoadVariableByName("Main.Unknown")));
        Assert.Null(await Variables.Ask<TypeName?>(new LoadTypeNameByVariableName("Main.Unknown")));
        // Nothing matched, so the update and remove report nothing to Handler and record no error.
        Assert.Empty(Handler.Received);
        Assert.Empty(Errors.Received);
    }

    [Fact]
    public async Task UpdateByComponentStoresOnlyTheParametersItReturns()
    {
        var changed = NewParameter(new ParameterValue("50"));
        var leftOut = NewParameter(new ParameterValue("60"));
        await Parameters.Send(new CreateParameter(changed, null));
        await Parameters.Send(new CreateParameter(leftOut, null));
        // The selector sets every parameter to "0" but returns only changed, so leftOut staying at
        // "60" shows that changes to parameters left out of the result are not stored.
        await Parameters.Send(new UpdateParametersByComponentUId(ComponentId, all => all
            .Select(p => { p.Value = new ParameterValue("0"); return p; })
            .Where(p => p.UniqueId == changed.UniqueId).ToArray(), Handler));

        Assert.Equal(new ParameterValue("0"), (await LoadParameter(changed.UniqueId))?.Value);
        Assert.Equal(new ParameterValue("60"), (await LoadParameter(leftOut.UniqueId))?.Value);
        // One ParameterStored for the single returned parameter, none for leftOut.
        Assert.Equal(new object[] { new ParameterStored(changed.UniqueId) }, Handler.Received);
    }

    [Fact]
    public async Task UpdateByVariableNameMatchesValueOrBoundNameIgnoringCase()
    {
        var literal = NewParameter(new ParameterValue("Main.Speed"));
        var bound = NewParameter(new BindedVariable("Main.Speed", new TypeName("INT")));
        var other = NewParameter(new ParameterValue("50"));
        foreach (var parameter in new[] { literal, bound, other })
        {
            await Parameters.Send(new CreateParameter(parameter, null));
        }

        // "main.SPEED" differs from "Main.Speed" only in case, yet must match both the literal
        // value and the bound variable's name, while other, holding "50", is left alone.
        await Parameters.Send(new UpdateParameterByVariableName("main.SPEED", all =>
        {
            foreach (var p in all)
            {
                p.Value = new ParameterValue("0");
            }
        }, Handler));

        Assert.Equal(new ParameterValue("0"), (await LoadParameter(literal.UniqueId))?.Value);
        Assert.Equal(new ParameterValue("0"), (await LoadParameter(bound.UniqueId))?.Value);
        Assert.Equal(new ParameterValue("50"), (await LoadParameter(other.UniqueId))?.Value);
        // The expected order is literal then bound, the order in which they were created.
        Assert.Equal(new object[] { new ParameterStored(literal.UniqueId), new ParameterStored(bound.UniqueId) },
            Handler.Received);
    }

    [Fact]
    public async Task ComponentFileNameIsNullForNoneAndRefusedWhenTwo()
    {
        var question = new LoadComponentFileNameByComponentId(ComponentId);
        // No parameter exists yet in this test, so there is no file name to report.
        Assert.Null(await Parameters.Ask<string?>(question));

        await Parameters.Send(new CreateParameter(NewParameter(new ParameterValue("50"), fileName: "a.json"), null));
        await Parameters.Send(new CreateParameter(NewParameter(new ParameterValue("60"), fileName: "b.json"), null));

        // Two parameters of one component with different file names, a.json and b.json, make the
        // question refused instead of one name being picked.
        await Assert.ThrowsAsync<InvalidOperationException>(() => Parameters.Ask<string?>(question));
        Assert.IsType<InvalidOperationException>(Assert.Single(Errors.Received));
    }

    [Fact]
    public async Task StoredValueLoadsBackAsTheSameKindOfValue()
    {
        foreach (var value in new BaseParameterValue[]
                 {
                     new ParameterValue("50"), new BindedVariable("Main.Speed", new TypeName("INT")),
                     new ConstBindedVariable("Main.MaxSpeed")
                 })
        {
            var parameter = NewParameter(value);
            await Parameters.Send(new CreateParameter(parameter, null));

            // Snapshot equality checks that each kind of value, whether plain, bound or
            // const-bound, comes back as that same kind with the same contents.
            Assert.Equal(parameter.CreateSnapshot(), (await LoadParameter(parameter.UniqueId))?.CreateSnapshot());
        }
    }

    [Fact]
    public async Task FileHoldingNullIsRefused()
    {
        Directory.CreateDirectory(TempFolder);
        var fileName = Path.Combine(TempFolder, "null.json");
        // The file holds the JSON literal null, which is valid JSON but yields no object to load.
        await File.WriteAllTextAsync(fileName, "null");

        await Assert.ThrowsAsync<InvalidOperationException>(() =>
            Serializer.Ask<object?>(new Deserialize(fileName, ComponentId, "Valve", Handler)));
        Assert.IsType<InvalidOperationException>(Assert.Single(Errors.Received));
        // The refused load sends nothing to Handler.
        Assert.Empty(Handler.Received);
    }

    [Fact]
    public async Task SavesToBareFileNameInWorkingFolder()
    {
        Directory.CreateDirectory(TempFolder);
        var workingFolder = Directory.GetCurrentDirectory();
        await Parameters.Send(new CreateParameter(NewParameter(new ParameterValue("50")), null));
        try
        {
            // The working folder is shared by the whole process, so it is switched only around the
            // save and restored in finally. Otherwise later tests would resolve relative paths
            // against TempFolder.
            Directory.SetCurrentDirectory(TempFolder);
            await Serializer.Ask<object?>(new Serialize(ComponentId, "valve.json", Handler));
        }
        finally
        {
            Directory.SetCurrentDirectory(workingFolder);
        }

        // The bare name "valve.json" was resolved against the working folder in effect at save
        // time.
        Assert.True(File.Exists(Path.Combine(TempFolder, "valve.json")));
        Assert.Equal(new object[] { new SerializeResult(ComponentId) }, Handler.Received);
    }
}
