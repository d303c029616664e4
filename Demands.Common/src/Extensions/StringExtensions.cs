using System.Text;

namespace Demands.Common.Extensions;

public static class StringExtensions
{
    private static readonly Dictionary<char, string> CyrillicToLatin = new()
    {
        ['а'] = "a", ['б'] = "b", ['в'] = "v", ['г'] = "g", ['д'] = "d", ['е'] = "e", ['ё'] = "e",
        ['ж'] = "zh", ['з'] = "z", ['и'] = "i", ['й'] = "i", ['к'] = "k", ['л'] = "l", ['м'] = "m",
        ['н'] = "n", ['о'] = "o", ['п'] = "p", ['р'] = "r", ['с'] = "s", ['т'] = "t", ['у'] = "u",
        ['ф'] = "f", ['х'] = "kh", ['ц'] = "ts", ['ч'] = "ch", ['ш'] = "sh", ['щ'] = "shch", ['ъ'] = "ie",
        ['ы'] = "y", ['ь'] = "", ['э'] = "e", ['ю'] = "iu", ['я'] = "ia",
    };

    /// <summary>
    /// The text with its Cyrillic letters written in Latin ones (ICAO transliteration); other
    /// characters are kept, and an upper-case letter gives a capitalized transliteration.
    /// </summary>
    public static string Romanize(this string value)
    {
        if (string.IsNullOrEmpty(value)) return value;

        var result = new StringBuilder(value.Length);
        foreach (var c in value)
        {
            var lower = char.ToLowerInvariant(c);
            if (!CyrillicToLatin.TryGetValue(lower, out var latin))
                result.Append(c);
            else if (c != lower && latin.Length > 0)
                result.Append(char.ToUpperInvariant(latin[0])).Append(latin, 1, latin.Length - 1);
            else
                result.Append(latin);
        }

        return result.ToString();
    }
}
