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
        Value = DateTimeValue // set by SectionFactory: every such tab sorts on a time token
    }
}
