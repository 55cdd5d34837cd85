/*
 * Formats a DateTime in the culture-independent "s" pattern, e.g. 2011-01-01T07:00:00, with no
 * offset suffix.
 */
using System;
using System.Globalization;


namespace MeetingBooster.Api
{
    public static class DateTimeApiConverter
    {
        public static string ToIso8601(this DateTime time)
        {
            return time.ToString("s", CultureInfo.InvariantCulture);
        }
    }
}
