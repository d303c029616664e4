/*
 * Checks PeriodParser on Russian period phrases: ParseExact reads only "с … по …" bounds with
 * day-first dates, while Parse also reads quarters, months, day counts and dash ranges. Every
 * unreadable, reversed or impossible period comes back as null rather than as an exception.
 */
using System.Globalization;
using Demands.Services.PeriodParser;

namespace Demands.Tests.Services;

/// <summary>
/// The period phrases PeriodParser reads (Parse and ParseExact), and the phrases it refuses.
/// </summary>
public class PeriodParserTests
{
    public PeriodParserTests()
    {
        // xUnit builds a new instance for each test, so every test runs under ru-RU; the phrases
        // and their day-first dates are written for that culture.
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("ru-RU");
    }

    [Fact]
    public void ParseExact_reads_both_bounds_and_open_ends()
    {
        var parser = new PeriodParser();

        var both = parser.ParseExact("с 01.02.2024 по 05.02.2024");
        Assert.Equal(new DateTime(2024, 2, 1), both.StartDate);
        Assert.Equal(new DateTime(2024, 2, 5), both.FinishDate);

        var fromOnly = parser.ParseExact("с 01.02.2024");
        Assert.Equal(new DateTime(2024, 2, 1), fromOnly.StartDate);
        Assert.Null(fromOnly.FinishDate);

        var toOnly = parser.ParseExact("по 05.02.2024");
        Assert.Null(toOnly.StartDate);
        Assert.Equal(new DateTime(2024, 2, 5), toOnly.FinishDate);

        Assert.Null(parser.ParseExact("вчера"));
        Assert.Null(parser.ParseExact("с неделю"));
    }

    [Fact]
    public void Parse_reads_quarters_months_day_counts_and_digit_ranges()
    {
        var parser = new PeriodParser();

        var quarter = parser.Parse("3 квартал 2017");
        // Quarter 3 runs from July 1 to September 30: the finish is the quarter's last day, not
        // the first day of the next quarter.
        Assert.Equal((new DateTime(2017, 7, 1), new DateTime(2017, 9, 30)), (quarter.StartDate, quarter.FinishDate));

        var month = parser.Parse("Февраль 2024");
        // 2024 is a leap year, so the month ends on February 29.
        Assert.Equal((new DateTime(2024, 2, 1), new DateTime(2024, 2, 29)), (month.StartDate, month.FinishDate));

        var during = parser.Parse("в течение 10 дней");
        // The finish is today plus ten, so "10 дней" counts ten days after today rather than ten
        // days that include it.
        Assert.Equal((DateTime.Today, DateTime.Today.AddDays(10)), (during.StartDate, during.FinishDate));

        var digits = parser.Parse("01.02.2024 - 05.02.2024");
        Assert.Equal((new DateTime(2024, 2, 1), new DateTime(2024, 2, 5)), (digits.StartDate, digits.FinishDate));

        var words = parser.Parse("с 1 марта 2017 по 10 апреля 2017");
        Assert.Equal((new DateTime(2017, 3, 1), new DateTime(2017, 4, 10)), (words.StartDate, words.FinishDate));
    }

    [Fact]
    public void Reversed_unknown_or_impossible_periods_give_null()
    {
        var parser = new PeriodParser();

        // Reversed bounds are not swapped; the whole period is refused.
        Assert.Null(parser.Parse("с 10.03.2024 по 01.03.2024"));
        Assert.Null(parser.Parse("05.02.2024 - 01.02.2024"));
        Assert.Null(parser.Parse("5 квартал 2017"));
        Assert.Null(parser.Parse("в течение 0 дней"));
        Assert.Null(parser.Parse(""));
        Assert.Null(parser.ParseExact("с 32.01.2024 по 05.02.2024"));
    }
}
