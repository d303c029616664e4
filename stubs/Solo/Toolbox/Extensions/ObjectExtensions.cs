// Stand-in for the host SDK's Solo.Toolbox.Extensions: helpers over any value.
namespace Solo.Toolbox.Extensions;

public static class ObjectExtensions
{
    /// <summary>
    /// The result of <paramref name="func"/> applied to the value.
    /// </summary>
    public static TResult Let<T, TResult>(this T value, Func<T, TResult> func) => func(value);

    /// <summary>
    /// The same as <see cref="Let{T, TResult}"/>: the result of <paramref name="func"/> applied to the value
    /// (after <c>?.</c>, only for a value that is not null).
    /// </summary>
    public static TResult With<T, TResult>(this T value, Func<T, TResult> func) => func(value);

    /// <summary>
    /// The count followed by the noun in the Russian plural form it takes: <paramref name="one"/> for
    /// 1, 21, 31...; <paramref name="few"/> for 2-4, 22-24...; <paramref name="many"/> for the rest
    /// (the few form when no many form is given). For example 2 and ("задачу", "задачи") give "2 задачи".
    /// </summary>
    public static string ToQuantity(this int count, string one, string few, string many = null)
    {
        var n = Math.Abs(count);
        var form = n % 10 == 1 && n % 100 != 11
            ? one
            : n % 10 is >= 2 and <= 4 && n % 100 is < 12 or > 14
                ? few
                : many ?? few;
        return $"{count} {form}";
    }
}
