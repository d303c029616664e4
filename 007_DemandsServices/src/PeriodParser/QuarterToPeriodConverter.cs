/*
 * Converts a quarter, given either as the number 1–4 or as a Russian ordinal word, plus an
 * optional year, into that quarter's first and last days. Only a null year falls back to the
 * current year. Numbers out of range and unrecognised words return null.
 */
using System;

namespace Demands.Services.PeriodParser
{
    internal static class QuarterToPeriodConverter
    {
        public static Tuple<DateTime, DateTime> GetQuarterPeriod(string quarter, string year)
        {
            // The text is lowercased so the word stems below match regardless of case.
            quarter = quarter.ToLower();
            int yearNum;
            if (year != null)
            {
                // A non-null year is parsed exactly as given and is not replaced by the current
                // year.
                Int32.TryParse(year, out yearNum);
            }
            else
            {
                yearNum = DateTime.Now.Year;
            }

            if (Int32.TryParse(quarter, out var quarterNum))
            {
                if (quarterNum > 4 || quarterNum < 1)
                {
                    return null;
                }
                else if (quarterNum == 1)
                {
                    // The last day comes from DaysInMonth of the current year. This cannot differ
                    // from yearNum, because March, June, September and December have fixed
                    // lengths. For example, quarter "2" with year "2023" gives 2023-04-01 to
                    // 2023-06-30.
                    return new Tuple<DateTime, DateTime>(new DateTime(yearNum, 1, 1),
                        new DateTime(yearNum, 3, DateTime.DaysInMonth(DateTime.Now.Year, 3)));
                }
                else if (quarterNum == 2)
                {
                    return new Tuple<DateTime, DateTime>(new DateTime(yearNum, 4, 1),
                        new DateTime(yearNum, 6, DateTime.DaysInMonth(DateTime.Now.Year, 6)));
                }
                else if (quarterNum == 3)
                {
                    return new Tuple<DateTime, DateTime>(new DateTime(yearNum, 7, 1),
                        new DateTime(yearNum, 9, DateTime.DaysInMonth(DateTime.Now.Year, 9)));
                }
                else if (quarterNum == 4)
                {
                    return new Tuple<DateTime, DateTime>(new DateTime(yearNum, 10, 1),
                        new DateTime(yearNum, 12, DateTime.DaysInMonth(DateTime.Now.Year, 12)));
                }
                return null;
            }
            else
            {
                // Stems are tested in order and the first match wins. For example, "третий
                // квартал" gives July 1 to September 30.
                if (quarter.Contains("перв"))
                {
                    return new Tuple<DateTime, DateTime>(new DateTime(yearNum, 1, 1),
                        new DateTime(yearNum, 3, DateTime.DaysInMonth(DateTime.Now.Year, 3)));
                }
                else if (quarter.Contains("втор"))
                {
                    return new Tuple<DateTime, DateTime>(new DateTime(yearNum, 4, 1),
                        new DateTime(yearNum, 6, DateTime.DaysInMonth(DateTime.Now.Year, 6)));
                }
                else if (quarter.Contains("трет"))
                {
                    return new Tuple<DateTime, DateTime>(new DateTime(yearNum, 7, 1),
                        new DateTime(yearNum, 9, DateTime.DaysInMonth(DateTime.Now.Year, 9)));
                }
                else if (quarter.Contains("четверт"))
                {
                    return new Tuple<DateTime, DateTime>(new DateTime(yearNum, 10, 1),
                        new DateTime(yearNum, 12, DateTime.DaysInMonth(DateTime.Now.Year, 12)));
                }
                // Text with no digit value and no known stem yields null.
                return null;
            }
        }
    }
}
