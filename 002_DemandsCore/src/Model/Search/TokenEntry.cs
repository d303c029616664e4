/*
 * Five nullable typed slots for a token value: Guid, number, date-time, string and decimal.
 */
namespace Demands.Core.Model.Search
{
    public class TokenEntry
    {
        public Guid? GuidValue { get; set; }
        public long? NumberValue { get; set; }
        public DateTime? DateTimeValue { get; set; }
        public string? StringValue { get; set; }
        public decimal? DecimalValue { get; set; }
    }
}
