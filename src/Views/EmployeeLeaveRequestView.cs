/*
 * Shows an employee's month of leave on a kiosk calendar, lets them pick days across several
 * months, and sends the picks to the controller as leave requests or cancellations. Each redraw
 * clears the calendar's date items, loads public holidays, draws the employee's own calendar
 * entries and then the blocked ranges, and tags cells with a CellType that later checks read back.
 * The calendar control shows the picks of one month at a time, so every month change first saves
 * them into mSelection and afterwards restores them. On submit, the saved picks of all months are
 * merged, sorted and split into runs of consecutive days, with one request per run. Display must
 * run before the control loads, because the first draw reads the employee.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Pabo.Calendar;
using System.Runtime.CompilerServices;
using Workforce.CEdge.Core;
using Workforce.CEdge.Services.Interfaces;

namespace QuaveNo.Views
{
    public class EmployeeLeaveRequestView : UserControl
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(EmployeeLeaveRequestView));
        /// <summary>
        /// Number of days from today inside which no day can be picked. Display sets it, and it is
        /// compared as date &lt; today + m_daysNotice.
        /// </summary>
        private int m_daysNotice;
        private readonly ICalendarManager mEmployeeCalendarManager;
        private readonly IDayTypeManager mDayTypeManager;
        /// <summary>
        /// Employee whose calendar is drawn. It stays null until Display runs, and every draw reads
        /// it.
        /// </summary>
        private Employee mEmployee;
        /// <summary>
        /// Colour painted on public holiday cells, either as the only background or as the second
        /// colour of a vertical gradient when the day also has a category colour.
        /// </summary>
        private readonly Color mPublicHolidayColour;
        private readonly IKioskController mController;
        private bool isCancellation = false;

        private System.Windows.Forms.Panel pnlButtons;
        internal System.Windows.Forms.Button btnCancel;
        internal System.Windows.Forms.Button btnRequest;
        private Pabo.Calendar.MonthCalendar monthCalendar1;
        private System.Windows.Forms.ImageList imageListCalendar;
        internal System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.Button btnToday;
        private System.Windows.Forms.Button btnNext;
        internal System.Windows.Forms.Button btnAudit;
        internal System.Windows.Forms.Button btnOngoingAvailability;
        private System.ComponentModel.IContainer components = null;

        public EmployeeLeaveRequestView(IKioskController controller, ICalendarManager calendarManager, IDayTypeManager dayTypeManager, Color publicHolidayColour)
        {
            // Builds the designer controls first, so the calendar and buttons exist before they
            // are configured below.
            InitializeComponent();

            this.monthCalendar1.ExtendedSelectionKey = mcExtendedSelectionKey.None;

            if (calendarManager == null)
            {
                throw new ArgumentNullException("calendarManager");
            }

            mEmployeeCalendarManager = calendarManager;

            if (dayTypeManager == null)
            {
                throw new ArgumentNullException("dayTypeManager");
            }

            this.mDayTypeManager = dayTypeManager;

            this.mPublicHolidayColour = publicHolidayColour;
            this.mController = controller;

            // The ongoing availability button is shown unless the configuration switch turns it
            // off. A missing switch defaults to true.
            btnOngoingAvailability.Visible = mController.Configuration().GetBoolean(KioskConfigurationSwitches.EnableOngoingAvailabilityFunctions, true);
        }

        /// <summary>
        /// Set to true by the reverse-request path and to false by the request path, each time just
        /// before ProcessLeaveRequests, so it tells which kind of batch this view last sent.
        /// </summary>
        public bool IsCancellation { get { return isCancellation; } set { isCancellation = value; } }

        private readonly List<EmployeeLeaveRequest> mRequests = new List<EmployeeLeaveRequest>();

        /// <summary>
        /// Prepares the view for an employee by storing the notice period and the employee and
        /// dropping any picks saved earlier. It does not redraw, since the calendar is drawn on
        /// Load and on each month change. It always returns true.
        /// </summary>
        public bool Display(Employee employee, int daysNotice)
        {
            m_daysNotice = daysNotice;
            this.mEmployee = employee;
            this.mSelection.Clear();
            return true;
        }

        public IEnumerable<EmployeeLeaveRequest> Requests
        {
            get { return this.mRequests; }
        }

        /// <summary>
        /// Merges the saved picks of every month, sorts them, and splits them into runs of
        /// consecutive days keyed 0, 1, 2 in date order. For picks on 3, 4, 5 and 9 May it returns
        /// {0: [3,4,5], 1: [9]}. 31 May and 1 June fall in one run because the sort spans months. A
        /// date that appears twice is not the previous date plus one, so it starts a new run. No
        /// picks gives an empty dictionary.
        /// </summary>
        private Dictionary<int, List<DateTime>> RequestedDates()
        {
            // date ranges described by a key and a list of the dates in that range
            log.Debug("Getting requested dates");
            Dictionary<int, List<DateTime>> m_dateRanges = new Dictionary<int, List<DateTime>>();

            List<DateTime> dates = new List<DateTime>();
            foreach (int k in mSelection.Keys)
            {
                List<DateTime> vals = mSelection[k];
                if (vals != null)
                {
                    foreach (DateTime d in vals)
                    {
                        DateTime dt = d;
                        dates.Add(dt);
                    }
                }
            }

            // range is the key of the run being built in current, and it goes up by one each time
            // a run is closed.
            int range = 0;
            List<DateTime> current = new List<DateTime>();

            foreach (DateTime d in dates.OrderBy(o => o))
            {
                DateTime dt = d;
                if (current.Count == 0)
                {
                    current.Add(dt);
                    continue;
                }

                DateTime lastAdded = current[current.Count - 1].Date;

                if (lastAdded.AddDays(1) == dt)
                {
                    current.Add(dt);
                    continue;
                }

                // A gap ends the current run: the run is stored under its key, and a new run
                // starts with this date.
                m_dateRanges.Add(range, current);
                current = new List<DateTime>();
                current.Add(dt);
                range++;
            }

            // The last run is never closed by a gap inside the loop, so it is added here. The
            // check stops an empty selection from adding an empty run.
            if (current.Any())
            {
                m_dateRanges.Add(range, current);
            }
            log.Debug("finished");
            return m_dateRanges;
        }

        /// <summary>
        /// Sends cancellations for the picked days. Every pick in every month must be approved
        /// leave or a pending request, judged by the tag saved with it, and the user must confirm.
        /// The picks are then grouped into runs and sent as cancellation requests.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // ControlTimeout(true) here and ControlTimeout(false) in finally bracket the whole
            // flow, including the message boxes and the controller call, even if one of them
            // throws.
            mController.ControlTimeout(true);

            try
            {
                // Only the active month's picks are counted here, so this message appears when the
                // month on show has none, even if other months have saved picks.
                if (monthCalendar1.SelectedDates.Count == 0)
                {
                    MessageBox.Show("You must choose at least one day", "Day not chosen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // Saves the active month's picks and their tags first, so that the check below
                    // and RequestedDates see them. The other months were saved when the user left
                    // them.
                    SaveSelection();

                    // if a blocked date has been chosen, we cannot cancel a request; the picks of
                    // every month are checked, each by the tag it had when its month was shown
                    foreach (DateTime d in mSelection.Values.SelectMany(dates => dates))
                    {
                        // SaveSelection stored a tag for every date in mSelection, so this lookup
                        // finds one. The tag is overwritten each time the date is saved again.
                        CellType ct = mSavedTags[d];

                        if (ct != CellType.ApprovedLeave && ct != CellType.Request)
                        {
                            MessageBox.Show("Must selected approved or requested leave records", "Invalid Selection", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }

                    if (MessageBox.Show("Are you sure you wish to cancel your leave requests on the chosen dates?", "Cancel Leave?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // One cancellation is made per run, so a pick of 3 to 5 May becomes From 3
                        // May, To 5 May.
                        Dictionary<int, List<DateTime>> dt = RequestedDates();
                        List<EmployeeLeaveRequest> reqNew = new List<EmployeeLeaveRequest>();

                        foreach (KeyValuePair<int, List<DateTime>> kv in dt)
                        {
                            log.Debug("Processing date");

                            if (kv.Value == null)
                            {
                                log.Fatal("List is NULL");
                            }

                            EmployeeLeaveRequest r = new EmployeeLeaveRequest();
                            r.FromDateTime = kv.Value.FirstOrDefault();
                            r.ToDateTime = kv.Value.LastOrDefault();
                            r.IsCancellation = true;


                            reqNew.Add(r);
                        }


                        // The saved picks are dropped once the batch is built, so a later submit
                        // starts empty.
                        mSelection.Clear();

                        IsCancellation = true;

                        mController.ProcessLeaveRequests(reqNew);
                    }


                }
            }
            finally
            {
                mController.ControlTimeout(false);
            }
        }

        /// <summary>
        /// Sends new leave requests. It rejects the batch if any pick of the active month is drawn
        /// as blocked, asks for the leave details in a dialog, and then sends one request per run
        /// of consecutive picked days, all with the same details.
        /// </summary>
        private void btnRequest_Click(object sender, EventArgs e)
        {
            /*
           * mSelection
           * Dictonary<int, List<DateTime>>
           * 
           * first holds selected month, list of selected dates for that month
           */
            try
            {
                // The inner finally ends the timeout bracket before the outer catch logs the
                // exception at warning level and rethrows it unchanged.
                mController.ControlTimeout(true);

                try
                {
                    if (monthCalendar1.SelectedDates.Count == 0)
                    {
                        MessageBox.Show("You must choose at least one day", "Day not chosen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        SaveSelection();

                        // if a blocked date has been chosen, we cannot make a request
                        foreach (DateTime d in monthCalendar1.SelectedDates)
                        {
                            // Tags are read from the items drawn now, so this check covers only
                            // the active month's picks. Picks from other months are not checked
                            // again here.
                            CellType ct = GetDateTag(d);

                            if (ct == CellType.Blocked)
                            {
                                MessageBox.Show("Sorry, one or more dates you have requested are blocked from leave requests.", "Blocked Leave Request", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }


                        }

                        // The using block disposes the dialog whatever it returns. A result other
                        // than OK sends nothing and keeps the saved picks.
                        using (EmployeeLeaveRequestDescription d = new EmployeeLeaveRequestDescription(mDayTypeManager))
                        {
                            if (d.ShowDialog() == DialogResult.OK)
                            {
                                // want to work out the date ranges and submit them as a lump
                                Dictionary<int, List<DateTime>> dt = RequestedDates();
                                List<EmployeeLeaveRequest> reqNew = new List<EmployeeLeaveRequest>();

                                foreach (KeyValuePair<int, List<DateTime>> kv in dt)
                                {
                                    EmployeeLeaveRequest r = new EmployeeLeaveRequest();
                                    r.FromDateTime = kv.Value.FirstOrDefault();
                                    r.ToDateTime = kv.Value.LastOrDefault();
                                    r.IsCancellation = false;

                                    // Start and end times are copied only for partial-day leave.
                                    // Otherwise they are not set here.
                                    if (d.IsPartialDayLeave)
                                    {
                                        r.StartTime = d.StartTime;
                                        r.EndTime = d.EndTime;
                                    }

                                    // Every run gets the same reason and day type from the one
                                    // dialog.
                                    r.RequestReason = d.Description;
                                    r.DayType = d.DayType;

                                    reqNew.Add(r);
                                }

                                mSelection.Clear();
                                IsCancellation = false;

                                log.Debug("Processing Leave");
                                mController.ProcessLeaveRequests(reqNew);
                            }
                        }
                    }
                }
                finally
                {
                    mController.ControlTimeout(false);
                }
            }
            catch (Exception ex)
            {
                log.Warn(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Marks each day of the employee's blocked ranges with image 4 and the Blocked tag. The
        /// query covers the first of the active month plus 32 days, for example 1 May to 2 June.
        /// Whole ranges are walked, so days outside the month on show can be tagged too. It runs
        /// after DrawEmployeeCalendar, so a blocked day replaces whatever item that method drew.
        /// </summary>
        private void DrawBlockedDateRanges()
        {
            DateTime startDate = new DateTime(monthCalendar1.ActiveMonth.Year, monthCalendar1.ActiveMonth.Month, 1);
            DateTime endDate = startDate.AddDays(32);

            IEnumerable<CalendarBlockedRange> blocks = mEmployeeCalendarManager.RetrieveBlockedDatesForEmployee(mEmployee.Id, startDate, endDate);
            foreach (CalendarBlockedRange block in blocks)
            {
                for (DateTime t = block.StartDate; t <= block.EndDate; t = t.AddDays(1))
                {
                    // need to remove before we can add; otherwise there becomes a duplicate

                    monthCalendar1.RemoveDateInfo(t);

                    DateItem d = new DateItem();
                    d.Date = t;
                    d.Image = imageListCalendar.Images[4];
                    d.Text = "Leave Request Not Allowed";
                    d.Tag = CellType.Blocked;

                    monthCalendar1.AddDateInfo(d);
                }
            }
        }

        /*
         * Calendar Drawing Methods
         */

        private void DisplayPublicHoliday(DateItem info, CalendarEmployee cal)
        {
            // Only dates held in m_publicHolidays are changed, so BuildPublicHolidays must have
            // run for the active month first. With no category, the holiday colour becomes the
            // background. With a category, the category colour set earlier stays as BackColor1 and
            // the holiday colour becomes the second colour of a vertical gradient.
            if (m_publicHolidays.ContainsKey(cal.CalendarDate))
            {
                if (cal.Category.Id == Guid.Empty)
                {
                    info.BackColor1 = mPublicHolidayColour;
                }
                else
                {
                    info.BackColor2 = mPublicHolidayColour;
                    info.GradientMode = mcGradientMode.Vertical;
                }

                // The holiday name is shown only when the entry has no comment of its own, so user
                // comments take its place.
                if (string.IsNullOrEmpty(cal.UserComments))
                {
                    info.Text = m_publicHolidays[cal.CalendarDate];
                }
            }
        }

        /// <summary>
        /// Draws one item per day of the active month. First it draws an item for each calendar
        /// entry the manager returns, then a plain item for every day without one. Items are tagged
        /// ApprovedLeave, Request or CancelRequest for the later checks. Days without such a status
        /// get no tag and read back as None.
        /// </summary>
        private void DrawEmployeeCalendar()
        {
            DateTime startDate = new DateTime(monthCalendar1.ActiveMonth.Year, monthCalendar1.ActiveMonth.Month, 1);
            DateTime endDate = startDate.AddDays(32);

            IEnumerable<CalendarEmployee> calendar = mEmployeeCalendarManager.RetrieveEmployeeCalendar(mEmployee, monthCalendar1.ActiveMonth.Month,
                monthCalendar1.ActiveMonth.Year);

            foreach (CalendarEmployee cal in calendar)
            {
                // Clears any item already on this date before adding, which keeps one item per
                // date.
                monthCalendar1.RemoveDateInfo(cal.CalendarDate);
                DateItem info = new DateItem();

                info.Text = cal.UserComments;

                // Guid.Empty marks an entry without a category, which keeps the default
                // background.
                if (cal.Category.Id != Guid.Empty)
                {
                    info.BackColor1 = Color.FromArgb(cal.Category.Colour);
                }

                DisplayPublicHoliday(info, cal);

                info.Date = cal.CalendarDate;

                // A leave day type makes the cell count as approved leave for the reverse-request
                // check, unless a request branch below replaces the item.
                if (cal.NotAvailable.DayType.IsLeave)
                {
                    info.Tag = CellType.ApprovedLeave;
                }

                // full day or partial day
                if (cal.NotAvailable.IsFullDay) info.Image = imageListCalendar.Images[0];
                else if (cal.NotAvailable.StartTime != 0) info.Image = imageListCalendar.Images[2];
                else info.Image = imageListCalendar.Images[1];

                // days less than notice cannot allow for requests
                if (cal.CalendarDate < DateTime.Now.Date.AddDays(m_daysNotice))
                {
                    // Inside the notice period the cross is set as the alternate image.
                    // BeforeDaySelected refuses these days separately by comparing dates. For
                    // example, with 3 days' notice on the 10th, the 10th to the 12th are refused
                    // and the 13th is the first allowed.
                    info.AlternateImage = imageListCalendar.Images[4];
                }

                // A cancelled request or a pending request replaces the item built above with a
                // new one, so its category colour, holiday marking and notice cross are not shown.
                // The cancelled branch is tried first, so it wins when both flags are set.
                if (cal.IsRequested && cal.IsCancelled)
                {
                    monthCalendar1.RemoveDateInfo(cal.CalendarDate);
                    info = new DateItem();
                    info.Date = cal.CalendarDate;
                    info.Image = imageListCalendar.Images[5];
                    info.Text = cal.UserComments;
                    info.Tag = CellType.CancelRequest;

                    monthCalendar1.AddDateInfo(info);
                }
                else if (cal.IsRequested && cal.Status == EmployeeLeaveRequestApprovalStatus.Unknown)
                {
                    monthCalendar1.RemoveDateInfo(cal.CalendarDate);
                    info = new DateItem();
                    info.Date = cal.CalendarDate;
                    info.Image = imageListCalendar.Images[3];
                    info.Text = cal.UserComments;
                    info.Tag = CellType.Request;

                    monthCalendar1.AddDateInfo(info);
                }
                else
                    monthCalendar1.AddDateInfo(info);
            }

            // The second pass fills every day of the month that the manager returned no entry for.
            // It stops when AddDays moves into the next month.
            DateTime startDate1 = new DateTime(monthCalendar1.ActiveMonth.Year, monthCalendar1.ActiveMonth.Month, 1);

            while (startDate1.Month == monthCalendar1.ActiveMonth.Month)
            {
                if (!calendar.Any(o => o.CalendarDate == startDate1))
                {
                    DateItem info = new DateItem();
                    info.Date = startDate1;
                    info.Text = string.Empty;


                    // Wraps the date in an empty CalendarEmployee so that days with no entry get
                    // the same holiday colouring and naming.
                    DisplayPublicHoliday(info, new CalendarEmployee() { CalendarDate = startDate1 });

                    // These items get image 1 and no tag, so such days read back as CellType.None.
                    // They can be picked unless they fall inside the notice period or a blocked
                    // range later tags them.
                    info.Image = imageListCalendar.Images[1];

                    // days less than notice cannot allow for requests
                    if (startDate1 < DateTime.Now.Date.AddDays(m_daysNotice))
                    {
                        info.AlternateImage = imageListCalendar.Images[4];
                    }


                    monthCalendar1.AddDateInfo(info);
                }

                startDate1 = startDate1.AddDays(1);
            }
        }

        /// <summary>
        /// Holiday names by date, for the active month only. It is rebuilt on every redraw.
        /// </summary>
        private readonly Dictionary<DateTime, string> m_publicHolidays = new Dictionary<DateTime, string>();

        /// <summary>
        /// Reloads m_publicHolidays for the active month from the employee's public calendar. The
        /// query runs from the 1st for 32 days, and the Where keeps only dates in the active month.
        /// Days whose type is Working are skipped. Dictionary.Add throws if the same date comes
        /// back twice for the month.
        /// </summary>
        private void BuildPublicHolidays()
        {
            DateTime startDate = new DateTime(monthCalendar1.ActiveMonth.Year, monthCalendar1.ActiveMonth.Month, 1);
            DateTime endDate = startDate.AddDays(32);
            m_publicHolidays.Clear();

            IEnumerable<CalendarPublic> cal = mEmployeeCalendarManager.RetrievePublicCalendar(new Calendar(mEmployee.CalendarId), startDate, endDate);

            foreach (CalendarPublic publicHoliday in cal.Where(o => o.CalendarDate.Month == monthCalendar1.ActiveMonth.Month).ToList())
            {
                if (publicHoliday.DayTypeCode == PublicDayType.Working)
                {
                    continue;
                }
                m_publicHolidays.Add(publicHoliday.CalendarDate, publicHoliday.Description);
            }
        }

        /// <summary>
        /// Draws the calendar information.
        /// </summary>

        private void DrawCalendarInformation()
        {
            // Clearing all date items first drops the previous month's cells. Holidays are built
            // before the employee calendar because DisplayPublicHoliday reads them. Blocked ranges
            // are drawn last so they replace entries on the same days.
            this.monthCalendar1.Dates.Clear();
            BuildPublicHolidays();
            DrawEmployeeCalendar();
            DrawBlockedDateRanges();
        }

        /// <summary>
        /// Saves the active month's picks before the month changes, and December wraps to January
        /// of the next year. After the redraw, RestoreSelection clears the calendar's picks and
        /// reselects those saved for the new month, and then the controller's timer is reset.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            SaveSelection();

            if (monthCalendar1.ActiveMonth.Month == 12)
            {
                monthCalendar1.ActiveMonth.Month = 1;
                monthCalendar1.ActiveMonth.Year = monthCalendar1.ActiveMonth.Year + 1;
            }
            else
            {
                monthCalendar1.ActiveMonth.Month = monthCalendar1.ActiveMonth.Month + 1;
            }

            DrawCalendarInformation();
            RestoreSelection();
            mController.ResetTimer();
        }

        /// <summary>
        /// Works like btnNext_Click in reverse: January wraps to December of the previous year.
        /// </summary>
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            SaveSelection();

            if (monthCalendar1.ActiveMonth.Month == 1)
            {
                monthCalendar1.ActiveMonth.Month = 12;
                monthCalendar1.ActiveMonth.Year = monthCalendar1.ActiveMonth.Year - 1;
            }
            else
            {
                monthCalendar1.ActiveMonth.Month = monthCalendar1.ActiveMonth.Month - 1;
            }

            DrawCalendarInformation();
            RestoreSelection();
            mController.ResetTimer();
        }

        /// <summary>
        /// Picks saved per month, keyed by month number 1 to 12 without the year. A month's list is
        /// replaced each time that month is saved.
        /// </summary>
        private readonly Dictionary<int, List<DateTime>> mSelection = new Dictionary<int, List<DateTime>>();

        /// <summary>
        /// Copies the calendar's current picks into the active month's list, replacing what was
        /// saved for it, and records each pick's current tag in mSavedTags. Saving with no picks
        /// leaves an empty list, which adds no dates to RequestedDates.
        /// </summary>
        private void SaveSelection()
        {
            int month = monthCalendar1.ActiveMonth.Month;

            if (!mSelection.ContainsKey(month))
            {
                mSelection.Add(month, new List<DateTime>());
            }

            List<DateTime> sel = mSelection[month];
            sel.Clear();

            foreach (DateTime date in monthCalendar1.SelectedDates)
            {
                sel.Add(date);
                mSavedTags[date] = GetDateTag(date);
            }
        }

        /// <summary>
        /// The tag each saved pick had while its month was drawn, for checking picks of other months.
        /// </summary>
        private readonly Dictionary<DateTime, CellType> mSavedTags = new Dictionary<DateTime, CellType>();

        /// <summary>
        /// Clears the calendar's picks and reselects any saved for the active month. Each
        /// navigation path calls it after DrawCalendarInformation.
        /// </summary>
        private void RestoreSelection()
        {
            monthCalendar1.SelectedDates.Clear();

            int month = monthCalendar1.ActiveMonth.Month;
            if (mSelection.ContainsKey(month))
            {
                List<DateTime> sel = mSelection[month];

                foreach (DateTime date in sel)
                {
                    monthCalendar1.SelectDate(date);
                }
            }
        }

        /// <summary>
        /// Used by both Load and the Today button. It saves the picks, jumps to the current month
        /// and year, redraws, and restores the picks saved for that month.
        /// </summary>
        private void Today()
        {
            SaveSelection();
            monthCalendar1.ActiveMonth.Month = DateTime.Now.Month;
            monthCalendar1.ActiveMonth.Year = DateTime.Now.Year;

            DrawCalendarInformation();
            RestoreSelection();
        }

        private void btnToday_Click(object sender, EventArgs e)
        {
            Today();

            mController.ResetTimer();
        }

        /// <summary>
        /// Refuses a pick inside the notice period or on a cell tagged Blocked or NotAvailable. The
        /// tag comes from the items already drawn, so untagged days stay pickable.
        /// </summary>
        private void monthCalendar1_BeforeDaySelected(object sender, DayStateChangedEventArgs e)
        {
            // cancel selection of non available days

            DateTime date = Convert.ToDateTime(e.Date);
            if (date < DateTime.Now.Date.AddDays(m_daysNotice))
            {
                e.Cancel = true;
            }
            else
            {
                CellType cellType = GetDateTag(date);

                if (cellType == CellType.Blocked || cellType == CellType.NotAvailable)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Returns the tag of the first item on the date that has one, or CellType.None when the
        /// date has no items or none of them is tagged. The Tag is cast directly, and every tag set
        /// in this view is a CellType.
        /// </summary>
        private CellType GetDateTag(DateTime date)
        {
            DateItem[] info = this.monthCalendar1.GetDateInfo(date);

            if (info.Any())
            {
                foreach (DateItem d in info)
                {
                    // might be a duplicate entry for some reason

                    if (d.Tag != null)
                    {
                        return (CellType)d.Tag;
                    }
                }
            }

            return CellType.None;
        }

        /// <summary>
        /// The first draw happens here, so Display must already have supplied the employee.
        /// </summary>
        private void EmployeeLeaveRequestView_Load(object sender, EventArgs e)
        {
            Today();
        }

        /// <summary>
        /// Returns to the activity selection screen, bracketed by ControlTimeout like the other
        /// buttons.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            mController.ControlTimeout(true);

            try
            {
                mController.DisplayActivitySelect();
            }
            finally
            {
                mController.ControlTimeout(false);
            }

        }

        /// <summary>
        /// Opens the employee calendar audit screen, with timeouts turned off while the controller
        /// call runs.
        /// </summary>
        private void btnAudit_Click(object sender, EventArgs e)
        {
            mController.ControlTimeout(true);

            try
            {
                mController.DisplayEmployeeCalendarAudit();
            }
            finally
            {
                mController.ControlTimeout(false);
            }
        }

        /// <summary>
        /// Wired to btnOngoingAvailability in InitializeComponent. It asks the controller to add an
        /// availability request inside the same ControlTimeout bracket.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            mController.ControlTimeout(true);

            try
            {
                mController.AddAvailabilityRequest();
            }
            finally
            {
                mController.ControlTimeout(false);
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the image list, and then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The order of images in imageListCalendar fixes the indices the draw
        /// methods use: 0 full day, 1 days with no entry and partial days with start time zero, 2
        /// partial days with a nonzero start, 3 pending request, 4 blocked or inside the notice
        /// period, 5 cancelled request. The calendar allows multi-extended selection and routes
        /// BeforeDaySelected to the pick check.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmployeeLeaveRequestView));
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnOngoingAvailability = new System.Windows.Forms.Button();
            this.btnAudit = new System.Windows.Forms.Button();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.btnToday = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnRequest = new System.Windows.Forms.Button();
            this.monthCalendar1 = new Pabo.Calendar.MonthCalendar();
            this.imageListCalendar = new System.Windows.Forms.ImageList(this.components);
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = System.Drawing.Color.White;
            this.pnlButtons.Controls.Add(this.btnOngoingAvailability);
            this.pnlButtons.Controls.Add(this.btnAudit);
            this.pnlButtons.Controls.Add(this.btnPrevious);
            this.pnlButtons.Controls.Add(this.btnToday);
            this.pnlButtons.Controls.Add(this.btnNext);
            this.pnlButtons.Controls.Add(this.btnClose);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnRequest);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 513);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(784, 49);
            this.pnlButtons.TabIndex = 2;
            // 
            // btnOngoingAvailability
            // 
            this.btnOngoingAvailability.BackColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.btnOngoingAvailability.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOngoingAvailability.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOngoingAvailability.Location = new System.Drawing.Point(460, 4);
            this.btnOngoingAvailability.Name = "btnOngoingAvailability";
            this.btnOngoingAvailability.Size = new System.Drawing.Size(100, 42);
            this.btnOngoingAvailability.TabIndex = 56;
            this.btnOngoingAvailability.Text = "Ongoing Availability";
            this.btnOngoingAvailability.UseVisualStyleBackColor = false;
            this.btnOngoingAvailability.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnAudit
            // 
            this.btnAudit.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnAudit.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnAudit.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAudit.Location = new System.Drawing.Point(354, 4);
            this.btnAudit.Name = "btnAudit";
            this.btnAudit.Size = new System.Drawing.Size(100, 42);
            this.btnAudit.TabIndex = 55;
            this.btnAudit.Text = "Audit Log";
            this.btnAudit.UseVisualStyleBackColor = false;
            this.btnAudit.Click += new System.EventHandler(this.btnAudit_Click);
            // 
            // btnPrevious
            // 
            this.btnPrevious.Image = global::QuaveNo.Properties.Resources.back;
            this.btnPrevious.Location = new System.Drawing.Point(166, 4);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(43, 42);
            this.btnPrevious.TabIndex = 54;
            this.btnPrevious.UseVisualStyleBackColor = true;
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // btnToday
            // 
            this.btnToday.Image = global::QuaveNo.Properties.Resources.current;
            this.btnToday.Location = new System.Drawing.Point(215, 4);
            this.btnToday.Name = "btnToday";
            this.btnToday.Size = new System.Drawing.Size(43, 42);
            this.btnToday.TabIndex = 53;
            this.btnToday.UseVisualStyleBackColor = true;
            this.btnToday.Click += new System.EventHandler(this.btnToday_Click);
            // 
            // btnNext
            // 
            this.btnNext.Image = global::QuaveNo.Properties.Resources.forward;
            this.btnNext.Location = new System.Drawing.Point(264, 4);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(43, 42);
            this.btnNext.TabIndex = 52;
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.FromArgb(236, 0, 22);
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Location = new System.Drawing.Point(3, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(100, 42);
            this.btnClose.TabIndex = 51;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(566, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 42);
            this.btnCancel.TabIndex = 50;
            this.btnCancel.Text = "Reverse Request";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnRequest
            // 
            this.btnRequest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRequest.BackColor = System.Drawing.Color.LimeGreen;
            this.btnRequest.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRequest.Location = new System.Drawing.Point(672, 4);
            this.btnRequest.Name = "btnRequest";
            this.btnRequest.Size = new System.Drawing.Size(100, 41);
            this.btnRequest.TabIndex = 49;
            this.btnRequest.Text = "Request Leave";
            this.btnRequest.UseVisualStyleBackColor = false;
            this.btnRequest.Click += new System.EventHandler(this.btnRequest_Click);
            // 
            // monthCalendar1
            // 
            this.monthCalendar1.ActiveMonth.Month = 5;
            this.monthCalendar1.ActiveMonth.Year = 2012;
            this.monthCalendar1.Culture = new System.Globalization.CultureInfo("en-AU");
            this.monthCalendar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.monthCalendar1.ExtendedSelectionKey = Pabo.Calendar.mcExtendedSelectionKey.None;
            this.monthCalendar1.Footer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.monthCalendar1.Header.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.monthCalendar1.Header.MonthContextMenu = false;
            this.monthCalendar1.Header.MonthSelectors = false;
            this.monthCalendar1.Header.TextColor = System.Drawing.Color.White;
            this.monthCalendar1.ImageList = this.imageListCalendar;
            this.monthCalendar1.Location = new System.Drawing.Point(0, 0);
            this.monthCalendar1.Month.BackgroundImage = null;
            this.monthCalendar1.Month.BorderStyles.Normal = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.monthCalendar1.Month.DateAlign = Pabo.Calendar.mcItemAlign.TopLeft;
            this.monthCalendar1.Month.DateFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthCalendar1.Month.ImageAlign = Pabo.Calendar.mcItemAlign.TopCenter;
            this.monthCalendar1.Month.TextAlign = Pabo.Calendar.mcItemAlign.BottomRight;
            this.monthCalendar1.Month.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthCalendar1.Name = "monthCalendar1";
            this.monthCalendar1.SelectionMode = Pabo.Calendar.mcSelectionMode.MultiExtended;
            this.monthCalendar1.SelectTrailingDates = false;
            this.monthCalendar1.ShowFocus = false;
            this.monthCalendar1.ShowFooter = false;
            this.monthCalendar1.ShowTrailingDates = false;
            this.monthCalendar1.Size = new System.Drawing.Size(784, 513);
            this.monthCalendar1.TabIndex = 3;
            this.monthCalendar1.Weekdays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthCalendar1.Weeknumbers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthCalendar1.BeforeDaySelected += new Pabo.Calendar.DayStateChangedEventHandler(this.monthCalendar1_BeforeDaySelected);
            // 
            // imageListCalendar
            // 
            this.imageListCalendar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCalendar.ImageStream")));
            this.imageListCalendar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCalendar.Images.SetKeyName(0, "LedRed.png");
            this.imageListCalendar.Images.SetKeyName(1, "LedGreen.png");
            this.imageListCalendar.Images.SetKeyName(2, "LedSplit.png");
            this.imageListCalendar.Images.SetKeyName(3, "LedYellow.png");
            this.imageListCalendar.Images.SetKeyName(4, "Cross.png");
            this.imageListCalendar.Images.SetKeyName(5, "LedYellowCross.png");
            // 
            // EmployeeLeaveRequestView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.monthCalendar1);
            this.Controls.Add(this.pnlButtons);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "EmployeeLeaveRequestView";
            this.Size = new System.Drawing.Size(784, 562);
            this.Load += new System.EventHandler(this.EmployeeLeaveRequestView_Load);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
