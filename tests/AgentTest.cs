/*
 * Builds, for each test, the three repositories and the serializer joined as in the example, with
 * collectors as error handler, log agent and event handler. xUnit creates a new instance for every
 * test, so each test gets fresh agents, a fresh ComponentId and its own TempFolder, which Dispose
 * removes. The helpers wrap the Asks that the tests repeat.
 */
namespace StandardComponentEditor.DAL.Tests;

/// <summary>
/// The agents joined as the example joins them; the error handler, log agent and handler are the
/// test's own and keep what they receive. What a test writes goes to TempFolder, removed afterwards.
/// </summary>
public abstract class AgentTest : IDisposable
{
    internal Collector Errors { get; } = new();
    internal Collector Handler { get; } = new();
    internal ComponentRepository Components { get; }
    internal ParameterRepository Parameters { get; }
    internal VariableRepository Variables { get; }
    internal ParameterSerializer Serializer { get; }
    internal Guid ComponentId { get; } = Guid.NewGuid();
    /// <summary>
    /// Only a path; nothing creates the folder until a test writes into it.
    /// </summary>
    internal string TempFolder { get; } = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

    protected AgentTest()
    {
        var log = new Collector();
        Components = new ComponentRepository(Errors, log);
        Parameters = new ParameterRepository(Errors, log);
        Variables = new VariableRepository(Errors, log);
        Serializer = new ParameterSerializer(Errors, Parameters, log);
    }

    public void Dispose()
    {
        // A test that writes no file leaves the folder uncreated, hence the check. The delete is
        // recursive.
        if (Directory.Exists(TempFolder))
        {
            Directory.Delete(TempFolder, true);
        }
    }

    /// <summary>
    /// Defaults to this test's component. Passing another id gives a parameter that the component
    /// lookups must leave out.
    /// </summary>
    internal Parameter NewParameter(BaseParameterValue value, int visible = 1, string fileName = "valve.json",
        Guid? componentId = null) =>
        new(new ParameterSnapshot(Guid.NewGuid(), componentId ?? ComponentId, visible, 1, 2, new TypeName("INT"), "Opening",
            "Opening", "Opening of the valve", null, 0, 0, 100, "Valve", "", false, [], value, false, fileName, 3));

    internal static Variable NewVariable(string name) =>
        new(Guid.NewGuid(), new VariableName(name, "Main"), new TypeName("INT"));

    /// <summary>
    /// Gives "none" when the repository answers with None.
    /// </summary>
    internal async Task<string> ComponentName(Guid id) =>
        (await Components.Ask<Option<string>>(new LoadComponentNameByUniqueId(id))).Match(name => name, () => "none");

    internal Task<Parameter?> LoadParameter(Guid id) => Parameters.Ask<Parameter?>(new LoadParameterByUniqueId(id));

    internal Task<Variable?> LoadVariable(Guid id) => Variables.Ask<Variable?>(new LoadVariableByUniqueId(id));

    /// <summary>
    /// ToArray fixes the ids in answer order, so Assert.Equal compares them by position.
    /// </summary>
    internal async Task<Guid[]> LoadParameterIds(object question) =>
        (await Parameters.Ask<IEnumerable<Parameter>>(question)).Select(p => p.UniqueId).ToArray();
}
