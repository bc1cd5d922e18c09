/*
 * Reads the clock two ways: a Unix timestamp taken from UTC now, in milliseconds when millis is
 * true and seconds otherwise, and the local date in fixed yyyy-MM-dd form under the invariant
 * culture.
 */
using System;
using System.Globalization;

namespace WelneLor
{
    public class TimeTools
    {
        //Unix 时间戳：秒，millis 为 true 时毫秒
        public static long GetCurrentTimestamp(bool millis)
        {
            DateTimeOffset now = DateTimeOffset.UtcNow;
            return millis ? now.ToUnixTimeMilliseconds() : now.ToUnixTimeSeconds();
        }

        //今天的本地日期 yyyy-MM-dd
        public static string GetShortDate()
        {
            return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
