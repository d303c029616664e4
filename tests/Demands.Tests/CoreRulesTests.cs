/*
 * Checks small core rules with no services: DocumentNumber parsing and validation, inclusive
 * Period bounds and day enumeration, and a StaticBusinessTransactionContext scoped to one
 * operation.
 */
using Demands.Core;
using Demands.Core.Model;

namespace Demands.Tests;

public class CoreRulesTests
{
    [Fact]
    public void DocumentNumber_parses_prefix_and_value_and_finds_one_number_in_text()
    {
        // The text before the dot becomes the prefix and the part after it the value, so "2403.15"
        // gives "2403" and 15.
        var number = DocumentNumber.ParseExact("2403.15");
        Assert.Equal("2403", number.Prefix);
        Assert.Equal(15, number.Value);
        Assert.Equal("2403.15", number.ToString());
        Assert.Same(DocumentNumber.Draft, DocumentNumber.ParseExact(""));

        Assert.True(DocumentNumber.IsValid("см. 2403.15"));
        // Text holding two numbers is rejected, while one number inside other text is accepted.
        Assert.False(DocumentNumber.IsValid("2403.15 и 2404.16"));
        Assert.False(DocumentNumber.IsValid("2413.15"));
    }

    [Fact]
    public void Period_contains_dates_inclusively_and_open_ends_reach_infinity()
    {
        var march = new Period { StartDate = new DateTime(2024, 3, 1), FinishDate = new DateTime(2024, 3, 31) };
        Assert.True(march.Contains(new DateTime(2024, 3, 31)));
        Assert.False(march.Contains(new DateTime(2024, 4, 1)));
        Assert.True(new Period { StartDate = new DateTime(2024, 3, 1) }.Contains(new DateTime(2099, 1, 1)));
        Assert.False(Period.NotDefined.Contains(DateTime.Today));
        Assert.True(march.Contains(new Period { FinishDate = new DateTime(2024, 3, 10) }));
        // A period ending at noon on its third day still counts that day, giving three days.
        Assert.Equal(3, new Period { StartDate = new DateTime(2024, 3, 1), FinishDate = new DateTime(2024, 3, 3, 12, 0, 0) }.AsDaysEnumerable().Count());
    }

    [Fact]
    public async Task Transaction_context_belongs_to_one_operation_and_set_overwrites()
    {
        var context = new StaticBusinessTransactionContext();
        async Task<string> Operation(string value)
        {
            // Each Operation begins its own context, so the other concurrent run never sees its
            // key and Set overwrites only within the same scope. Task.WhenAll returns the results
            // in call order.
            using var _ = StaticBusinessTransactionContext.Begin();
            Assert.False(context.Has("key"));
            context.Set("key", "old");
            context.Set("key", value);
            await Task.Yield();
            return context.GetOrDefault<string>("key");
        }

        var results = await Task.WhenAll(Operation("a"), Operation("b"));
        Assert.Equal(["a", "b"], results);
    }
}
