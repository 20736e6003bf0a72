/*
 * Runs every data-access job once against a single component and prints what each returns, while
 * the three printing agents show errors, log lines and handler events as they arrive. The
 * component, parameter and variable repositories are separate mailboxes, and the serializer is
 * given the parameter repository to read the component's parameters from. Each step either awaits
 * its Ask or queues its Send ahead of a later Ask on the same agent, so the steps run in the order
 * written. The reset, printed as step 7, runs last so that steps 8 and 9 still find stored
 * parameters.
 */
using FunctionalProgramming;
using StandardComponentEditor.Application.Domain;
using StandardComponentEditor.Application.Domain.Component;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Domain.Variable;
using StandardComponentEditor.Application.Messages;
using StandardComponentEditor.Application.Messages.ComponentRepository;
using StandardComponentEditor.Application.Messages.ParameterRepository;
using StandardComponentEditor.Application.Messages.VariableRepository;
using StandardComponentEditor.DAL;
using StandardComponentEditor.DAL.Example;

// A caller of the DAL: creates and joins the agents, then runs each job once on a small component.
var errors = new PrintingAgent("error");
var log = new PrintingAgent("log");
var handler = new PrintingAgent("handler");
var components = new ComponentRepository(errors, log);
var parameters = new ParameterRepository(errors, log);
var variables = new VariableRepository(errors, log);
var serializer = new ParameterSerializer(errors, parameters, log);
// A relative path resolves against the working directory, which is why step 8 prints it through
// Path.GetFullPath.
var fileName = args.Length > 0 ? args[0] : "parameters.json";
// Shows each parameter's snapshot name with its value; the value prints as its record text, for
// example ParameterValue { Value = 50 }, and a null value prints as nothing.
string Show(IEnumerable<Parameter> all) => string.Join(", ", all.Select(p => $"{p.CreateSnapshot().Name} = {p.Value}"));

Console.WriteLine("1. store components and look up a name (the second create is refused)");
var componentId = Guid.NewGuid();
await components.Send(new CreateComponent(new Component(componentId, "Valve")));
// This create reuses the first id, and the step heading expects it to be refused. The lookup after
// it is queued behind both Sends on the same mailbox, so it sees their outcome and should print
// Valve.
await components.Send(new CreateComponent(new Component(componentId, "Pump")));
var name = await components.Ask<Option<string>>(new LoadComponentNameByUniqueId(componentId));
Console.WriteLine($"   name: {name.Match(n => n, () => "none")}");

Console.WriteLine("2. store parameters");
// Visible 1 shows a parameter. Mode is built with 2, so the visible lookup leaves it out, as Job3
// in the tests expects. Every parameter gets the file valve.json, which the file-name lookup gives
// back.
Parameter NewParameter(int channel, string parameterName, BaseParameterValue value, int visible) => new(new ParameterSnapshot(
    Guid.NewGuid(), componentId, visible, 1, 0, new TypeName("INT"), parameterName, parameterName, $"{parameterName} of the valve",
    null, 0, null, null, "Valve", "", false, [], value, false, "valve.json", channel));
var opening = NewParameter(1, "Opening", new ParameterValue("50"), 1);
var speed = NewParameter(2, "Speed", new BindedVariable("Main.Speed", new TypeName("INT")), 1);
var mode = NewParameter(3, "Mode", new ParameterValue("Auto"), 2);
foreach (var parameter in new[] { opening, speed, mode })
{
    // Ask, unlike Send, waits until each create is handled. An exception in the handler reaches
    // the error agent and is also rethrown here.
    await parameters.Ask<object?>(new CreateParameter(parameter, handler));
}

Console.WriteLine("3. look parameters up");
Console.WriteLine($"   by id: {Show([(await parameters.Ask<Parameter?>(new LoadParameterByUniqueId(opening.UniqueId)))!])}");
Console.WriteLine($"   by component: {Show(await parameters.Ask<IEnumerable<Parameter>>(new LoadParametersByComponentId(componentId)))}");
Console.WriteLine($"   visible: {Show(await parameters.Ask<IEnumerable<Parameter>>(new LoadVisibleParametersByComponentId(componentId)))}");
// The lookup names are lower case and the stored ones are not. The tests expect matching to ignore
// case, so main.speed finds Speed and auto finds Mode.
Console.WriteLine($"   bound to main.speed: {Show(await parameters.Ask<IEnumerable<Parameter>>(new LoadParametersByBindedVariableName("main.speed")))}");
Console.WriteLine($"   value auto: {Show(await parameters.Ask<IEnumerable<Parameter>>(new LoadParametersByParameterValue("auto")))}");
Console.WriteLine($"   file name: {await parameters.Ask<string?>(new LoadComponentFileNameByComponentId(componentId))}");

Console.WriteLine("4. update parameters");
await parameters.Ask<object?>(new UpdateParameterByUniqueId(opening.UniqueId, p => p.Value = new ParameterValue("75"), handler));
// Update gets every matching parameter in one call and sets each of them to Manual.
await parameters.Ask<object?>(new UpdateParameterByVariableName("AUTO", all =>
{
    foreach (var p in all)
    {
        p.Value = new ParameterValue("Manual");
    }
}, handler));
// Select is lazy, so the assignment runs only when the repository enumerates what Update returns.
// That returned sequence, here just Speed, is also what the message treats as changed.
await parameters.Ask<object?>(new UpdateParametersByComponentUId(componentId, all => all.Where(p => p.UniqueId == speed.UniqueId)
    .Select(p => { p.Value = new ConstBindedVariable("Main.MaxSpeed"); return p; }), handler));
Console.WriteLine($"   now: {Show(await parameters.Ask<IEnumerable<Parameter>>(new LoadParametersByComponentId(componentId)))}");

Console.WriteLine("5. store, update and remove variables");
var variable = new Variable(Guid.NewGuid(), new VariableName("Speed", "Main"), new TypeName("INT"));
// An event recorded before the create reaches the handler first, ahead of VariableStored, as Job5
// in the tests expects.
variable.RecordEvent("Speed added by the example");
await variables.Ask<object?>(new CreateVarible(variable, handler));
// v is not null here because the create was handled first. The new Variable keeps the id and name
// and changes the type to REAL.
await variables.Ask<object?>(new UpdateVariableByUniqueId(variable.UniqueId,
    v => new Variable(v!.UniqueId, v.VariableName, new TypeName("REAL")), handler));
var limitId = Guid.NewGuid();
// No variable has this id, so Update receives null and the lambda ignores it. The update therefore
// stores a new Limit variable, which the next message removes.
await variables.Ask<object?>(new UpdateVariableByUniqueId(limitId, _ => new Variable(limitId, new VariableName("Limit", "Main"), new TypeName("INT")), handler));
await variables.Ask<object?>(new RemoveVariableByUniqueId(limitId, handler));

Console.WriteLine("6. look variables up");
Console.WriteLine($"   by id: {(await variables.Ask<Variable?>(new LoadVariableByUniqueId(variable.UniqueId)))?.VariableName}");
// Full names have the form ProgramName.Name and, per the tests, they match regardless of case.
Console.WriteLine($"   by name main.speed: {(await variables.Ask<Variable?>(new LoadVariableByName("main.speed")))?.UniqueId}");
Console.WriteLine($"   type of main.speed: {await variables.Ask<TypeName?>(new LoadTypeNameByVariableName("main.speed"))}");
Console.WriteLine($"   all: {string.Join(", ", (await variables.Ask<IEnumerable<Variable>>(new LoadAllVariables())).Select(v => v.TypeName))}");
Console.WriteLine($"   all names: {string.Join(", ", await variables.Ask<IEnumerable<string>>(new LoadAllVariableNames()))}");
// Gives bare names without the program prefix, unlike the full names on the line above.
Console.WriteLine($"   names in Main: {string.Join(", ", await variables.Ask<IEnumerable<string>>(new LoadVariableNamesByProgramName("Main")))}");

Console.WriteLine($"8. save the component's parameters to {Path.GetFullPath(fileName)}");
// The serializer reads the component's parameters from the parameter repository and writes them as
// a JSON array; SerializeResult then goes to handler.
await serializer.Ask<object?>(new Serialize(componentId, fileName, handler));

Console.WriteLine("9. read the parameter file");
// Reads back the file just written. The DeserializeResult carries the given component id and the
// content Valve, and the printing agent shows its entries.
await serializer.Ask<object?>(new Deserialize(fileName, componentId, "Valve", handler));

Console.WriteLine("7. reset each repository");
// These Sends are not awaited until handled, but the lookups below queue behind each reset on the
// same mailbox. They therefore see emptied repositories, and the expected output is none and two
// zeros.
await components.Send(new ResetRepository());
await parameters.Send(new ResetRepository());
await variables.Send(new ResetRepository());
name = await components.Ask<Option<string>>(new LoadComponentNameByUniqueId(componentId));
Console.WriteLine($"   name: {name.Match(n => n, () => "none")}, parameters: {(await parameters.Ask<IEnumerable<Parameter>>(new LoadParametersByComponentId(componentId))).Count()}, variables: {(await variables.Ask<IEnumerable<Variable>>(new LoadAllVariables())).Count()}");
