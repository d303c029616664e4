/*
 * Parses a two-date range from letter-free text into a Period, or returns null. When any
 * punctuation delimiter is present, it removes all spaces and splits on those delimiters;
 * otherwise it splits on runs of spaces. Parts of one or two characters are read as days of the
 * current month and year. Other parts go to DateTime.TryParse. The start must not be later than
 * the finish.
 */
using Demands.Core.Model;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Demands.Services.PeriodParser
{
    internal static class OnlyDigitsParser
    {
        /// <summary>
        /// The dot is not a delimiter, so "01.02.2024-05.02.2024" keeps each dotted date whole.
        /// </summary>
        private static char[] NonSpaceDelimeters { get; } = new[] { '-', '/', '|', '\\', ',' };

        public static Period ParseDatePeriod(string inputString)
        {
            if (String.IsNullOrEmpty(inputString))
            {
                return null;
            }

            inputString = inputString.ToLower();
            var txtFrom = DateTime.MinValue;
            var txtTo = DateTime.MinValue;
            // With a delimiter present, "1 - 5" becomes "1-5" and splits into ["1","5"]. Without
            // one, "1   5" first collapses to "1 5".
            var dates = NonSpaceDelimeters.Any(d => inputString.Contains(d.ToString())) 
                ? inputString.Replace(" ", "").Split(NonSpaceDelimeters).ToList()
                : Regex.Replace(inputString.Trim(), " {2,}", " ").Split(' ').ToList();
            // Only the first two parts are used; any further parts are ignored.
            if (dates.Count < 2)
            {
                return null;
            }
            if (dates[0] == "0" || dates[1] == "0")
            {
                return null;
            }
            if (dates[0].Length <= 2 || dates[1].Length <= 2)
            {
                if (dates[0].Length <= 2)
                {
                    if (dates[0].Length == 2 || dates[0].Length == 1)
                    {
                        // For "3-15", the string "3.<current month>.<current year>" is parsed
                        // under the current culture. A failed parse leaves txtFrom at MinValue.
                        DateTime.TryParse($"{dates[0]}.{DateTime.Now.Month}.{DateTime.Now.Year}", out txtFrom);
                    }
                }
                if (dates[1].Length <= 2)
                {
                    if (dates[1].Length == 2 || dates[1].Length == 1)
                    {
                        DateTime.TryParse($"{dates[1]}.{DateTime.Now.Month}.{DateTime.Now.Year}", out txtTo);
                    }
                }
                // If either short part failed or only one part was short, control falls through to
                // parsing both parts as full dates.
                if (txtFrom != DateTime.MinValue && txtTo != DateTime.MinValue)
                {
                    if (txtFrom <= txtTo)
                    {
                        return new Period { StartDate = txtFrom, FinishDate = txtTo };
                    }
                    return null;
                }
            }
            if (DateTime.TryParse(dates[0], out txtFrom) &&
                DateTime.TryParse(dates[1], out txtTo))
            {
                if (txtFrom <= txtTo)
                {
                    return new Period { StartDate = txtFrom, FinishDate = txtTo };
                }
                return null;
            }
            return null;
        }
    }
}
