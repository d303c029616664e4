/*
 * Holds a document number as a prefix and an integer value, with one shared Draft instance for
 * documents that have no number. ParseExact and ToString convert to and from "prefix.value" text,
 * and the regex finds numbers of that shape in text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Demands.Core.Model;

public sealed class DocumentNumber
{
    /// <summary>
    /// Matches two digits, then 0, 1, 01–09 or 10–12, then a dot and one to six digits. The token
    /// must start the text or follow whitespace, '(' or '&gt;', and must not come straight after an
    /// opening &lt;a&gt; tag. It must be followed by '&lt;/', whitespace, a non-word character or
    /// the end of the text.
    /// </summary>
    private static readonly Regex _docNumberSearchRegex = new Regex(
        "(?<!<a[^>]*>)(" +
        @"(?<=^|\s|\(|\>)" +
        @")(" +
        @"\d\d" +
        @"((0[1-9]?)|(1[0-2]?))" +
        @"\.\d{1,6}" +
        ")" +
        @"(?=</|\s|\W|$)" +
        @"(?!<\s)", RegexOptions.Compiled);

    public string Prefix { get; }
    public int Value { get; }
    
    public static DocumentNumber ParseExact(string number)
    {
        if (number.IsNullOrEmpty())
        {
            return Draft;
        }
        
        // Expects exactly one dot: "2403.007" gives prefix "2403" and value 7, so ToString then
        // yields "2403.7". Text with no dot, or with a non-numeric part after the dot, throws.
        var internalNumber = number.Split('.');
        return new DocumentNumber(internalNumber[0], int.Parse(internalNumber[1]));
    }
    
    public static bool IsValid(string number) => _docNumberSearchRegex.Matches(number).Count == 1;

    public static List<Match> FindAllMatches(string text) => _docNumberSearchRegex.Matches(text).Cast<Match>().ToList();

    public static readonly DocumentNumber Draft = new DocumentNumber();
    private DocumentNumber() { }
    public DocumentNumber(string prefix, int value)
    {
        Prefix = prefix;
        Value = value;
    }
    
    public override string ToString()
    {
        // The class defines no equality operator, so this compares references and only the Draft
        // instance itself prints as empty.
        if (this == Draft)
        {
            return "";
        }

        return $"{Prefix}.{Value}";
    }
}
