/*
 * Turns documents and dates into long sort keys for ordering search results.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Extensions;

public static class SearchExtensions
{
    private static readonly DateTime Epoch = new(1970, 1, 1);

    public static long GetNumberSortOrder(this Document self)
    {
        // Drafts use their creation year and month: March 2024 with value 42 gives 20240300000042.
        var prefix = self.Number == DocumentNumber.Draft
            ? self.CreateDate.ToString("yyyyMM")
            : $"20{self.Number.Prefix}";
        return long.Parse($"{prefix}{self.Number.Value:D8}");
    }

    public static long GetSortOrder(this DateTime self)
    {
        // Milliseconds since 1970-01-01: 1970-01-02 gives 86400000, and earlier dates give
        // negative values.
        return (long)(self - Epoch).TotalMilliseconds;
    }
}
