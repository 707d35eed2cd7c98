// Stands in for the host program: it does the host's part for the plug-in and no more.
// Usage: FrontHost <terminal name> <restaurant name> <department code>
using System;
using Resto.Front.Api;

PluginContext.Log = new ConsoleLog();
PluginContext.Operations = new HostOperations(args, Guid.NewGuid(), Guid.NewGuid());

var plugin = new Plugin.EntryPoint();
Console.ReadLine();
plugin.Dispose();

// The host log: one line a call, on standard output.
sealed class ConsoleLog : ILog
{
    public void Info(string message) => Console.WriteLine("INFO " + message);
    public void Warn(string message) => Console.WriteLine("WARN " + message);
    public void Error(string message) => Console.WriteLine("ERROR " + message);
    public void Error(string message, Exception exception) => Console.WriteLine($"ERROR {message} {exception.GetType().Name}: {exception.Message}");
}

// Answers from the command line; an argument left out makes the answer that needs it fail.
sealed record HostOperations(string[] Args, Guid AgentId, Guid TerminalId) : IOperationService
{
    public Guid GetHostAgentId() => AgentId;
    public ITerminal GetHostTerminal() => new Terminal(TerminalId, Arg(0, "terminal name"));
    public IRestaurant GetHostRestaurant() => new Restaurant(Arg(1, "restaurant name"), Arg(2, "department code"));

    private string Arg(int index, string name) =>
        index < Args.Length ? Args[index] : throw new InvalidOperationException($"The host was started without a {name}.");
}

sealed record Terminal(Guid Id, string Name) : ITerminal;

sealed record Restaurant(string Name, string DepartmentCode) : IRestaurant;
