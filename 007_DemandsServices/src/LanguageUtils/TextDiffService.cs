using System.Net;
using System.Text;

namespace Demands.Services.LanguageUtils;

/// <summary>
/// Character diff by the longest common subsequence: characters only in the old text are written
/// in &lt;strong&gt;, characters only in the new text in &lt;i&gt;, common ones as they are. The
/// texts are HTML-encoded, so only the tags added here are markup.
/// </summary>
public class TextDiffService : ITextDiffService
{
    private const string DeletedTag = "strong";
    private const string InsertedTag = "i";
    private const long MaxTableSize = 4_000_000;

    public string Diff(string oldText, string newText)
    {
        oldText ??= "";
        newText ??= "";

        // The common start and end are cut off first, so the table covers only the changed middle.
        var prefix = 0;
        while (prefix < oldText.Length && prefix < newText.Length && oldText[prefix] == newText[prefix])
        {
            prefix++;
        }

        var suffix = 0;
        while (suffix < oldText.Length - prefix && suffix < newText.Length - prefix &&
               oldText[oldText.Length - 1 - suffix] == newText[newText.Length - 1 - suffix])
        {
            suffix++;
        }

        var oldMiddle = oldText.Substring(prefix, oldText.Length - prefix - suffix);
        var newMiddle = newText.Substring(prefix, newText.Length - prefix - suffix);

        var result = new StringBuilder();
        Append(result, null, oldText[..prefix]);
        foreach (var (tag, text) in DiffMiddle(oldMiddle, newMiddle))
        {
            Append(result, tag, text);
        }

        Append(result, null, oldText[(oldText.Length - suffix)..]);
        return result.ToString();
    }

    /// <summary>
    /// Runs of equal (tag null), deleted and inserted characters in text order.
    /// </summary>
    private static List<(string Tag, string Text)> DiffMiddle(string oldText, string newText)
    {
        // Past this size the table would not fit in memory: the middles are then shown as
        // replaced whole.
        if ((long)oldText.Length * newText.Length > MaxTableSize)
        {
            return [(DeletedTag, oldText), (InsertedTag, newText)];
        }

        // lengths[i, j]: the longest common subsequence of oldText[i..] and newText[j..].
        var lengths = new int[oldText.Length + 1, newText.Length + 1];
        for (var i = oldText.Length - 1; i >= 0; i--)
        {
            for (var j = newText.Length - 1; j >= 0; j--)
            {
                lengths[i, j] = oldText[i] == newText[j]
                    ? lengths[i + 1, j + 1] + 1
                    : Math.Max(lengths[i + 1, j], lengths[i, j + 1]);
            }
        }

        var runs = new List<(string Tag, StringBuilder Text)>();
        void Add(string tag, char c)
        {
            if (runs.Count == 0 || runs[^1].Tag != tag)
            {
                runs.Add((tag, new StringBuilder()));
            }

            runs[^1].Text.Append(c);
        }

        int x = 0, y = 0;
        while (x < oldText.Length || y < newText.Length)
        {
            if (x < oldText.Length && y < newText.Length && oldText[x] == newText[y])
            {
                Add(null, oldText[x]);
                x++;
                y++;
            }
            else if (y == newText.Length || (x < oldText.Length && lengths[x + 1, y] >= lengths[x, y + 1]))
            {
                Add(DeletedTag, oldText[x++]);
            }
            else
            {
                Add(InsertedTag, newText[y++]);
            }
        }

        return runs.Select(r => (r.Tag, r.Text.ToString())).ToList();
    }

    private static void Append(StringBuilder result, string tag, string text)
    {
        if (text.Length == 0)
        {
            return;
        }

        var encoded = WebUtility.HtmlEncode(text);
        result.Append(tag == null ? encoded : $"<{tag}>{encoded}</{tag}>");
    }
}
