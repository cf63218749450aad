/*
 * Holds one weekly span when a kiosk is unavailable, as a weekday plus start and end DateTimes
 * whose dates get moved so the start falls on that weekday. All constructors funnel into the
 * three-argument one, and Clone reuses it.
 */
using System;

namespace QuaveNo
{
    public class KioskUnavailableTime : ICloneable
    {
        #region Member Variables

        private DayOfWeek m_day;

        private DateTime m_startTime;

        private DateTime m_endTime;

        #endregion

        #region Constructors

        public KioskUnavailableTime()
            : this(DayOfWeek.Sunday)
        { }

        /// <summary>
        /// The defaults cover midnight to 23:59 on 1 January 2000, a Saturday, so for Sunday the
        /// setter moves both to 2 January.
        /// </summary>
        public KioskUnavailableTime(DayOfWeek day)
            : this(day, new DateTime(2000, 1, 1, 0, 0, 0), new DateTime(2000, 1, 1, 23, 59, 0))
        { }

        public KioskUnavailableTime(DayOfWeek day, DateTime startTime, DateTime endTime)
        {
            this.StartTime = startTime;
            this.EndTime = endTime;
            // Set after the times, so they are moved onto the chosen day.
            this.DayOfWeek = day;
        }

        #endregion

        #region Properties

        public DayOfWeek DayOfWeek
        {
            get { return this.m_day; }
            set
            {
                m_day = value;
                // Steps forward only, at most six days, and shifts both times alike, so their gap
                // and time of day are kept.
                while (StartTime.DayOfWeek != this.m_day)
                {
                    StartTime = StartTime.AddDays(1);
                    EndTime = EndTime.AddDays(1);
                }
            }
        }

        public DateTime StartTime
        {
            get { return this.m_startTime; }
            set { this.m_startTime = value; }
        }

        public DateTime EndTime
        {
            get { return this.m_endTime; }
            set { this.m_endTime = value; }
        }

        #endregion

        #region ToString

        public override string ToString()
        {
            // "hh:mm tt" is 12-hour time, so 23:59 shows as 11:59 PM.
            string str = DayOfWeek.ToString() + "\t" + "Unavailable" + " " + StartTime.ToString("hh:mm tt") + " - " + EndTime.ToString("hh:mm tt");
            return str;
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // StartTime already falls on DayOfWeek, so the setter's loop leaves the copied times
            // unchanged.
            return new KioskUnavailableTime(DayOfWeek, StartTime, EndTime);
        }

        #endregion
    }
}
