namespace Demands.Common;

/// <summary>
/// Task helpers called by their class name.
/// </summary>
public static class TaskEx
{
    /// <summary>
    /// A completed task carrying the value.
    /// </summary>
    public static Task<T> AsTask<T>(T value) => Task.FromResult(value);

    /// <summary>
    /// Completes when every task has completed.
    /// </summary>
    public static Task WhenAll(IEnumerable<Task> tasks) => Task.WhenAll(tasks);
}
