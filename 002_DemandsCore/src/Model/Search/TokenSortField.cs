namespace Demands.Core.Model.Search
{
    /// <summary>
    /// NotSpecified is 0, so an unset field means no sort field was chosen.
    /// </summary>
    public enum TokenSortField
    {
        NotSpecified,
        Id,
        StringValue,
        NumberValue,
        DecimalValue,
        DateTimeValue,
        Statistic,

        // Aliases: names other parts use for the members above (same values).
        Title = StringValue, // set by SectionFactory: sort by the token text (the number as shown)
        Value = DateTimeValue, // set by SectionFactory: every such tab sorts on a time token

        // Aliases: the index's names for the members above (read by the search infrastructure, which
        // hands them to the index): which of a document's tokens of the sort definition gives its key.
        First = NotSpecified, // no field chosen: the first token, as the index sorts by default
        Current = StringValue, // Title: the token the query asks for, else the first
        Index = Id, // the token's place among the definition's known values
        Min = NumberValue, // the number sort of the API: the smallest value (a document has one number)
        Last = DecimalValue, // the last token, in the order the document gives them
        Max = DateTimeValue, // Value: the latest of the document's times
        Count = Statistic // how many tokens the document has
    }
}
