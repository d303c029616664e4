// Stand-in for the host SDK's Solo.Toolbox.Extensions: string helpers.
namespace Solo.Toolbox.Extensions;

public static class StringExtensions
{
    public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

    public static bool IsNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

    /// <summary>
    /// True when the text contains every non-empty key, ignoring case.
    /// </summary>
    public static bool ContainsAll(this string text, params string[] keys) =>
        text != null && keys.Where(x => !string.IsNullOrEmpty(x)).All(x => text.Contains(x, StringComparison.CurrentCultureIgnoreCase));

    /// <summary>
    /// The text with its first letter in upper case; the rest is kept as is.
    /// </summary>
    public static string Capitalize(this string value) =>
        string.IsNullOrEmpty(value) ? value : char.ToUpper(value[0]) + value[1..];

    public static T ToEnum<T>(this string value) where T : Enum => (T)Enum.Parse(typeof(T), value, true);
}
