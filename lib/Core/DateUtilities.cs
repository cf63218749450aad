using System;

namespace Workforce.CEdge.Core
{
    /// <summary>
    /// Times of day as HHmm integers (for example 930 for 09:30); 2400 and over fall on the next day.
    /// </summary>
    public static class DateUtilities
    {
        /// <summary>
        /// The time hhmm on the day of date: (1 May, 930) gives 1 May 09:30 and (1 May, 2630)
        /// gives 2 May 02:30. The time of day of date is ignored.
        /// </summary>
        public static DateTime EncodeTime(DateTime date, int hhmm)
        {
            return date.Date.AddHours(hhmm / 100).AddMinutes(hhmm % 100);
        }

        /// <summary>
        /// The time of day of date as HHmm: 09:30 gives 930, midnight gives 0.
        /// </summary>
        public static int DecodeTime(DateTime date)
        {
            return date.Hour * 100 + date.Minute;
        }

        /// <summary>
        /// A time span as HHmm, whole days counting 24 hours: 09:30 gives 930, 1.02:30 gives 2630.
        /// Seconds are dropped.
        /// </summary>
        public static int ToInteger(TimeSpan time)
        {
            return (time.Days * 24 + time.Hours) * 100 + time.Minutes;
        }

        /// <summary>
        /// The date falling on day in the seven days that end on weekEnding (inclusive), with no time of day.
        /// For a Wednesday weekEnding, Wednesday gives that date and Thursday the date six days before.
        /// </summary>
        public static DateTime DateInWeekending(DateTime weekEnding, DayOfWeek day)
        {
            int daysBack = ((int)weekEnding.DayOfWeek - (int)day + 7) % 7;
            return weekEnding.Date.AddDays(-daysBack);
        }
    }
}
