/*
 * Turns free-text periods into a Period, or returns null. Parse sends any string containing a
 * letter to WithLettersParser and everything else to OnlyDigitsParser. ParseExact accepts only the
 * prefixes "с " (from, optionally followed by "по " to) and "по " (until), and leaves the missing
 * end null.
 */
using System;
using Demands.Core.Model;

namespace Demands.Services.PeriodParser
{
    public class PeriodParser
    {
        public Period Parse(string pattern)
        {
            var str = pattern;
            // The first letter found decides the branch. An empty string goes to OnlyDigitsParser,
            // which returns null for it.
            for (var index = 0; index < str.Length; ++index)
            {
                if (Char.IsLetter(str[index]))
                    return WithLettersParser.ParseDatePeriod(pattern);
            }
            return OnlyDigitsParser.ParseDatePeriod(pattern);
        }

        public Period ParseExact(string pattern)
        {
            if (pattern.StartsWith("с "))
            {
                // Both separators split wherever they occur. For example, "с 01.02.2024 по
                // 05.02.2024" yields two parts: "01.02.2024 " and "05.02.2024".
                var parts = pattern.Split(new[] { "с ", "по " }, StringSplitOptions.RemoveEmptyEntries);
                switch (parts.Length)
                {
                    // With only a start date, the period is open-ended, so FinishDate stays null.
                    case 1:
                        if (!DateTime.TryParse(parts[0], out var startDate))
                        {
                            return null;
                        }
                        return new Period
                        {
                            StartDate = startDate,
                            FinishDate = null
                        };
                    case 2:
                        if (!DateTime.TryParse(parts[0], out var startDate2) ||
                            !DateTime.TryParse(parts[1], out var endDate))
                        {
                            return null;
                        }

                        return new Period()
                        {
                            StartDate = startDate2,
                            FinishDate = endDate
                        };
                    // Three or more parts, such as a second "по ", are rejected.
                    default:
                        return null;
                }
            }

            // Substring(3) skips the three characters of "по ".
            if (pattern.StartsWith("по ") && DateTime.TryParse(pattern.Substring(3), out var finishDate))
            {
                return new Period
                {
                    StartDate = null,
                    FinishDate = finishDate
                };
            }

            return null;
        }
    }
}
