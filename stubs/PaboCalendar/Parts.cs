// Stands in for the parts of Pabo.Calendar's MonthCalendar that its properties reach: ActiveMonth, Header,
// Footer, Weekday, Weeknumber, Month and MonthBorderStyles.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pabo.Calendar
{
    /// <summary>The month the calendar shows.</summary>
    public class ActiveMonth
    {
        private readonly MonthCalendar calendar;
        private int month = DateTime.Today.Month;
        private int year = DateTime.Today.Year;

        internal ActiveMonth(MonthCalendar calendar)
        {
            this.calendar = calendar;
        }

        public int Month
        {
            get { return month; }
            set
            {
                if (value < 1 || value > 12) throw new ArgumentOutOfRangeException("value");
                month = value;
                calendar.Invalidate();
            }
        }

        public int Year
        {
            get { return year; }
            set { year = value; calendar.Invalidate(); }
        }
    }

    /// <summary>The band above the days that names the month.</summary>
    public class Header
    {
        public Header()
        {
            Font = Control.DefaultFont;
            TextColor = SystemColors.HighlightText;
        }

        public Font Font { get; set; }

        public Color TextColor { get; set; }

        public bool MonthContextMenu { get; set; }

        public bool MonthSelectors { get; set; }
    }

    public class Footer
    {
        public Footer()
        {
            Font = Control.DefaultFont;
        }

        public Font Font { get; set; }
    }

    /// <summary>The row of weekday names.</summary>
    public class Weekday
    {
        public Weekday()
        {
            Font = Control.DefaultFont;
        }

        public Font Font { get; set; }
    }

    public class Weeknumber
    {
        public Weeknumber()
        {
            Font = Control.DefaultFont;
        }

        public Font Font { get; set; }
    }

    /// <summary>How each day cell is drawn.</summary>
    public class Month
    {
        public Month()
        {
            BorderStyles = new MonthBorderStyles();
            DateFont = Control.DefaultFont;
            TextFont = Control.DefaultFont;
        }

        public Image BackgroundImage { get; set; }

        public MonthBorderStyles BorderStyles { get; private set; }

        public mcItemAlign DateAlign { get; set; }

        public Font DateFont { get; set; }

        public mcItemAlign ImageAlign { get; set; }

        public mcItemAlign TextAlign { get; set; }

        public Font TextFont { get; set; }
    }

    public class MonthBorderStyles
    {
        public MonthBorderStyles()
        {
            Normal = ButtonBorderStyle.Solid;
        }

        public ButtonBorderStyle Normal { get; set; }
    }
}
