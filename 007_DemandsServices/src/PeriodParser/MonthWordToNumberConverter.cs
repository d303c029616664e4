/*
 * Maps a Russian month word in any grammatical form to its month number by checking for word
 * stems. Every check runs in turn, so a later match overwrites an earlier one. The chosen
 * two-digit string is then parsed to an int, and 0 means no stem matched.
 */
using System;

namespace Demands.Services.PeriodParser
{
    internal static class MonthWordToNumberConverter
    {
        public static int GetMonthNumber(string monthWord)
        {
            var monthNumberStr = String.Empty;

            // Matching is ordinal and case-sensitive. For example, "марта" contains "март", gives
            // "03" and returns 3, while "Марта" matches nothing.
            if (monthWord.Contains("январ"))
            {
                monthNumberStr = "01";
            }

            if (monthWord.Contains("феврал"))
            {
                monthNumberStr = "02";
            }

            if (monthWord.Contains("март"))
            {
                monthNumberStr = "03";
            }

            if (monthWord.Contains("апрел"))
            {
                monthNumberStr = "04";
            }

            // Both "мая" and "май" are listed because the stem changes between these forms.
            if (monthWord.Contains("мая") || monthWord.Contains("май"))
            {
                monthNumberStr = "05";
            }

            if (monthWord.Contains("июн"))
            {
                monthNumberStr = "06";
            }

            if (monthWord.Contains("июл"))
            {
                monthNumberStr = "07";
            }

            if (monthWord.Contains("август"))
            {
                monthNumberStr = "08";
            }

            if (monthWord.Contains("сентябр"))
            {
                monthNumberStr = "09";
            }

            if (monthWord.Contains("октябр"))
            {
                monthNumberStr = "10";
            }

            if (monthWord.Contains("ноябр"))
            {
                monthNumberStr = "11";
            }

            if (monthWord.Contains("декабр"))
            {
                monthNumberStr = "12";
            }

            // When no stem matched, monthNumberStr is still empty, TryParse fails and the caller
            // gets 0 instead of an exception.
            if (!int.TryParse(monthNumberStr, out int monthNumber))
            {
                return 0;
            }

            return monthNumber;
        }
    }
}
