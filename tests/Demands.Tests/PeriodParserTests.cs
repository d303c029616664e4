using System.Globalization;
using Demands.Services.PeriodParser;

namespace Demands.Tests;

public class PeriodParserTests
{
    public PeriodParserTests()
    {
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
    public void Parse_reads_a_russian_period_phrase_with_month_words()
    {
        var period = new PeriodParser().Parse("с 1 марта 2017 по 10 апреля 2017");

        Assert.Equal(new DateTime(2017, 3, 1), period.StartDate);
        Assert.Equal(new DateTime(2017, 4, 10), period.FinishDate);
    }
}
