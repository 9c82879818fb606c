using System;
using System.Globalization;

namespace SolleZa.Droid.Helpers
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// Milliseconds since 1970-01-01 UTC, as Java keeps time, to local time.
        /// </summary>
        public static DateTime JavaTimeStampToDateTime(long javaTimeStamp)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(javaTimeStamp).LocalDateTime;
        }

        /// <summary>
        /// Month, day and time in the language given: "3월 5일 14:07" in Korean, "Mar 5 14:07"
        /// otherwise.
        /// </summary>
        public static string DateTimeFormatMonDay(DateTime date, string language)
        {
            if (language == "ko")
                return date.ToString("M월 d일 HH:mm", CultureInfo.InvariantCulture);
            return date.ToString("MMM d HH:mm", CultureInfo.InvariantCulture);
        }
    }
}
