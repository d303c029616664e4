using System.Text;

namespace Demands.Common.Extensions;

public static class StringExtensions
{
    private const string LatinLayout = "qwertyuiop[]asdfghjkl;'zxcvbnm,.`";
    private const string CyrillicLayout = "йцукенгшщзхъфывапролджэячсмитьбюё";

    /// <summary>
    /// The text as it was meant when typed in the Latin keyboard layout instead of the Russian
    /// one: each key's Latin character becomes the Cyrillic letter on the same key, keeping the
    /// case; other characters are kept. A Guid's hex letters would change too, which is why
    /// callers keep Guid terms out of it.
    /// </summary>
    public static string Romanize(this string value)
    {
        if (string.IsNullOrEmpty(value)) return value;

        var result = new StringBuilder(value.Length);
        foreach (var c in value)
        {
            var index = LatinLayout.IndexOf(char.ToLowerInvariant(c));
            if (index < 0)
                result.Append(c);
            else
                result.Append(char.IsUpper(c) ? char.ToUpperInvariant(CyrillicLayout[index]) : CyrillicLayout[index]);
        }

        return result.ToString();
    }
}
