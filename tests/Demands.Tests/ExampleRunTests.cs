using System.Reflection;
using System.Text.Json;

namespace Demands.Tests;

/// <summary>
/// The example run as the README starts it, through its own entry point, on its sample requests
/// (copied beside the test assembly with its settings and org data).
/// </summary>
[Collection("Service locator")]
public class ExampleRunTests
{
    [Fact]
    public void The_sample_runs_each_request_to_one_line()
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            Assembly.Load("Example").EntryPoint!.Invoke(null, [new[] { Path.Combine(AppContext.BaseDirectory, "requests.jsonl") }]);
        }
        finally
        {
            Console.SetOut(console);
        }

        var lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(x => JsonDocument.Parse(x).RootElement).ToList();
        Assert.Equal(5, lines.Count);
        // Every line a result, none an error; the details show the chief's signature on the demand.
        Assert.All(lines, x => Assert.False(x.ValueKind == JsonValueKind.Object && x.TryGetProperty("error", out _), x.ToString()));
        Assert.Equal("OnApprovement", lines[3].GetProperty("document").GetProperty("state").GetString());
        Assert.Equal("Enabled", lines[4].GetProperty("notificationBehavior").GetString());
        Assert.Contains("Согласовано", lines[3].ToString());
    }
}
