/*
 * Drives the employee self-service screens end to end. Each fact builds a kiosk fixture, signs in
 * with a card number, clicks through screens by private field name, and checks both what the
 * screens show and what the kiosk wrote back to the fixture's hq.xml. A click that opens a modal
 * dialog does not return until that dialog closes, so OnDialog first arms a message-loop timer
 * that acts on the dialog and records any failure in mDialogError, which the test asserts null
 * afterwards. Printing is checked by waiting for a new PDF in the user's PDF folder and reading
 * its words with pdftotext.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using C1.Win.C1FlexGrid;
using MyTimePicker;
using MonthCalendar = Pabo.Calendar.MonthCalendar;
using QuaveNo.Views;
using Workforce.CEdge.Core;
using Xunit;
using Menu = QuaveNo.Views.Menu;

namespace QuaveNo.Tests
{
    /// <summary>
    /// The employee's own jobs from the menu: messages, schedules and actual times, leave and
    /// availability, and the calendar audit. Employee 1002 has rosters, messages and leave.
    /// </summary>
    public class SelfServiceTests
    {
        /// <summary>
        /// Folder the PDF printer writes into; the print tests count its files before printing and
        /// expect exactly one more afterwards.
        /// </summary>
        private static readonly string PdfFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        /// <summary>
        /// Set from the dialog timer callbacks, where a failed assertion would not reach the test;
        /// xUnit builds a new instance for each fact, so it starts null every time.
        /// </summary>
        private Exception mDialogError;

        [Fact]
        public void UnreadMessagesOpenAfterSignInAndMarkingOneReadRecordsItAtHeadOffice()
        {
            using (var kiosk = new KioskFixture().Start())
            {
                // Employee 1002 has unread messages, so signing in opens the Messages screen
                // instead of the menu.
                kiosk.SignIn("1002");
                var messages = kiosk.ScreenAs<Messages>();
                var list = KioskFixture.Field<ListView>(messages, "lvMessages");
                // Each item is read as its title followed by its read column, in list order.
                Assert.Equal(new[] { "Welcome: Yes", "Christmas rosters: No" }, list.Items.Cast<ListViewItem>().Select(i => i.Text + ": " + i.SubItems[1].Text));

                // Selecting the unread item fills the body text once the selection events have
                // been pumped.
                list.Items[1].Selected = true;
                Application.DoEvents();
                Assert.StartsWith("Rosters for Christmas week", KioskFixture.Field<TextBox>(messages, "txtBody").Text);
                // Marking the message read is expected to update the list row, the controller's
                // unread state and the head-office record.
                KioskFixture.Click(messages, "btnMarkRead");

                Assert.Equal("Yes", list.Items[1].SubItems[1].Text);
                Assert.False(kiosk.Controller.HasUnreadMessages());
                // IsRead reads the fixture's hq.xml, so this checks what was written back, not
                // just what the screen shows.
                Assert.Equal("true", IsRead());
                KioskFixture.Click(messages, "btnDone");
                kiosk.ScreenAs<Menu>();
            }
        }

        [Fact]
        public void SkippedMessagesStayUnreadAndOpenOnlyWhenTheKioskAutoViewsThem()
        {
            using (var kiosk = new KioskFixture().Start())
            {
                kiosk.SignIn("1002");
                // Skip moves on to the menu but leaves the message unread.
                KioskFixture.Click(kiosk.ScreenAs<Messages>(), "btnSkip");
                kiosk.ScreenAs<Menu>();
                Assert.True(kiosk.Controller.HasUnreadMessages());
                Assert.Equal("false", IsRead());
            }
            // With AutoViewUnreadMessages off, the same sign-in goes straight to the menu even
            // though a message is still unread.
            using (var kiosk = new KioskFixture(hq => KioskFixture.Kiosk(hq).Element("AutoViewUnreadMessages").Value = "false").Start())
            {
                kiosk.SignIn("1002");
                kiosk.ScreenAs<Menu>();
            }
        }

        private static string IsRead()
        {
            // Picks the one recipient row whose message id ends in d02; Single throws if none or
            // several match.
            return XDocument.Load(KioskFixture.HqFile).Root.Element("MessageRecipients").Elements()
                .Single(r => r.Element("MessageId").Value.EndsWith("d02")).Element("IsRead").Value;
        }

        [Fact]
        public void ShiftInfoShowsTheChosenEndedWeeksActualTimesAndPrintsThem()
        {
            using (var kiosk = new KioskFixture().Start())
            {
                SignInToMenu(kiosk);
                // Counted before any printing, so that PrintedText can tell the new slip apart.
                int printed = Pdfs().Length;
                DateTime[] weekEndings = null;
                RosterDetailSummary[] rows = null;
                string[] lengths = null;
                string title = null;
                // Armed before the click below, because that click blocks inside the modal dialog
                // until it closes.
                OnDialog<SelectScheduleView>(select =>
                {
                    var grid = KioskFixture.Field<C1FlexGrid>(select, "grid");
                    // Row 0 is the header, so data rows run from 1 to Count − 1; each row carries
                    // its week ending in UserData.
                    weekEndings = Enumerable.Range(1, grid.Rows.Count - 1).Select(i => (DateTime)grid.Rows[i].UserData).ToArray();
                    // IndexOf gives a position among the data rows, and adding 1 skips the header
                    // row.
                    grid.Select(Array.IndexOf(weekEndings, new DateTime(2026, 12, 6)) + 1, 0);
                    // The roster view is a second modal dialog opened from the select dialog, so
                    // its watcher must be armed inside the outer callback, before the outer print
                    // click.
                    OnDialog<RosterGridView>(view =>
                    {
                        var rosterGrid = KioskFixture.Field<C1FlexGrid>(view, "grid");
                        rows = Enumerable.Range(1, rosterGrid.Rows.Count - 1).Select(i => (RosterDetailSummary)rosterGrid.Rows[i].UserData).ToArray();
                        // The row's cell-text method is not public, so it is invoked by reflection
                        // for column 10, which holds each shift's length.
                        var cell = typeof(Row).GetMethod("Text", BindingFlags.Instance | BindingFlags.NonPublic);
                        lengths = Enumerable.Range(1, rows.Length).Select(i => (string)cell.Invoke(rosterGrid.Rows[i], new object[] { 10 })).ToArray();
                        title = view.Text;
                        KioskFixture.Click(view, "btnPrint");
                    });
                    KioskFixture.Click(select, "btnPrint");
                });

                // This click blocks until both dialogs have closed; the timers above carry out the
                // steps meanwhile.
                KioskFixture.Click(kiosk.Screen, "btnShiftInfo");

                Assert.Null(mDialogError);
                // Week endings are listed newest first.
                Assert.Equal(new[] { new DateTime(2026, 12, 20), new DateTime(2026, 12, 13), new DateTime(2026, 12, 6), new DateTime(2026, 11, 29) }, weekEndings);
                Assert.Equal("Actual Times for Sam Worker for W/E 06/12/2026", title);
                Assert.Equal(new[] { "08:55-17:00", "10:03-17:58" }, rows.Select(r => r.Clock.Start.ToString("HH:mm") + "-" + r.Clock.End.ToString("HH:mm")));
                // The lengths are the full clock spans, with no break taken off: 08:55 to 17:00
                // gives 8:05, and 10:03 to 17:58 gives 7:55.
                Assert.Equal(new[] { "8:05", "7:55" }, lengths);
                string text = PrintedText(printed);
                Assert.Contains("For W/E: 06 December 2026", text);
                // PrintedText collapses all whitespace, so a table row of the slip can be matched
                // as one run of words.
                Assert.Contains("Day Start End Brk Appv Mon 08:55 17:00 35 Yes Thu 10:03 17:58 30 Yes", text);
                kiosk.ScreenAs<Menu>();
            }
        }

        [Fact]
        public void WeeksWithoutShiftsOrAKioskThatDoesNotPrintThemPrintNothingAndWidePaperGetsTheWideSlip()
        {
            // No actual times for the week ending 29 November: it was not worked. In the week ending
            // 20 December, Monday's duty is one only the duty manager holds and Thursday has none.
            using (var kiosk = new KioskFixture(hq =>
            {
                var rosters = hq.Root.Element("Rosters").Elements();
                // Removing Actual from every roster dated in month 11 leaves that week with no
                // actual times to print.
                foreach (var roster in rosters.Where(r => r.Attribute("RosterDetailDate").Value.StartsWith("2026-11"))) roster.Element("Actual").Remove();
                // Moves Monday's roster onto another duty, which the printed slip is expected to
                // show as Duty: Duty Manager.
                rosters.Single(r => r.Attribute("RosterDetailDate").Value == "2026-12-14").Attribute("DutyId").Value = "6f1c2a4e-0000-4000-8000-000000000803";
                // With no DutyId, Thursday's row prints without a duty.
                rosters.Single(r => r.Attribute("RosterDetailDate").Value == "2026-12-17").Attribute("DutyId").Remove();
                // Sets the paper size that the test's name calls wide, and turns actuals printing
                // off for now.
                KioskFixture.Kiosk(hq).Element("PaperSize").Value = "1";
                KioskFixture.Kiosk(hq).Element("PrintActuals").Value = "false";
            }).Start())
            {
                SignInToMenu(kiosk);
                int printed = Pdfs().Length;
                // With PrintActuals off, this actuals print must produce no PDF.
                kiosk.Controller.PrintRoster(new DateTime(2026, 12, 6), true);
                kiosk.Controller.Kiosk.PrintActuals = true;
                // Actuals are now allowed, but this week has none, so again no PDF is expected.
                kiosk.Controller.PrintRoster(new DateTime(2026, 11, 29), true);
                // A roster print, not actuals; PrintedText expects this to be the single new PDF.
                kiosk.Controller.PrintRoster(new DateTime(2026, 12, 20), false);

                string text = PrintedText(printed);
                Assert.Contains("For W/E: 20 December 2026", text);
                Assert.Contains("Day Area Start End Mon Grill 10:00 18:00 Duty: Duty Manager Thu Counter 09:00 17:00", text);
                Assert.DoesNotContain("Cashier", text);
            }
        }

        [Fact]
        public void AvailabilityListsTheLeaveRequestsAndOnlyAPendingOneCanBeCancelled()
        {
            using (var kiosk = new KioskFixture().Start())
            {
                SignInToMenu(kiosk);
                KioskFixture.Click(kiosk.Screen, "btnAvailability");
                var availability = kiosk.ScreenAs<EmployeeAvailability>();
                var grid = KioskFixture.Field<C1FlexGrid>(availability, "grid");
                // Each row's UserData is the leave request it shows, read in grid order.
                var requests = Enumerable.Range(1, grid.Rows.Count - 1).Select(i => (EmployeeLeaveRequest)grid.Rows[i].UserData).ToArray();
                Assert.Equal(new[] { "Family holiday: Requested", "Christmas shopping: Approved", "New Year's Eve party: Denied", "Appointment: Cancelled" },
                    requests.Select(r => r.RequestReason + ": " + r.ApprovalStatus));
                // For this employee the button offers leave requests; employee 1003 is offered
                // weekly availability instead.
                Assert.Equal("Add Leave Request", KioskFixture.Field<Button>(availability, "btnLeaveRequest").Text);

                // Cancelling the approved request is refused, while the requested one is cancelled
                // and written back.
                Assert.False(kiosk.Controller.CancelLeaveRequest(requests[1]));
                Assert.True(kiosk.Controller.CancelLeaveRequest(requests[0]));
                Assert.Equal(new[] { "Cancelled", "Approved", "Denied", "Cancelled" }, LeaveStatuses());
            }
        }

        private static string[] LeaveStatuses()
        {
            // Reads the statuses back from hq.xml in document order.
            return XDocument.Load(KioskFixture.HqFile).Root.Element("LeaveRequests").Elements().Select(r => r.Element("ApprovalStatus").Value).ToArray();
        }

        [Fact]
        public void ALeaveRequestSendsOneRequestPerRunOfPickedDaysButNotBlockedOrTooSoonDays()
        {
            // The sample's leave data sits in December 2026 and January 2027; it is moved by whole
            // months so that its December is the month the calendar opens on.
            using (var kiosk = new KioskFixture(ShiftLeaveData).Start())
            {
                SignInToMenu(kiosk);
                KioskFixture.Click(kiosk.Screen, "btnAvailability");
                string[] december = null, january = null;
                DateTime[] picked = null;
                OnDialog<EmployeeLeaveRequestView>(view =>
                {
                    var calendar = KioskFixture.Field<MonthCalendar>(view, "monthCalendar1");
                    // Marks shows how the calendar tags days that already carry leave.
                    december = Marks(calendar, Day(2026, 12, 22), Day(2026, 12, 29));
                    // A day 13 days ahead is picked, but the final selection holds only January
                    // days, so this one is dropped.
                    calendar.SelectDate(DateTime.Today.AddDays(13));
                    KioskFixture.Click(view, "btnNext");
                    january = Marks(calendar, Day(2027, 1, 1), Day(2027, 1, 5), Day(2027, 1, 18));
                    // Day 5 is marked as blocked, so only 24, 25, 26 and 28 are expected to stay
                    // selected.
                    foreach (int day in new[] { 5, 24, 25, 26, 28 }) calendar.SelectDate(Day(2027, 1, day));
                    picked = calendar.SelectedDates.ToArray();
                    // The description dialog opens from the Request click, so it is armed inside
                    // the outer callback before that click.
                    OnDialog<EmployeeLeaveRequestDescription>(description =>
                    {
                        KioskFixture.Field<TextBox>(description, "txtDescription").Text = "Ski trip";
                        KioskFixture.Click(description, "btnOK");
                    });
                    KioskFixture.Click(view, "btnRequest");
                });

                var availability = kiosk.ScreenAs<EmployeeAvailability>();
                KioskFixture.Click(availability, "btnLeaveRequest");

                Assert.Null(mDialogError);
                Assert.Equal(new[] { "ApprovedLeave Christmas shopping", "CancelRequest Appointment" }, december);
                Assert.Equal(new[] { "None New Year's Day", "Blocked Leave Request Not Allowed", "ApprovedLeave Family holiday" }, january);
                Assert.Equal(new[] { 24, 25, 26, 28 }.Select(day => Day(2027, 1, day)), picked);
                // Skip(4) passes over the sample's four existing requests.
                var sent = XDocument.Load(KioskFixture.HqFile).Root.Element("LeaveRequests").Elements().Skip(4)
                    .Select(r => r.Element("FromDateTime").Value.Substring(0, 10) + " " + r.Element("ToDateTime").Value.Substring(0, 10) + " "
                        + r.Element("RequestReason").Value + " " + r.Element("ApprovalStatus").Value);
                // The consecutive picks 24 to 26 become one request and the lone 28th a second
                // one, both Requested with the typed reason.
                Assert.Equal(new[] { Run(24, 26), Run(28, 28) }, sent);
                // The grid now holds the sample's four requests plus the two new ones.
                Assert.Equal(6, KioskFixture.Field<C1FlexGrid>(availability, "grid").Rows.Count - 1);
            }
        }

        /// <summary>
        /// Months from the sample's December to the current month, computed once per run: in month
        /// 3 of 2028 this gives 24 + 3 − 12 = 15.
        /// </summary>
        private static readonly int sLeaveMonths = (DateTime.Today.Year - 2026) * 12 + DateTime.Today.Month - 12;

        private static DateTime Day(int year, int month, int day)
        {
            // Moves a sample date forward by the same number of months as the data; AddMonths
            // clamps the day to the end of a shorter month.
            return new DateTime(year, month, day).AddMonths(sLeaveMonths);
        }

        private static string Run(int from, int to)
        {
            return Day(2027, 1, from).ToString("yyyy-MM-dd") + " " + Day(2027, 1, to).ToString("yyyy-MM-dd") + " Ski trip Requested";
        }

        private static void ShiftLeaveData(XDocument hq)
        {
            string[] sections = { "LeaveRequests", "PublicCalendar", "BlockedRanges" };
            string[] dates = { "FromDateTime", "ToDateTime", "CalendarDate", "StartDate", "EndDate" };
            // Descendants reaches date elements at any depth under the three sections, and each
            // one is moved by the same whole months.
            foreach (XElement date in sections.SelectMany(section => hq.Root.Element(section).Descendants()).Where(e => dates.Contains(e.Name.LocalName)))
            {
                // Written back in sortable form without a zone suffix.
                date.Value = DateTime.Parse(date.Value).AddMonths(sLeaveMonths).ToString("yyyy-MM-ddTHH:mm:ss");
            }
        }

        private static string[] Marks(MonthCalendar calendar, params DateTime[] dates)
        {
            // Only the first info entry for each date is read; a day with no Tag shows as None.
            return dates.Select(d => calendar.GetDateInfo(d).First()).Select(i => (i.Tag ?? "None") + " " + i.Text).ToArray();
        }

        [Fact]
        public void ReversingLeaveRefusesAnOrdinaryDayPickedInAnotherMonth()
        {
            using (var kiosk = new KioskFixture(ShiftLeaveData).Start())
            using (var messageBoxes = new System.Windows.Forms.Timer { Interval = 100 })
            {
                SignInToMenu(kiosk);
                KioskFixture.Click(kiosk.Screen, "btnAvailability");
                var captions = new System.Collections.Generic.List<string>();
                messageBoxes.Tick += (sender, e) =>
                {
                    // Matches message boxes by type name and visibility; ToList takes a snapshot
                    // because closing a form changes OpenForms.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        captions.Add(box.Text);
                        box.Close();
                    }
                };
                messageBoxes.Start();
                OnDialog<EmployeeLeaveRequestView>(view =>
                {
                    var calendar = KioskFixture.Field<MonthCalendar>(view, "monthCalendar1");
                    KioskFixture.Click(view, "btnNext");
                    KioskFixture.Click(view, "btnNext");
                    // An ordinary day two months on is picked, then the view goes back a month and
                    // another day is picked there.
                    calendar.SelectDate(Day(2027, 2, 10));
                    KioskFixture.Click(view, "btnPrevious");
                    calendar.SelectDate(Day(2027, 1, 19));
                    // Cancelling the days picked across two months is expected to raise one
                    // Invalid Selection box and send nothing.
                    KioskFixture.Click(view, "btnCancel");
                    KioskFixture.Click(view, "btnClose");
                });

                KioskFixture.Click(kiosk.ScreenAs<EmployeeAvailability>(), "btnLeaveRequest");

                Assert.Null(mDialogError);
                Assert.Equal(new[] { "Invalid Selection" }, captions);
                // Every status is as in the sample, so no request was changed.
                Assert.Equal(new[] { "Requested", "Approved", "Denied", "Cancelled" }, LeaveStatuses());
            }
        }

        [Fact]
        public void ReversingLeaveDaysCancelsTheApprovedOrRequestedLeaveOnThem()
        {
            using (var kiosk = new KioskFixture().Start())
            {
                SignInToMenu(kiosk);
                // One cancellation covers the two approved December days and the other a requested
                // January day; the denied request is not touched.
                kiosk.Controller.ProcessLeaveRequests(new[]
                {
                    new EmployeeLeaveRequest { FromDateTime = new DateTime(2026, 12, 22), ToDateTime = new DateTime(2026, 12, 23), IsCancellation = true },
                    new EmployeeLeaveRequest { FromDateTime = new DateTime(2027, 1, 18), ToDateTime = new DateTime(2027, 1, 18), IsCancellation = true }
                });
                // The approved and the requested requests are cancelled, while the denied one and
                // the already cancelled one stay as they were.
                Assert.Equal(new[] { "Cancelled", "Cancelled", "Denied", "Cancelled" }, LeaveStatuses());
            }
        }

        [Fact]
        public void AWeeklyAvailabilityEmployeeEditsADayAndInvalidTimesAreWarnedOf()
        {
            using (var kiosk = new KioskFixture().Start())
            {
                // Employee 1003 goes straight to the menu, and for this employee the button edits
                // weekly availability.
                kiosk.SignIn("1003");
                KioskFixture.Click(kiosk.ScreenAs<Menu>(), "btnAvailability");
                var availability = kiosk.ScreenAs<EmployeeAvailability>();
                Assert.Equal("Edit Weekly Availability", KioskFixture.Field<Button>(availability, "btnLeaveRequest").Text);
                string[] warnings = null;
                OnDialog<EmployeeAvailabilityDetailView>(detail =>
                {
                    var warning = KioskFixture.Field<Label>(detail, "lblWarning");
                    KioskFixture.Field<ComboBox>(detail, "cbxDayOfWeek").SelectedItem = DayOfWeek.Tuesday;
                    KioskFixture.Field<CheckBox>(detail, "chbFullDay").Checked = false;
                    SetTime(detail, "tpFrom", 14);
                    // From 14:00 and To 12:00 puts the end before the start, which raises the
                    // first warning.
                    SetTime(detail, "tpTo", 12);
                    string inverted = warning.Visible ? warning.Text : null;
                    SetTime(detail, "tpTo", 23);
                    // A 23:00 end passes the order check but is later than the end of the day.
                    SetTime(detail, "tpFrom", 13);
                    string late = warning.Visible ? warning.Text : null;
                    var fullDay = KioskFixture.Field<CheckBox>(detail, "chbFullDay");
                    // Full day clears the warning; unchecking it checks the times again and brings
                    // the warning back.
                    fullDay.Checked = true;
                    string allDay = warning.Visible ? warning.Text : null;
                    fullDay.Checked = false;
                    string lateAgain = warning.Visible ? warning.Text : null;
                    // An end of 20:00 lies inside the day, so the warning goes away and the save
                    // should go through.
                    SetTime(detail, "tpTo", 20);
                    warnings = new[] { inverted, late, allDay, lateAgain, warning.Visible ? warning.Text : null };
                    KioskFixture.Click(detail, "btnSave");
                });

                KioskFixture.Click(availability, "btnLeaveRequest");

                Assert.Null(mDialogError);
                Assert.Equal(new[] { "Chosen end time must be after the start time given", "Chosen time is after the end of day", null, "Chosen time is after the end of day", null }, warnings);
                // Exactly one availability request is expected in hq.xml after the save.
                var request = XDocument.Load(KioskFixture.HqFile).Root.Element("AvailabilityRequests").Elements().Single();
                Assert.EndsWith("703", request.Element("EmployeeId").Value);
                Assert.Equal("Tuesday false", request.Element("DayOfWeek").Value + " " + request.Element("IsFullDay").Value);
                Assert.Equal("13:00 20:00", DateTime.Parse(request.Element("StartTime").Value).ToString("HH:mm") + " " + DateTime.Parse(request.Element("EndTime").Value).ToString("HH:mm"));
            }
        }

        /// <summary>
        /// Sets the hour through the time picker's first child control, cast to a DateTimePicker;
        /// the cast throws if that child is something else.
        /// </summary>
        private static void SetTime(Form detail, string picker, int hour)
        {
            ((DateTimePicker)KioskFixture.Field<TimePicker>(detail, picker).Controls[0]).Value = DateTime.Today.AddHours(hour);
        }

        [Fact]
        public void CalendarAuditListsTheEmployeesCalendarChanges()
        {
            using (var kiosk = new KioskFixture().Start())
            {
                SignInToMenu(kiosk);
                KioskFixture.Click(kiosk.Screen, "btnCalendarAudit");
                var audit = kiosk.ScreenAs<EmployeeCalendarAudit>();
                var entries = KioskFixture.Field<ListView>(audit, "lvEntries").Items.Cast<ListViewItem>()
                    .Select(i => string.Join(" | ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
                // Each leave day is its own line: the two approved days, the cancelled day, then
                // five requested days built by Range(18, 5) as the 18th to the 22nd.
                Assert.Equal(new[]
                {
                    "Tue 22/12/2026 | Annual Leave | Full day | Approved | Christmas shopping",
                    "Wed 23/12/2026 | Annual Leave | Full day | Approved | Christmas shopping",
                    "Tue 29/12/2026 | Sick Leave | Full day | Cancelled | Appointment"
                }.Concat(Enumerable.Range(18, 5).Select(day => new DateTime(2027, 1, day).ToString("ddd dd/MM/yyyy") + " | Annual Leave | Full day | Requested | Family holiday")), entries);
                KioskFixture.Click(audit, "btnBack");
                kiosk.ScreenAs<Menu>();
            }
        }

        /// <summary>
        /// Signs in as 1002 and skips the unread messages, so the test starts from the menu.
        /// </summary>
        private static void SignInToMenu(KioskFixture kiosk)
        {
            kiosk.SignIn("1002");
            KioskFixture.Click(kiosk.ScreenAs<Messages>(), "btnSkip");
            kiosk.ScreenAs<Menu>();
        }

        /// <summary>
        /// Acts on the modal dialog that is or holds a T once it shows. A failure, or the dialog
        /// still open five seconds later, is kept for the test and closes it, so the test never
        /// waits on it.
        /// </summary>
        private void OnDialog<T>(Action<T> act) where T : Control
        {
            // Null until the dialog is found; after that, the next tick is the deadline check.
            Form acted = null;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            // Ticks run on the UI thread inside the modal loop of whichever dialog the test's
            // click opened.
            timer.Tick += (sender, e) =>
            {
                if (acted != null)
                {
                    // The tick after acting is the last one: the timer is disposed either way.
                    timer.Dispose();
                    if (!acted.Visible) return;
                    // Keeps an earlier error from act rather than replacing it.
                    mDialogError = mDialogError ?? new InvalidOperationException(acted.Text + " stayed open");
                    acted.Close();
                    return;
                }
                T dialog = Application.OpenForms.Cast<Form>().Where(f => f.Visible)
                    .Select(f => f as T ?? f.Controls.OfType<T>().FirstOrDefault()).FirstOrDefault(c => c != null);
                if (dialog == null) return;
                acted = dialog.FindForm();
                // Set before act, because act may block in a nested dialog; any tick that fires
                // meanwhile sees acted set and enforces the five-second limit.
                timer.Interval = 5000;
                try
                {
                    act(dialog);
                }
                catch (Exception ex)
                {
                    // Closing the dialog hands control back to the test's click, and the test then
                    // fails on mDialogError.
                    mDialogError = ex;
                    acted.Close();
                }
            };
            timer.Start();
        }

        private static string[] Pdfs()
        {
            // A folder that does not exist yet counts as holding no PDFs.
            return Directory.Exists(PdfFolder) ? Directory.GetFiles(PdfFolder, "*.pdf") : new string[0];
        }

        /// <summary>
        /// The words of the one slip printed since there were the given number of PDFs, once the
        /// PDF printer has written it; the PDF is then deleted.
        /// </summary>
        private static string PrintedText(int before)
        {
            // Waits up to 300 × 100 ms, 30 seconds, for a new file to appear, then one more second
            // for the printer to finish writing it.
            for (int i = 0; i < 300 && Pdfs().Length == before; i++) Thread.Sleep(100);
            Thread.Sleep(1000);
            Assert.Equal(before + 1, Pdfs().Length);
            // The newest file by write time is taken as the slip.
            string pdf = Pdfs().OrderBy(File.GetLastWriteTimeUtc).Last();
            // -layout keeps the slip's columns in line, and the trailing - sends the text to
            // standard output.
            var pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            string text = pdftotext.StandardOutput.ReadToEnd();
            pdftotext.WaitForExit();
            File.Delete(pdf);
            // Whitespace runs collapse to single spaces, so the checks can match table rows as
            // plain sequences of words.
            return Regex.Replace(text, @"\s+", " ");
        }
    }
}
