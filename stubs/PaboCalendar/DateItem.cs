// Stands in for Pabo.Calendar's DateItem (what a day shows), DateItemCollection and SelectedDatesCollection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Pabo.Calendar
{
    public class DateItem
    {
        public DateTime Date { get; set; }

        public string Text { get; set; }

        public Image Image { get; set; }

        /// <summary>Drawn over Image.</summary>
        public Image AlternateImage { get; set; }

        public Color BackColor1 { get; set; }

        /// <summary>With GradientMode Vertical the day shades from BackColor1 at the top to BackColor2.</summary>
        public Color BackColor2 { get; set; }

        public mcGradientMode GradientMode { get; set; }

        public object Tag { get; set; }
    }

    public class DateItemCollection
    {
        private readonly MonthCalendar calendar;
        private readonly List<DateItem> items = new List<DateItem>();

        internal DateItemCollection(MonthCalendar calendar)
        {
            this.calendar = calendar;
        }

        public void Clear()
        {
            items.Clear();
            calendar.Invalidate();
        }

        internal void Add(DateItem item)
        {
            items.Add(item);
            calendar.Invalidate();
        }

        internal void Remove(DateTime date)
        {
            items.RemoveAll(item => item.Date.Date == date.Date);
            calendar.Invalidate();
        }

        internal DateItem[] Find(DateTime date)
        {
            return items.FindAll(item => item.Date.Date == date.Date).ToArray();
        }
    }

    public class SelectedDatesCollection : IEnumerable<DateTime>
    {
        private readonly MonthCalendar calendar;
        private readonly List<DateTime> dates = new List<DateTime>();

        internal SelectedDatesCollection(MonthCalendar calendar)
        {
            this.calendar = calendar;
        }

        public int Count
        {
            get { return dates.Count; }
        }

        public void Clear()
        {
            dates.Clear();
            calendar.Invalidate();
        }

        public IEnumerator<DateTime> GetEnumerator()
        {
            return dates.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal bool Contains(DateTime date)
        {
            return dates.Contains(date.Date);
        }

        internal void Add(DateTime date)
        {
            dates.Add(date.Date);
            calendar.Invalidate();
        }

        internal void Remove(DateTime date)
        {
            dates.Remove(date.Date);
            calendar.Invalidate();
        }
    }
}
