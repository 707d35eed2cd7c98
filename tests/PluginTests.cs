/*
 * Tests the plug-in's entry point and the host log sink against a fake host, which records each
 * host log call as a text line and answers the host queries. The constructor installs a fresh
 * FakeHost as both the host logger and the operation service before any plug-in is built. Each
 * test then compares the recorded lines, in order, with the lines it expects.
 */
using System;
using System.Collections.Generic;
using Plugin;
using Plugin.Extension;
using Resto.Front.Api;
using Serilog;
using Xunit;

// PluginContext and Serilog's Log are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PluginTests
{
    private const string StartLine = "WARN Start project:\"iiko-ixtano\", version:\"0.5.49.7\", env:\"official\"";

    private readonly FakeHost host = new FakeHost();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test and replaces the
    /// static context the previous test left.
    /// </summary>
    public PluginTests()
    {
        PluginContext.Log = host;
        PluginContext.Operations = host;
    }

    [Fact]
    public void StartsTheModulesAndStopsThem()
    {
        var plugin = new EntryPoint();
        Assert.Equal(new[] { "INFO Ixtano module started.", "INFO State module started.", StartLine }, host.Lines);

        // Clearing the start lines lets the next check see only what Dispose writes.
        host.Lines.Clear();
        plugin.Dispose();
        Assert.Equal(new[] { "INFO Ixtano module stopped.", "INFO State module stopped.", "INFO Plugin stopped." }, host.Lines);
    }

    [Fact]
    public void AFailingHostQueryGoesToTheHostLog()
    {
        // With this set, GetHostRestaurant throws instead of answering, and the test expects that
        // exception in the host log and no start line.
        host.RestaurantFailure = new InvalidOperationException("no restaurant");

        var plugin = new EntryPoint();

        Assert.Contains("ERROR no restaurant (InvalidOperationException)", host.Lines);
        Assert.DoesNotContain(StartLine, host.Lines);
        plugin.Dispose();
    }

    [Fact]
    public void TheHostLogSinkMapsEachLevel()
    {
        using (var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.IikoSink().CreateLogger())
        {
            logger.Error(new TimeoutException(), "failed {Step}", 1);
            logger.Error("failed");
            logger.Information("info");
            logger.Fatal("fatal");
        }

        // Fatal is expected as a warning line, and the exception's type name in brackets comes
        // from FakeHost's two-argument Error.
        Assert.Equal(new[] { "ERROR failed 1 (TimeoutException)", "ERROR failed", "INFO info", "WARN fatal" }, host.Lines);
    }

    private sealed class FakeHost : ILog, IOperationService
    {
        public readonly List<string> Lines = new List<string>();
        public Exception RestaurantFailure;

        public void Info(string message) => Lines.Add("INFO " + message);
        public void Warn(string message) => Lines.Add("WARN " + message);
        public void Error(string message) => Lines.Add("ERROR " + message);
        public void Error(string message, Exception exception) => Lines.Add($"ERROR {message} ({exception.GetType().Name})");

        public Guid GetHostAgentId() => Guid.NewGuid();
        public ITerminal GetHostTerminal() => new Terminal(Guid.NewGuid(), "Terminal 1");
        public IRestaurant GetHostRestaurant() => RestaurantFailure == null ? new Restaurant("Cafe", "D01") : throw RestaurantFailure;
    }

    private sealed record Terminal(Guid Id, string Name) : ITerminal;

    private sealed record Restaurant(string Name, string DepartmentCode) : IRestaurant;
}
