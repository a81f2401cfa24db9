/*
 * Shifts DateTime values by a shared tick offset and clips dates to the first or last whole second
 * of their day.
 */
using System;

namespace Core
{
    public static class SyncDate
    {
        /// <summary>
        /// Ticks added by Sync; 0 leaves dates unchanged, and a negative value moves them back.
        /// </summary>
        public static long syncStamp = 0;

        public static DateTime Sync(DateTime date)
        {
            return syncStamp != 0 ? date.AddTicks(syncStamp) : date;
        }

        public static DateTime Short(DateTime date, bool endofday)
        {
            if (endofday)
                return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);
            else
                return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
        }

        public static DateTime SyncNow() { return Sync(DateTime.Now); }
    }
}
