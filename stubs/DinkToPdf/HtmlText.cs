// Stand-in for DinkToPdf's HTML rendering: takes the visible text out of an HTML string.
using System.Net;
using System.Text.RegularExpressions;

namespace DinkToPdf;

internal static class HtmlText
{
    private static readonly Regex Hidden = new(@"<(head|script|style)\b[^>]*>.*?</\1\s*>",
        RegexOptions.Singleline | RegexOptions.IgnoreCase);
    private static readonly Regex LineBreak = new(
        @"<br\b[^>]*>|</?(p|div|h[1-6]|li|ul|ol|tr|table|thead|tbody|blockquote|pre|section|article|header|footer|hr)\b[^>]*>",
        RegexOptions.IgnoreCase);
    private static readonly Regex CellEnd = new(@"</t[dh]\s*>", RegexOptions.IgnoreCase);
    private static readonly Regex Tag = new(@"<!--.*?-->|<[^>]*>", RegexOptions.Singleline);
    private static readonly Regex Space = new(@"[ \t\r\f\n]+");

    /// <summary>The text lines of the HTML: one per block element or line break, blank ones left out.</summary>
    public static IEnumerable<string> Lines(string html)
    {
        var text = Hidden.Replace(html ?? "", "");
        text = LineBreak.Replace(text, "\n");
        text = CellEnd.Replace(text, " ");
        text = Tag.Replace(text, "");
        return text.Split('\n')
            .Select(line => WebUtility.HtmlDecode(Space.Replace(line, " ")).Replace('\u00A0', ' ').Trim())
            .Where(line => line.Length > 0);
    }
}
