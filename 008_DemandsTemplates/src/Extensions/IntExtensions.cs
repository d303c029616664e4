namespace Demands.Templates.Extensions
{
    public static class IntExtensions
    {
        /// <summary>
        /// Chooses the Russian noun form for a day count: 1 and 21 take "день", 2 to 4 take "дня",
        /// and 5, 11 to 14 and 111 to 114 take "дней".
        /// </summary>
        public static string GetDurationString(this int self)
        {
            var days = self;

            var remain = days % 10;

            string daysString;
            if (remain == 1 && days % 100 != 11)
            {
                daysString = $"{days} календарный день";
            }
            else if (remain >= 2 && remain <= 4 && days % 100 is not (12 or 13 or 14))
            {
                daysString = $"{days} календарных дня";
            }
            else
            {
                daysString = $"{days} календарных дней";
            }

            return daysString;
        }

        public static string ToYearsString(this int self)
        {
            // Gives the titles index by last digit. Example: 21 gives "год", 3 gives "года", 12
            // and 25 give "лет".
            var cases = new[] { 2, 0, 1, 1, 1, 2 };
            var titles = new[] { "год", "года", "лет" };
            var index = (self % 100 > 4 && self % 100 < 20) ? 2 : cases[(self % 10 < 5) ? self % 10 : 5];
            return $"{self} {titles[index]}";
        }
    }
}
