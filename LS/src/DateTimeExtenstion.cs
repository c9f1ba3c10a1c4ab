/*
 * Converts between DateTime and Unix timestamps in whole seconds counted from the UTC Epoch field.
 * It also truncates a DateTime to the start of its year, month, day, hour, minute or second.
 */
using System;

namespace de.BrileTia.Core
{
    public static class DateTimeExtenstion
    {
        public static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime DateTimeFromUnixTimeStamp(this Int64 time)
        {
            // The result has Kind Utc, as Epoch does; e.g. 86400 gives exactly one day after
            // Epoch.
            return Epoch.AddSeconds(time);
        }

        public static DateTime DateTimeFromUnixTimeStamp(this Int32 time)
        {
            return DateTimeFromUnixTimeStamp((Int64)time);
        }

        /// <summary>
        /// The truncating methods build a new DateTime from its parts, so the result's Kind is
        /// Unspecified whatever the input's Kind was.
        /// </summary>
        public static DateTime GetStartOfDay(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day);
        }

        public static DateTime GetStartOfHour(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
        }

        public static DateTime GetStartOfMinute(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
        }

        public static DateTime GetStartOfMonth(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, 1);
        }

        public static DateTime GetStartOfSecond(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
        }

        public static DateTime GetStartOfYear(this DateTime dt)
        {
            return new DateTime(dt.Year, 1, 1);
        }

        public static Int64 ToUnixTimeStamp(this DateTime time)
        {
            // ToUniversalTime treats an Unspecified time as local; the cast truncates toward zero,
            // so -1.5 seconds becomes -1.
            return (Int64)(time.ToUniversalTime().Subtract(Epoch)).TotalSeconds;
        }
    }
}
