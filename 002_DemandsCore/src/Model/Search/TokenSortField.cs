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
        Statistic
    }
}
