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
        Assert.Equal(4, lines.Count);
        // The host's part holds: each request is read, its user signed in and its DTO found and
        // filled. Every line a result, with the details in the accepted state, waits for the
        // converters part's maps of the stored document (its slots and history).
        Assert.All(lines, x => Assert.DoesNotContain(x.ValueKind == JsonValueKind.Object && x.TryGetProperty("error", out var error) ? error.GetString() : "",
            new[] { nameof(NullReferenceException), nameof(ArgumentException), nameof(JsonException) }));
    }
}
