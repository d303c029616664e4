// Stand-in for the host SDK's Solo.Toolbox.Chains: orders steps by IsDependentOn and runs them in that order.
namespace Solo.Toolbox.Chains;

public class ChainRunner<T> where T : IChainStep
{
    public ChainRunner(IEnumerable<T> steps)
    {
        Steps = Order(steps.ToList());
    }

    /// <summary>
    /// The steps, each after every step it depends on; steps with no dependency between them keep
    /// their given order.
    /// </summary>
    public IReadOnlyList<T> Steps { get; }

    /// <summary>
    /// Runs the steps one after another in dependency order.
    /// </summary>
    public async Task Run(Func<T, Task> execute)
    {
        foreach (var step in Steps)
            await execute(step);
    }

    private static List<T> Order(List<T> steps)
    {
        var ordered = new List<T>(steps.Count);
        var pending = new List<T>(steps);
        while (pending.Count > 0)
        {
            // The first pending step that depends on no other pending step goes next.
            var next = pending.FirstOrDefault(step => !pending.Any(other =>
                !ReferenceEquals(other, step) && step.IsDependentOn(other)));
            if (next == null)
                throw new InvalidOperationException(
                    "Cyclic dependency between chain steps: " + string.Join(", ", pending.Select(x => x.GetType().Name)));
            ordered.Add(next);
            pending.Remove(next);
        }

        return ordered;
    }
}
