/*
 * Turns a free-text Russian description of a date range into a Core.Model.Period by trying a fixed
 * sequence of compiled regexes against the lowercased input. The readings are tried in this order:
 * a span of N days from today, bare day numbers, day.month pairs, full day.month.year dates, a
 * single month name, month-name ranges, a quarter, and finally a lone start or end date. Each
 * pattern builds its dates as text and hands them to DateTime.TryParse, so the outcome depends on
 * the current culture's date order and month names. A default DateTime stands for "not parsed",
 * and a two-sided range is returned only when both ends are set and the start is not after the
 * end. Most patterns return as soon as they match, even with null, so the order of the checks
 * decides which reading wins. Month names and quarters are converted through
 * MonthWordToNumberConverter and QuarterToPeriodConverter.
 */
using System;
using System.Text.RegularExpressions;

namespace Demands.Services.PeriodParser
{
    /// <summary>
    /// Stateless parser whose regexes are static compiled fields shared by every call. Their
    /// letters are lowercase and none uses IgnoreCase, which is why the input is lowercased first.
    /// The construct [с\s*c] in several patterns is a character class, so it matches exactly one
    /// character: the Cyrillic or Latin letter c, a whitespace character or an asterisk.
    /// </summary>
    internal static class WithLettersParser
    {
        // 1. с 1 по 15
        private static readonly Regex onlyDaysRegex = new Regex(@"\s*[с\s*c]\s*(?<DateFrom>\d{1,2})\s*по\s*(?<DateTo>\d{1,2})\s*", RegexOptions.Compiled); 
        // 3. с 1.3 по 12.5
        private static readonly Regex daysWithMonthRegex = new Regex(@"\s*[с\s*c]\s*(?<DayFrom>\d{1,2})[\.\s-/](?<MonthFrom>\d{1,2})\s*по\s*(?<DayTo>\d{1,2})[\.\s-/](?<MonthTo>\d{1,2})\s*", RegexOptions.Compiled);
        // 4. с 1.3.13 по 12.5.13
        private static readonly Regex daysWithMonthAndYearsRegex = new Regex(@"\s*[с\s*c]\s*(?<DayFrom>\d{1,2})[\.\s-/](?<MonthFrom>\d{2})[\.\s-/](?:(?<YearFrom>\d{4})|(?<YearFrom>\d{2}))\s*по\s*(?<DayTo>\d{1,2})[\.\s-/](?<MonthTo>\d{2})[\.\s-/](?:(?<YearTo>\d{4})|(?<YearTo>\d{2}))\s*", RegexOptions.Compiled);
        // 5. Февраль (январь, март...) 2017 или просто Февраль
        private static readonly Regex onlyMonthWordRegex = new Regex(@"\s*^(?<Month>(?:январь|февраль|март|апрель|май|июнь|июль|август|сентябрь|октябрь|ноябрь|декабрь))\s*(?<Year>\d*)\s*", RegexOptions.Compiled);
        // 6. с 1 апреля (янв...) 2017 по 20 декабря (янв...)или с 1 декабря (янв...) по 10 марта (янв...) - и вариации вообще дофига
        private static readonly Regex daysWithMonthsWordAndYearRegex = new Regex(@"\s*[с\s*c]\s*(?<DayFrom>\d*)\s*(?<MonthWordFrom>(январ|феврал|март|апрел|мая|май|июн|июл|август|сентябр|октябр|ноябр|декабр)\w*)\s*(?<YearFrom>\d{4}|\d{2}|\d{0})\s*\w*\s*[\(по\)-/\s]*\s*(?<DayTo>\d*)\s*(?<MonthWordTo>(январ|феврал|март|апрел|мая|май|июн|июл|август|сентябр|октябр|ноябр|декабр)\w*)\s*(?<YearTo>(\d{4}|\d{2}|\d{0}|))\s*\w*\s*", RegexOptions.Compiled);
        // 7. 3 квартал 2017 или 3 квартал
        private static readonly Regex fromQuarterRegex = new Regex(@"\s*(?<QuraterNumber>(?:\w*|\d*))\s*квартал\s*(?<QuraterYear>\d*)\s*", RegexOptions.Compiled);

        /// <summary>
        /// Start-only date written in digits, such as "с 01.02.2017". The month must have exactly
        /// two digits and the year four or two, with both alternatives filling the same YearFrom
        /// group.
        /// </summary>
        private static readonly Regex dateFromWithDigitsPartOfPeriodRegex = new Regex(@"\s*[сc]\s*(?<DayFrom>\d{1,2})[\.\s-/](?<MonthFrom>\d{2})[\.\s-/](?:(?<YearFrom>\d{4})|(?<YearFrom>\d{2}))\s*",
            RegexOptions.Compiled);

        /// <summary>
        /// Start-only date with a month word, such as "с 5 мая 2017". The stems let inflected forms
        /// match, \w* skips trailing letters, and YearFrom may be empty.
        /// </summary>
        private static readonly Regex dateFromWithMonthWordPartOfPeriodRegex = new Regex(
            @"\s*[сc]\s*(?<DayFrom>\d{1,2})\s*\w*\s*(?<MonthFrom>(?:январ|феврал|март|апрел|ма|июн|июл|август|сентябр|октябр|ноябр|декабр)\w*)\s*(?<YearFrom>\d*)\s*\w*\s*",
            RegexOptions.Compiled);

        /// <summary>
        /// End-only counterpart of the digits pattern, keyed on "по"; YearTo is required here, as
        /// in the start version.
        /// </summary>
        private static readonly Regex dateToWithDigitsPartOfPeriodRegex = new Regex(@"\s*по\s*(?<DayTo>\d{1,2})[\.\s-/](?<MonthTo>\d{2})[\.\s-/](?:(?<YearTo>\d{4})|(?<YearTo>\d{2}))\s*",
            RegexOptions.Compiled);

        /// <summary>
        /// End-only counterpart of the month-word pattern; YearTo may be empty, in which case the
        /// current year is used.
        /// </summary>
        private static readonly Regex dateToWithMonthWordPartOfPeriodRegex = new Regex(
            @"\s*по\s*(?<DayTo>\d{1,2})\s*\w*\s*(?<MonthTo>(?:январ|феврал|март|апрел|ма|июн|июл|август|сентябр|октябр|ноябр|декабр)\w*)\s*(?<YearTo>\d*)\s*\w*\s*",
            RegexOptions.Compiled);

        // 8. В течении 31 дня
		private static readonly Regex duringXDaysRegex = new Regex(@"\s*в\s*течени(е|и)\s*(?<Days>\d{1,3})\s*дн(я|ей)", RegexOptions.Compiled);


        /// <summary>
        /// Returns null for empty input, for text no pattern accepts, and for matched text whose
        /// dates cannot be parsed or form a reversed range. For the one-sided patterns it returns a
        /// Period with only StartDate or only FinishDate set.
        /// </summary>
        public static Core.Model.Period ParseDatePeriod(string inputString)
        {
            if (string.IsNullOrEmpty(inputString)) 
                return null;

            // Required because every pattern spells its words in lowercase; the conversion uses
            // the current culture.
            inputString = inputString.ToLower();
            // Both dates start as default(DateTime), which later checks treat as "not parsed". A
            // failed DateTime.TryParse also resets its out value to this default.
            var dateFrom = new DateTime();
            var dateTo = new DateTime();

            // Checked first and not anchored, so a phrase like "в течение 31 дня" anywhere in the
            // text wins over every other pattern.
            var duringXDays = duringXDaysRegex.Match(inputString);
            if (duringXDays.Success)
            {
                // Days is one to three digits, and zero is rejected. Example: "в течение 10 дней"
                // gives today as the start and today plus 10 days as the finish, both at midnight.
                if (int.TryParse(duringXDays.Groups["Days"].Value, out var days) && days > 0)
                {
                    var todayDate = DateTime.Today;
                    return new Core.Model.Period
                    {
                        StartDate = todayDate,
                        FinishDate = todayDate.AddDays(days)
                    };
                }
                // A match with zero days ends parsing with null instead of trying later patterns.
                return null;
            }
            
            // Matches "с 1 по 15", two bare day numbers resolved against the current month. Any
            // match ends parsing here, so later patterns never see such input.
            var onlyDays = onlyDaysRegex.Match(inputString); 
            if (onlyDays.Success)
            {
                if (onlyDays.Groups["DateFrom"].Value != "" && onlyDays.Groups["DateTo"].Value != "")
                {
                    if (int.TryParse(onlyDays.Groups["DateFrom"].Value, out var dayFrom) &&
                        int.TryParse(onlyDays.Groups["DateTo"].Value, out var dayTo))
                    {
                        // Only the upper bound is checked here. A day of 0 passes this check, but
                        // TryParse below fails on it, leaving a default date and a null result.
                        if (dayFrom > 31 || dayTo > 31) return null;
                        // Days beyond the length of the current month are moved into the next
                        // month. nextMonth supplies that month together with its own year, so
                        // December rolls into January of the following year.
                        var daysInMonth = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                        var nextMonth = DateTime.Now.AddMonths(1);
                        // Example in a 30-day month: "с 5 по 31" gives the 5th of this month and
                        // the 31st of next month. If next month is shorter, TryParse fails and the
                        // result is null.
                        if (dayFrom < dayTo)
                        {
                            if (dayFrom <= daysInMonth)
                                DateTime.TryParse($"{dayFrom}.{DateTime.Now.Month}.{DateTime.Now.Year}", out dateFrom);
                            else
                            {
                                DateTime.TryParse($"{dayFrom}.{nextMonth.Month}.{nextMonth.Year}", out dateFrom);
                            }

                            if(dayTo <= daysInMonth)
                                DateTime.TryParse($"{dayTo}.{DateTime.Now.Month}.{DateTime.Now.Year}", out dateTo);
                            else
                            {
                                DateTime.TryParse($"{dayTo}.{nextMonth.Month}.{nextMonth.Year}", out dateTo);
                            }
                        }
                        else if (dayFrom > dayTo)
                        {
                            // A start day later than the end day is read as crossing into next
                            // month: "с 25 по 5" gives the 25th of this month to the 5th of next
                            // month.
                            DateTime.TryParse($"{dayFrom}.{DateTime.Now.Month}.{DateTime.Now.Year}", out dateFrom);
                            DateTime.TryParse($"{dayTo}.{nextMonth.Month}.{nextMonth.Year}", out dateTo);
                        }

                        // Equal day numbers take neither branch above, so both dates stay default
                        // and the result is null.
                        if (dateFrom != new DateTime() && dateTo != new DateTime())
                            if (dateFrom <= dateTo)
                                return new Core.Model.Period { StartDate = dateFrom, FinishDate = dateTo };
                            else return null;
                        return null;
                    }
                    return null;
                }
                return null;
            } 

            // Matches "с 1.3 по 12.5", day and month pairs without a year. Any match ends parsing
            // here.
            var daysWithMonth = daysWithMonthRegex.Match(inputString); 
            if (daysWithMonth.Success)
            {
                // The month numbers are parsed only to compare them for a year rollover.
                if (int.TryParse(daysWithMonth.Groups["MonthFrom"].Value, out var monthFrom) &&
                    int.TryParse(daysWithMonth.Groups["MonthTo"].Value, out var monthTo))
                {
                    // No year is written, so TryParse fills in the current year.
                    if (DateTime.TryParse($@"{daysWithMonth.Groups["DayFrom"].Value}.{daysWithMonth.Groups["MonthFrom"].Value}",
                        out dateFrom) &&
                    DateTime.TryParse($@"{daysWithMonth.Groups["DayTo"].Value}.{daysWithMonth.Groups["MonthTo"].Value}",
                        out dateTo))
                    {
                        // An earlier end month means the range runs into next year: "с 1.11 по
                        // 15.2" gives 1 November this year to 15 February next year.
                        if (monthFrom > monthTo)
                        {
                            DateTime.TryParse($@"{daysWithMonth.Groups["DayTo"].Value}.{daysWithMonth.Groups["MonthTo"].Value}.{DateTime.Now.Year + 1}", out dateTo);
                        }
                        if (dateFrom != new DateTime() && dateTo != new DateTime())
                            if (dateFrom <= dateTo)
                                return new Core.Model.Period { StartDate = dateFrom, FinishDate = dateTo };
                            else
                                return null;
                        return null;
                    }
                    return null;
                }
                return null;
            }

            // Full dates on both ends, such as "с 1.03.13 по 12.05.13". Months need two digits,
            // and a two-digit year is left to DateTime.TryParse, which expands it by the culture
            // calendar's two-digit-year rule.
            var daysWithMonthAndYears = daysWithMonthAndYearsRegex.Match(inputString); 
            if (daysWithMonthAndYears.Success)
            {
                // If either end fails to parse, control reaches the final return null of this
                // branch.
                if (DateTime.TryParse($@"{daysWithMonthAndYears.Groups["DayFrom"].Value}.{daysWithMonthAndYears.Groups["MonthFrom"].Value}.{daysWithMonthAndYears.Groups["YearFrom"].Value}", out dateFrom))
                {
                    if (DateTime.TryParse($@"{daysWithMonthAndYears.Groups["DayTo"].Value}.{daysWithMonthAndYears.Groups["MonthTo"].Value}.{daysWithMonthAndYears.Groups["YearTo"].Value}", out dateTo))
                    {
                        if (dateFrom != new DateTime() && dateTo != new DateTime())
                        {
                            if (dateFrom <= dateTo)
                            {
                                return new Core.Model.Period { StartDate = dateFrom, FinishDate = dateTo };
                            }
                            return null;
                        }
                        return null;
                    }
                }
                return null;
            }

            // A month name that opens the string, optionally followed by a year, covers that whole
            // month. The ^ comes after \s*, so the month word must be the very first character and
            // leading whitespace stops this match.
            var onlyMonthWord = onlyMonthWordRegex.Match(inputString);
            if (onlyMonthWord.Success)
            {
                // The captured name is one of the twelve nominative forms listed in the pattern.
                var monthNumber = MonthWordToNumberConverter.GetMonthNumber(onlyMonthWord.Groups["Month"].Value);
                // Year is \d*, so it may be empty; an empty year selects the current year in the
                // else branch.
                if (onlyMonthWord.Groups["Year"].Value != "")
                {
                    // If the digits do not fit an int, this branch is skipped and parsing
                    // continues with the later patterns.
                    if (int.TryParse(onlyMonthWord.Groups["Year"].Value, out var yearNumber))
                    {
                        // Two-digit years are expanded with a cut-off at 70: 17 becomes 2017 and
                        // 85 becomes 1985.
                        if (yearNumber.ToString().Length == 2)
                        {
                            yearNumber = yearNumber < 70 ? yearNumber + 2000 : yearNumber + 1900;
                        }
                        // Here the string is year-first, for example "2017.2.1" for February 2017.
                        // The end uses DaysInMonth, which gives 28 February 2017.
                        if (DateTime.TryParse($"{yearNumber}.{monthNumber}.1", out dateFrom))
                        {
                            if (DateTime.TryParse(
                                $"{yearNumber}.{monthNumber}.{DateTime.DaysInMonth(yearNumber, monthNumber)}",
                                out dateTo))
                            {
                                if (dateFrom != new DateTime() && dateTo != new DateTime())
                                    if (dateFrom <= dateTo)
                                        return new Core.Model.Period {StartDate = dateFrom, FinishDate = dateTo};
                                    else
                                        return null;

                                return null;
                            }
                        }
                        return null;
                    }
                }
                else
                {
                    // Without a year the current year is used, and the DateTime constructor is
                    // called directly instead of TryParse.
                    return new Core.Model.Period
                    {
                        StartDate = new DateTime(DateTime.Now.Year, monthNumber, 1),
                        FinishDate = new DateTime(DateTime.Now.Year, monthNumber, DateTime.DaysInMonth(DateTime.Now.Year, monthNumber))
                    };
                }
            } 
            // Month-name ranges such as "с 1 апреля 2017 по 20 декабря" or "с декабря по март".
            // Stems let inflected forms match, and the day and year groups may be empty. The
            // separator between the dates is a character class, not the literal word по, so any
            // run of its letters, brackets, punctuation or whitespace is accepted.
            var daysWithMonthsWordAndYear = daysWithMonthsWordAndYearRegex.Match(inputString); 
            if (daysWithMonthsWordAndYear.Success)
            {
                // These numbers feed DaysInMonth and the year-rollover decision. The date strings
                // call the converter again on the same captured words.
                var monthFromNumber =
                    MonthWordToNumberConverter.GetMonthNumber(
                        daysWithMonthsWordAndYear.Groups["MonthWordFrom"].Value);
                var monthToNumber =
                    MonthWordToNumberConverter.GetMonthNumber(
                        daysWithMonthsWordAndYear.Groups["MonthWordTo"].Value);
                
                // When either end carries a year, no rollover is applied, and a missing year on
                // either side is taken as the current year. Example: "с 1 апреля 2017 по 20
                // декабря" ends on 20 December of the current year.
                if (daysWithMonthsWordAndYear.Groups["YearFrom"].Value != "" ||
                    daysWithMonthsWordAndYear.Groups["YearTo"].Value != "")
                {
                    if (daysWithMonthsWordAndYear.Groups["YearFrom"].Value != "")
                    {
                        // A missing start day means the first of the month, so "с апреля 2017 ..."
                        // starts on 1 April 2017.
                        if (daysWithMonthsWordAndYear.Groups["DayFrom"].Value == "")
                        {
                            DateTime.TryParse(
                                $"{1}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordFrom"].Value)}.{daysWithMonthsWordAndYear.Groups["YearFrom"].Value}",
                                out dateFrom);
                        }
                        else
                        {
                            DateTime.TryParse(
                                $@"{daysWithMonthsWordAndYear.Groups["DayFrom"].Value}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordFrom"].Value)}.{daysWithMonthsWordAndYear.Groups["YearFrom"].Value}",
                                out dateFrom);
                        }

                    }
                    else
                    {
                        if (daysWithMonthsWordAndYear.Groups["DayFrom"].Value == "")
                        {
                            DateTime.TryParse($"{1}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordFrom"].Value)}.{DateTime.Now.Year}",
                                out dateFrom);
                        }
                        else
                        {
                            DateTime.TryParse($@"{daysWithMonthsWordAndYear.Groups["DayFrom"].Value}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordFrom"].Value)}.{DateTime.Now.Year}",
                                out dateFrom);
                        }
                    }
                    if (daysWithMonthsWordAndYear.Groups["YearTo"].Value != "")
                    {
                        // A missing end day means the last day of the month, and DaysInMonth needs
                        // a numeric year. A two-digit YearTo is therefore expanded with the same
                        // cut-off at 70 first: February with "24" becomes 2024, giving
                        // "29.2.2024".
                        if (daysWithMonthsWordAndYear.Groups["DayTo"].Value == "")
                        {
                            if (int.TryParse(daysWithMonthsWordAndYear.Groups["YearTo"].Value, out var year) && year.ToString().Length == 2)
                            {
                                year = year < 70 ? year + 2000 : year + 1900;
                            }

                            var daysInMonth = DateTime.DaysInMonth(year, monthToNumber);
                            DateTime.TryParse(
                                $"{daysInMonth}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordTo"].Value)}.{year}",
                                out dateTo);
                        }
                        else
                        {
                            // With an explicit day, the YearTo text is passed unchanged, so a
                            // two-digit year is expanded by TryParse itself.
                            DateTime.TryParse(
                                $@"{daysWithMonthsWordAndYear.Groups["DayTo"].Value}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordTo"].Value)}.{daysWithMonthsWordAndYear.Groups["YearTo"].Value}",
                                out dateTo);
                        }
                    }
                    else
                    {
                        // No end year: the current year is used, with the last day of the month
                        // when the day is missing.
                        if (daysWithMonthsWordAndYear.Groups["DayTo"].Value == "")
                        {
                            var daysInMonth = DateTime.DaysInMonth(DateTime.Now.Year, monthToNumber);
                            DateTime.TryParse(
                                $"{daysInMonth}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordTo"].Value)}.{DateTime.Now.Year}",
                                out dateTo);
                        }
                        else
                        {
                            DateTime.TryParse(
                                $@"{daysWithMonthsWordAndYear.Groups["DayTo"].Value}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordTo"].Value)}.{DateTime.Now.Year}",
                                out dateTo);
                        }
                    }
                }
                else
                {
                    // No years at all: months in order stay within the current year.
                    if (monthFromNumber <= monthToNumber)
                    {
                        if (daysWithMonthsWordAndYear.Groups["DayFrom"].Value == "")
                        {
                            DateTime.TryParse($"{1}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordFrom"].Value)}.{DateTime.Now.Year}",
                                out dateFrom);
                        }
                        else
                        {
                            DateTime.TryParse($@"{daysWithMonthsWordAndYear.Groups["DayFrom"].Value}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordFrom"].Value)}.{DateTime.Now.Year}",
                                out dateFrom);
                        }

                        if (daysWithMonthsWordAndYear.Groups["DayTo"].Value == "")
                        {
                            var daysInMonth = DateTime.DaysInMonth(DateTime.Now.Year, monthToNumber);
                            DateTime.TryParse(
                                $"{daysInMonth}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordTo"].Value)}.{DateTime.Now.Year}",
                                out dateTo);
                        }
                        else
                        {
                            DateTime.TryParse(
                                $@"{daysWithMonthsWordAndYear.Groups["DayTo"].Value}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordTo"].Value)}.{DateTime.Now.Year}",
                                out dateTo);
                        }
                    }
                    else if (monthFromNumber > monthToNumber)
                    {
                        // An earlier end month moves the end into next year: "с декабря по март"
                        // gives 1 December this year to 31 March next year.
                        if (daysWithMonthsWordAndYear.Groups["DayFrom"].Value == "")
                        {
                            DateTime.TryParse($"{1}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordFrom"].Value)}.{DateTime.Now.Year}",
                                out dateFrom);
                        }
                        else
                        {
                            DateTime.TryParse($@"{daysWithMonthsWordAndYear.Groups["DayFrom"].Value}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordFrom"].Value)}.{DateTime.Now.Year}",
                                out dateFrom);
                        }

                        if (daysWithMonthsWordAndYear.Groups["DayTo"].Value == "")
                        {
                            // DaysInMonth also uses next year here, so a February end in a leap
                            // year gets 29 days.
                            var daysInMonth = DateTime.DaysInMonth(DateTime.Now.Year + 1, monthToNumber);
                            DateTime.TryParse(
                                $"{daysInMonth}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordTo"].Value)}.{DateTime.Now.Year + 1}",
                                out dateTo);
                        }
                        else
                        {
                            DateTime.TryParse(
                                $@"{daysWithMonthsWordAndYear.Groups["DayTo"].Value}.{MonthWordToNumberConverter.GetMonthNumber(daysWithMonthsWordAndYear.Groups["MonthWordTo"].Value)}.{DateTime.Now.Year + 1}",
                                out dateTo);
                        }
                    }
                }
                
                // Every path of this pattern ends here, so a match never falls through to the
                // quarter or one-sided patterns.
                if (dateFrom != new DateTime() && dateTo != new DateTime())
                    if (dateFrom <= dateTo)
                        return new Core.Model.Period { StartDate = dateFrom, FinishDate = dateTo };
                    else
                        return null;
                return null;
            }
            // Quarter text such as "3 квартал 2017". The part before квартал may be digits or a
            // word, and its meaning is left to QuarterToPeriodConverter.
            var fromQuater = fromQuarterRegex.Match(inputString); 
            if (fromQuater.Success)
            {
                // Both parts may match empty, as for the bare word квартал, which gives null.
                if (fromQuater.Groups["QuraterNumber"].Value == "" && fromQuater.Groups["QuraterYear"].Value == "") return null;

                // The year is expanded with the same cut-off at 70 and passed to the converter as
                // text.
                if (fromQuater.Groups["QuraterYear"].Value != "")
                {
                    if (int.TryParse(fromQuater.Groups["QuraterYear"].Value, out var yearNumber) && yearNumber.ToString().Length == 2)
                    {
                        yearNumber = yearNumber < 70 ? yearNumber + 2000 : yearNumber + 1900;
                    }

                    var period = QuarterToPeriodConverter.GetQuarterPeriod(fromQuater.Groups["QuraterNumber"].Value, yearNumber.ToString());
                    // A null from the converter does not end parsing; the one-sided patterns below
                    // are tried next.
                    if (period != null)
                    {
                        return new Core.Model.Period
                            {StartDate = period.Item1, FinishDate = period.Item2};
                    }
                }
                else
                {
                    // Without a year, the converter receives null.
                    var period = QuarterToPeriodConverter.GetQuarterPeriod(fromQuater.Groups["QuraterNumber"].Value, null);
                    if (period != null)
                    {
                        return new Core.Model.Period
                            {StartDate = period.Item1, FinishDate = period.Item2};
                    }
                }
            }


            // The remaining patterns describe only one end of a range and are tried in order:
            // start in digits, start with a word, end in digits, end with a word. The first that
            // parses returns a Period with only that end set.
            var dateFromWithDigitsPeriod = dateFromWithDigitsPartOfPeriodRegex.Match(inputString);
            if (dateFromWithDigitsPeriod.Success)
            {
                // Interpolating a Group object writes its matched text, the same as its Value.
                if (DateTime.TryParse($@"{dateFromWithDigitsPeriod.Groups["DayFrom"].Value}.{dateFromWithDigitsPeriod.Groups["MonthFrom"]}.{dateFromWithDigitsPeriod.Groups["YearFrom"]}", out dateFrom))
                {
                    if (dateFrom != new DateTime())
                    {
                        return new Core.Model.Period { StartDate = dateFrom };
                    }
                    return null;
                }
            }

            var dateFromWithMonthWordPeriod = dateFromWithMonthWordPartOfPeriodRegex.Match(inputString);
            if (dateFromWithMonthWordPeriod.Success)
            {
                // The month is still the captured word, giving text such as "5.мая.2017". Parsing
                // therefore relies on the current culture recognizing Russian month names.
                if (!dateFromWithMonthWordPeriod.Groups["YearFrom"].Value.IsNullOrEmpty())
                {
                    if (DateTime.TryParse($@"{dateFromWithMonthWordPeriod.Groups["DayFrom"].Value}.{dateFromWithMonthWordPeriod.Groups["MonthFrom"]}.{dateFromWithMonthWordPeriod.Groups["YearFrom"]}", out dateFrom))
                    {
                        if (dateFrom != new DateTime())
                        {
                            return new Core.Model.Period {StartDate = dateFrom};
                        }

                        return null;
                    }
                }
                else
                {
                    // With no year, the current year is appended.
                    if (DateTime.TryParse($@"{dateFromWithMonthWordPeriod.Groups["DayFrom"].Value}.{
                        dateFromWithMonthWordPeriod.Groups["MonthFrom"]}.{
                        DateTime.Now.Year}", out dateFrom))
                    {
                        if (dateFrom != new DateTime())
                        {
                            return new Core.Model.Period {StartDate = dateFrom};
                        }
                        return null;
                    }
                }
            }

            // Reached only when neither start-only pattern produced a date. A failed parse in any
            // one-sided pattern falls through to the next pattern instead of returning.
            var dateToWithDigitsPeriod = dateToWithDigitsPartOfPeriodRegex.Match(inputString);
            if (dateToWithDigitsPeriod.Success)
            {
                if (!dateToWithDigitsPeriod.Groups["YearTo"].Value.IsNullOrEmpty())
                {
                    if (DateTime.TryParse($@"{dateToWithDigitsPeriod.Groups["DayTo"].Value}.{dateToWithDigitsPeriod.Groups["MonthTo"].Value}.{dateToWithDigitsPeriod.Groups["YearTo"].Value}", out dateTo))
                    {
                        if (dateTo != new DateTime())
                        {
                            return new Core.Model.Period { FinishDate = dateTo };
                        }
                        return null;
                    }
                }
                else
                {
                    if (DateTime.TryParse($@"{dateToWithDigitsPeriod.Groups["DayTo"].Value}.{
                        dateToWithDigitsPeriod.Groups["MonthTo"].Value}.{
                        DateTime.Now.Year}", out dateTo))
                    {
                        if (dateTo != new DateTime())
                        {
                            return new Core.Model.Period { FinishDate = dateTo };
                        }
                        return null;
                    }
                }
            }

            // End date with a month word, as in "по 20 декабря"; this is the last pattern tried.
            var dateToWithMonthWordPeriod = dateToWithMonthWordPartOfPeriodRegex.Match(inputString);
            if (dateToWithMonthWordPeriod.Success)
            {
                if (!dateToWithMonthWordPeriod.Groups["YearTo"].Value.IsNullOrEmpty())
                {
                    if (DateTime.TryParse($@"{dateToWithMonthWordPeriod.Groups["DayTo"].Value}.{
                        dateToWithMonthWordPeriod.Groups["MonthTo"].Value}.{
                        dateToWithMonthWordPeriod.Groups["YearTo"].Value}", out dateTo))
                    {
                        if (dateTo != new DateTime())
                        {
                            return new Core.Model.Period { FinishDate = dateTo };
                        }
                        return null;
                    }
                }
                else
                {
                    if (DateTime.TryParse($@"{dateToWithMonthWordPeriod.Groups["DayTo"].Value}.{
                        dateToWithMonthWordPeriod.Groups["MonthTo"].Value}.{
                        DateTime.Now.Year}", out dateTo))
                    {
                        if (dateTo != new DateTime())
                        {
                            return new Core.Model.Period {FinishDate = dateTo};
                        }
                        return null;
                    }
                }
            }

            // Reached when no pattern matched, when a one-sided date failed to parse, or when the
            // quarter converter or an oversized month year let parsing fall through.
            return null;
        }
    }
}
