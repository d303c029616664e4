// Stand-in for the host SDK's Solo.Toolbox.Extensions: task helpers.
namespace Solo.Toolbox.Extensions;

public static class TaskExtensions
{
    public static Task<T[]> WhenAll<T>(this IEnumerable<Task<T>> tasks) => Task.WhenAll(tasks);

    public static Task WhenAll(this IEnumerable<Task> tasks) => Task.WhenAll(tasks);

    public static Task<T> AsTask<T>(this T value) => Task.FromResult(value);
}
