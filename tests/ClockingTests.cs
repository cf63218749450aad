/*
 * Drives the kiosk's clocking screens end to end through KioskFixture and checks what lands in the
 * head-office roster file or in kiosk.db. Each test builds its head-office XML through Start and
 * Prepare, which turn off the break-type prompt and auto-shown unread messages, clear the rosters
 * and then let the test add its own shifts with AddShift. A test signs an employee in (1002 for
 * Worker, 1001 for Manager, as the roster lookups confirm), opens the activity screen with
 * Activities and picks an activity with Choose. Results are read back by reloading the head-office
 * file through Hq or by querying kiosk.db with Scalar, and Pump keeps the WinForms message loop
 * turning where a timer must get a chance to fire.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Hq;
using QuaveNo.Views;
using Workforce.CEdge.Core;
using Xunit;

namespace QuaveNo.Tests
{
    /// <summary>
    /// Clocking on and off and breaks from the menu, online and offline, the idle timeout and the ZK terminal.
    /// </summary>
    public class ClockingTests
    {
        /// <summary>
        /// Employee ids are kept as strings because AddShift writes them straight into XML
        /// attributes; the tests wrap them in new Guid to compare with the loaded rosters.
        /// </summary>
        private const string Manager = "6f1c2a4e-0000-4000-8000-000000000701";
        private const string Worker = "6f1c2a4e-0000-4000-8000-000000000702";
        /// <summary>
        /// KioskId is matched against the KioskActivityRequest rows queued offline; Counter and
        /// Grill are area ids and Cashier, Cook and ManagerDuty are duty ids. AddShift always books
        /// Counter with Cashier.
        /// </summary>
        private static readonly Guid KioskId = new Guid("6f1c2a4e-0000-4000-8000-000000000401");
        private static readonly Guid Counter = new Guid("6f1c2a4e-0000-4000-8000-000000000301");
        private static readonly Guid Grill = new Guid("6f1c2a4e-0000-4000-8000-000000000302");
        private static readonly Guid Cashier = new Guid("6f1c2a4e-0000-4000-8000-000000000801");
        private static readonly Guid Cook = new Guid("6f1c2a4e-0000-4000-8000-000000000802");
        private static readonly Guid ManagerDuty = new Guid("6f1c2a4e-0000-4000-8000-000000000803");

        [Fact]
        public void ClockOnFromTheMenuStartsTheScheduledShiftInTheChosenAreaAndDutyAndIsNotRepeated()
        {
            DateTime now = DateTime.Now;
            Guid shift = Guid.Empty;
            // No clock-on time is given, so the shift is only scheduled, and with the break an
            // hour ahead the schedule runs from an hour ago to five hours ahead (e.g. now 10:00
            // gives 09:00 to 15:00, break 11:00 to 11:30).
            using (var kiosk = Start(hq => shift = AddShift(hq, Worker, null, now.AddHours(1), false)))
            {
                Activities(kiosk, "1002");
                Choose(kiosk, "imgClockOn");
                var areas = KioskFixture.Field<ListBox>(kiosk.ScreenAs<AreaSelect>(), "lstAreas");
                // The area names are sorted before comparing, so the assertion does not depend on
                // the order the list box shows them in.
                Assert.Equal(new[] { "Counter", "Grill" }, areas.Items.Cast<object>().Select(areas.GetItemText).OrderBy(a => a));
                // The index is looked up by display text so that Grill is picked wherever it sits
                // in the list.
                areas.SelectedIndex = areas.Items.Cast<object>().Select(areas.GetItemText).ToList().IndexOf("Grill");
                KioskFixture.Click(kiosk.Screen, "btnOK");
                var duties = KioskFixture.Field<ListBox>(kiosk.ScreenAs<DutySelection>(), "lstDuties");
                // IndexOf matches the duty only if the list items themselves equal the string
                // "Cook", whereas the areas are compared through GetItemText.
                duties.SelectedIndex = duties.Items.IndexOf("Cook");
                KioskFixture.Click(kiosk.Screen, "btnOK");
                KioskFixture.Click(kiosk.ScreenAs<Summary>(), "btnOK");
                kiosk.ScreenAs<ScreenSaver>();

                StoredRoster roster = Hq(kiosk).Rosters.Single();
                Assert.Equal(shift, roster.Id);
                Assert.Equal(Grill, roster.AreaId);
                Assert.Equal(Cook, roster.DutyId);
                // Bounding by the time taken before the kiosk started and the time after the
                // clock-on proves the start was stamped during the test.
                Assert.InRange(roster.Actual.Clock.Start, now, DateTime.Now);

                // A second visit shows the clock-on tick, and choosing clock on again is expected
                // to leave the same ActivitySelect instance in place with the refusal written into
                // lblAreaName.
                var screen = Activities(kiosk, "1002");
                Assert.True(KioskFixture.Field<PictureBox>(screen, "imgClockOnTick").Visible);
                Choose(kiosk, "imgClockOn");
                Assert.StartsWith("You have already clocked on for this shift.", KioskFixture.Field<Label>(screen, "lblAreaName").Text);
                Assert.Same(screen, kiosk.ScreenAs<ActivitySelect>());
            }
        }

        [Fact]
        public void ThreeBreaksAreRecordedOnTheShiftWithTheirTicksAndAFourthIsRefused()
        {
            // The shift was clocked on four hours ago with its scheduled, unpaid break three hours
            // ago, so the worker is on shift throughout the loop.
            using (var kiosk = Start(hq => AddShift(hq, Worker, DateTime.Now.AddHours(-4), DateTime.Now.AddHours(-3), false)))
            {
                for (int number = 1; number <= 3; number++)
                {
                    Activities(kiosk, "1002");
                    Choose(kiosk, "imgStartBreak");
                    kiosk.ScreenAs<ScreenSaver>();
                    Assert.True(KioskFixture.Field<PictureBox>(Activities(kiosk, "1002"), "imgStartBreakTick").Visible);
                    // The end-break tick is expected only from the second round on, because in the
                    // first round no break has yet been ended.
                    Assert.Equal(number > 1, KioskFixture.Field<PictureBox>(kiosk.ScreenAs<ActivitySelect>(), "imgEndBreakTick").Visible);
                    Choose(kiosk, "imgEndBreak");
                    kiosk.ScreenAs<ScreenSaver>();
                }
                StoredTimes actual = Hq(kiosk).Rosters.Single().Actual;
                // With no break-type prompt and the scheduled break added unpaid, every recorded
                // break is expected to be unpaid and to end no earlier than it starts.
                Assert.All(new[] { actual.Break1, actual.Break2, actual.Break3 }, b => Assert.True(b.End >= b.Start && !b.IsPaid));

                // After three breaks the end-break tick still shows, and a fourth start is refused
                // on the same screen with the message in lblAreaName.
                var screen = Activities(kiosk, "1002");
                Assert.True(KioskFixture.Field<PictureBox>(screen, "imgEndBreakTick").Visible);
                Choose(kiosk, "imgStartBreak");
                Assert.StartsWith("Maximum of 3 breaks allowed.", KioskFixture.Field<Label>(screen, "lblAreaName").Text);
                Assert.Same(screen, kiosk.ScreenAs<ActivitySelect>());
            }
        }

        [Fact]
        public void ASecondOKClickQueuedWhileABreakIsRecordedIsDropped()
        {
            using (var kiosk = Start(hq => AddShift(hq, Worker, DateTime.Now.AddHours(-2), DateTime.Now.AddHours(1), false)))
            {
                Activities(kiosk, "1002");
                // twice posts a second OK click onto the message queue before the first click
                // runs; only one break may result.
                Choose(kiosk, "imgStartBreak", true);
                kiosk.ScreenAs<ScreenSaver>();
                StoredTimes actual = Hq(kiosk).Rosters.Single().Actual;
                Assert.NotNull(actual.Break1);
                Assert.Null(actual.Break2);
            }
        }

        [Fact]
        public void ClockOffOffersTheScheduledBreakNotTakenAndRecordsItOnlyOnOK()
        {
            DateTime now = DateTime.Now;
            // Seconds and fractions are dropped so the time can equal both the picker value and
            // the stored Break1.Start; e.g. 14:37:52.3 gives 12:37:00.
            DateTime owed = now.Date.AddHours(now.Hour).AddMinutes(now.Minute).AddHours(-2);
            using (var kiosk = Start(hq =>
            {
                // The worker clocked on three hours ago, before the owed break two hours ago, and
                // that break is paid; the manager clocked on one hour ago, after it, and it is
                // unpaid.
                AddShift(hq, Worker, now.AddHours(-3), owed, true);
                AddShift(hq, Manager, now.AddHours(-1), owed, false);
            }))
            {
                Activities(kiosk, "1002");
                Choose(kiosk, "imgClockOff");
                var view = kiosk.ScreenAs<BreakManualEntryView>();
                // Clock off opens BreakManualEntryView preset to the scheduled break that was not
                // taken.
                Assert.Equal(owed.TimeOfDay, KioskFixture.Field<MyTimePicker.TimePicker>(view, "dtpStartBreak").Value);
                var paid = KioskFixture.Field<CheckBox>(view, "chkPaid");
                Assert.True(paid.Checked && paid.Enabled, "The owed break is paid, and the kiosk's PromptForBreakType lets it be changed");
                KioskFixture.Click(view, "btnOK");
                kiosk.ScreenAs<ScreenSaver>();
                StoredTimes worker = Hq(kiosk).Rosters.Single(r => r.EmployeeId == new Guid(Worker)).Actual;
                Assert.Equal(owed, worker.Break1.Start);
                // The recorded break keeps the scheduled 30-minute length after OK.
                Assert.Equal(30, (worker.Break1.End - worker.Break1.Start).TotalMinutes);
                Assert.True(worker.Break1.IsPaid);
                Assert.InRange(worker.Clock.End, now, DateTime.Now);

                // The manager clocked on after the owed break: it cannot be placed in the shift,
                // so the times are cleared, and Cancel clocks off without a break.
                Activities(kiosk, "1001");
                Choose(kiosk, "imgClockOff");
                view = kiosk.ScreenAs<BreakManualEntryView>();
                // A zero start time is what the view shows when the owed break cannot be placed in
                // the manager's shift.
                Assert.Equal(TimeSpan.Zero, KioskFixture.Field<MyTimePicker.TimePicker>(view, "dtpStartBreak").Value);
                KioskFixture.Click(view, "btnCancel");
                kiosk.ScreenAs<ScreenSaver>();
                StoredTimes manager = Hq(kiosk).Rosters.Single(r => r.EmployeeId == new Guid(Manager)).Actual;
                Assert.Null(manager.Break1);
                Assert.InRange(manager.Clock.End, now, DateTime.Now);
            }
        }

        [Fact]
        public void AfterNewShiftTheClockOnStartsANewRosterThatBecomesTheCurrentShift()
        {
            Guid first = Guid.Empty;
            using (var kiosk = Start(hq => first = AddShift(hq, Worker, DateTime.Now.AddHours(-2), DateTime.Now.AddHours(1), false)))
            {
                // btnNewShift is pressed before choosing clock on; OK on the area, duty and
                // summary screens then accepts whatever is preselected.
                KioskFixture.Click(Activities(kiosk, "1002"), "btnNewShift");
                Choose(kiosk, "imgClockOn");
                KioskFixture.Click(kiosk.ScreenAs<AreaSelect>(), "btnOK");
                KioskFixture.Click(kiosk.ScreenAs<DutySelection>(), "btnOK");
                KioskFixture.Click(kiosk.ScreenAs<Summary>(), "btnOK");

                Assert.True(KioskFixture.Field<PictureBox>(Activities(kiosk, "1002"), "imgClockOnTick").Visible);
                Choose(kiosk, "imgClockOff");
                kiosk.ScreenAs<ScreenSaver>();
                var rosters = Hq(kiosk).Rosters;
                Assert.Equal(2, rosters.Count);
                // The first roster was never clocked off, so its Clock.End stays at
                // DateTime.MinValue, while the clock off went to the new roster.
                Assert.Equal(DateTime.MinValue, rosters.Single(r => r.Id == first).Actual.Clock.End);
                StoredRoster added = rosters.Single(r => r.Id != first);
                Assert.True(added.Actual.Clock.Start > DateTime.MinValue && added.Actual.Clock.End >= added.Actual.Clock.Start);
            }
        }

        [Fact]
        public void OfflineActivitiesAreQueuedInKioskDbAndSentWhenHeadOfficeAnswersAgain()
        {
            using (var kiosk = Start(hq => { }))
            {
                // The head-office file lives in the kiosk's working folder; its text is saved so
                // that it can be written back to bring head office back.
                string hqFile = Path.Combine(kiosk.Folder, KioskFixture.HqFile);
                string saved = File.ReadAllText(hqFile);
                kiosk.SignIn("1002");
                // Deleting the file is how the test takes head office away.
                File.Delete(hqFile);
                // HQ went away since the last check: opening the activities finds it out.
                KioskFixture.Click(kiosk.ScreenAs<Views.Menu>(), "btnActivity");
                var screen = kiosk.ScreenAs<ActivitySelect>();
                // While offline the messages and shift-info buttons are expected to be disabled.
                Assert.False(kiosk.Controller.IsOnline);
                Assert.False(KioskFixture.Field<Button>(screen, "btnMessages").Enabled);
                Assert.False(KioskFixture.Field<Button>(screen, "btnShiftInfo").Enabled);
                Choose(kiosk, "imgClockOn");
                KioskFixture.Click(kiosk.ScreenAs<AreaSelect>(), "btnOK");
                KioskFixture.Click(kiosk.ScreenAs<DutySelection>(), "btnOK");
                KioskFixture.Click(kiosk.ScreenAs<Summary>(), "btnOK");
                kiosk.ScreenAs<ScreenSaver>();
                // Scalar binds its extra arguments in order to @p0, @p1 and @p2; exactly one
                // queued clock-on for this kiosk and worker is expected.
                Assert.Equal(1L, kiosk.Scalar("SELECT COUNT(*) FROM KioskActivityRequest WHERE KioskId = @p0 AND EmployeeId = @p1 AND ActivityType = @p2",
                    KioskId, new Guid(Worker), (int)TimeAttendanceType.ClockOn));
                // Offline, clock off is expected to go through the area, duty and summary screens
                // just like clock on.
                kiosk.SignIn("1002");
                KioskFixture.Click(kiosk.ScreenAs<Views.Menu>(), "btnActivity");
                Choose(kiosk, "imgClockOff");
                KioskFixture.Click(kiosk.ScreenAs<AreaSelect>(), "btnOK");
                KioskFixture.Click(kiosk.ScreenAs<DutySelection>(), "btnOK");
                KioskFixture.Click(kiosk.ScreenAs<Summary>(), "btnOK");

                // Checking the connection while the file is still missing must leave both queued
                // requests in place.
                kiosk.Controller.CheckConnection();
                Assert.Equal(2L, kiosk.Scalar("SELECT COUNT(*) FROM KioskActivityRequest"));
                File.WriteAllText(hqFile, saved);
                // Once the file is back, the check is expected to bring the kiosk online and send
                // the whole queue, leaving it empty and creating one roster with both times.
                kiosk.Controller.CheckConnection();
                Assert.True(kiosk.Controller.IsOnline);
                Assert.Equal(0L, kiosk.Scalar("SELECT COUNT(*) FROM KioskActivityRequest"));
                StoredRoster roster = Hq(kiosk).Rosters.Single();
                Assert.Equal(new Guid(Worker), roster.EmployeeId);
                // The roster carries Cashier, which is the duty preselected when the worker just
                // pressed OK.
                Assert.Equal(Cashier, roster.DutyId);
                Assert.True(roster.Actual.Clock.Start > DateTime.Now.AddMinutes(-1));
                Assert.True(roster.Actual.Clock.End >= roster.Actual.Clock.Start);
            }
        }

        [Fact]
        public void IdleKioskReturnsToTheSignInScreenUnlessTheTimeoutIsSuspended()
        {
            // Timeout is set to 1 and each Pump waits 2000 ms, so an unsuspended timeout has time
            // to fire during the wait.
            using (var kiosk = Start(hq => KioskFixture.Kiosk(hq).Element("Timeout").Value = "1"))
            {
                kiosk.SignIn("1001");
                // With the timeout suspended the menu must survive the wait; once resumed the
                // kiosk is expected back on the screen saver.
                kiosk.Controller.ControlTimeout(true);
                Pump(2000);
                kiosk.ScreenAs<Views.Menu>();
                kiosk.Controller.ControlTimeout(false);
                Pump(2000);
                kiosk.ScreenAs<ScreenSaver>();
            }
        }

        [Fact]
        public void TheIdleTimeoutWaitsWhileTheBreakTypeIsAskedAndThePaidBreakIsRecorded()
        {
            // The second argument builds the controller from the form, so this test runs with
            // SlowPaidBreakAnswer in place of the plain KioskController.
            using (var kiosk = new KioskFixture(hq => Prepare(hq, h =>
            {
                AddShift(h, Worker, DateTime.Now.AddHours(-2), DateTime.Now.AddHours(1), false);
                KioskFixture.Kiosk(h).Element("PromptBreakTypes").Value = "true";
                KioskFixture.Kiosk(h).Element("Timeout").Value = "1";
            }), form => new SlowPaidBreakAnswer(form)).Start())
            {
                Activities(kiosk, "1002");
                Choose(kiosk, "imgStartBreak");
                kiosk.ScreenAs<ScreenSaver>();
                Assert.True(Hq(kiosk).Rosters.Single().Actual.Break1.IsPaid);
            }
        }

        /// <summary>
        /// Answers "Is this a paid break?" with Yes after twice the kiosk's one-second timeout.
        /// </summary>
        private sealed class SlowPaidBreakAnswer : KioskController
        {
            /// <summary>
            /// Passes the same group id and head-office file name that the fixture exposes.
            /// </summary>
            public SlowPaidBreakAnswer(MainForm form) : base(form, KioskFixture.GroupId, KioskFixture.HqFile)
            {
            }

            /// <summary>
            /// Pumping messages for two seconds before answering lets the one-second timeout timer
            /// run while the question is open; the test expects the break to be recorded as paid
            /// and only then the screen saver.
            /// </summary>
            protected override bool IsPaidBreak()
            {
                Pump(2000);
                return true;
            }
        }

        [Fact]
        public void ATerminalPunchIsRecordedOnTheEmployeesShift()
        {
            DateTime now = DateTime.Now;
            Guid shift = Guid.Empty;
            using (var kiosk = new KioskFixture(hq => Prepare(hq, h => shift = AddShift(h, Worker, null, now.AddHours(1), false))))
            {
                // The terminal address is set before Start, which is why this test builds the
                // fixture and starts it in two steps.
                kiosk.Controller.TerminalAddress = "127.0.0.1";
                kiosk.Start();
                // The punch time is cut to whole seconds because Punch passes only year to second,
                // so equality with the stored times needs the same precision.
                DateTime punch = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                // The assertions read state 0 as a clock-on and state 2 as a break start.
                kiosk.Controller.Terminal.Punch("1002", 0, punch);
                kiosk.Controller.Terminal.Punch("1002", 2, punch.AddMinutes(1));
                StoredRoster roster = Hq(kiosk).Rosters.Single();
                Assert.Equal(shift, roster.Id);
                Assert.Equal(punch, roster.Actual.Clock.Start);
                Assert.Equal(punch.AddMinutes(1), roster.Actual.Break1.Start);

                // The duty manager has no shift: the punch starts one in the first of the
                // employee's areas and duties.
                kiosk.Controller.Terminal.Punch("1001", 0, punch);
                roster = Hq(kiosk).Rosters.Single(r => r.EmployeeId == new Guid(Manager));
                Assert.Equal(new[] { Counter, ManagerDuty }, new[] { roster.AreaId, roster.DutyId });
                Assert.Equal(punch, roster.Actual.Clock.Start);
            }
        }

        private static KioskFixture Start(Action<XDocument> edit)
        {
            return new KioskFixture(hq => Prepare(hq, edit)).Start();
        }

        /// <summary>
        /// No break-type prompt or unread messages on the way, and only the test's own shifts.
        /// </summary>
        private static void Prepare(XDocument hq, Action<XDocument> edit)
        {
            // Settings are changed and the fixture's rosters removed before edit runs, so the
            // shifts a test adds are the only ones left.
            KioskFixture.Kiosk(hq).Element("PromptBreakTypes").Value = "false";
            KioskFixture.Kiosk(hq).Element("AutoViewUnreadMessages").Value = "false";
            hq.Root.Element("Rosters").RemoveNodes();
            edit(hq);
        }

        /// <summary>
        /// A Counter/Cashier shift scheduled with one 30-minute break at scheduledBreak, clocked on at
        /// clockOn if given.
        /// </summary>
        private static Guid AddShift(XDocument hq, string employee, DateTime? clockOn, DateTime scheduledBreak, bool isPaid)
        {
            // The roster date is the clock-on day, or today when there is no clock-on.
            Guid id = Guid.NewGuid();
            DateTime day = (clockOn ?? DateTime.Now).Date;
            var actual = new XElement("Actual");
            // Without a clock-on the Actual element stays empty, which the tests treat as a shift
            // not yet started.
            if (clockOn.HasValue) actual.Add(new XElement("Clock", new XAttribute("Start", clockOn.Value)));
            hq.Root.Element("Rosters").Add(new XElement("Roster",
                new XAttribute("Id", id), new XAttribute("EmployeeId", employee), new XAttribute("RosterDetailDate", day.ToString("yyyy-MM-dd")),
                new XAttribute("AreaId", Counter), new XAttribute("DutyId", Cashier), new XAttribute("IsApproved", false),
                new XElement("Scheduled",
                    new XElement("Clock", new XAttribute("Start", scheduledBreak.AddHours(-2)), new XAttribute("End", scheduledBreak.AddHours(4))),
                    new XElement("Break1", new XAttribute("Start", scheduledBreak), new XAttribute("End", scheduledBreak.AddMinutes(30)), new XAttribute("IsPaid", isPaid))),
                actual));
            return id;
        }

        /// <summary>
        /// Reloads the file on each call, so the result reflects the kiosk's latest writes.
        /// </summary>
        private static HqData Hq(KioskFixture kiosk)
        {
            return HqData.Load(Path.Combine(kiosk.Folder, KioskFixture.HqFile));
        }

        private static ActivitySelect Activities(KioskFixture kiosk, string number)
        {
            kiosk.SignIn(number);
            KioskFixture.Click(kiosk.ScreenAs<Views.Menu>(), "btnActivity");
            return kiosk.ScreenAs<ActivitySelect>();
        }

        /// <summary>
        /// Touches an activity image on ActivitySelect and presses OK; twice queues a second OK
        /// click behind the first.
        /// </summary>
        private static void Choose(KioskFixture kiosk, string image, bool twice = false)
        {
            // OnMouseDown is protected, so it is invoked by reflection to act as a touch on the
            // activity image.
            var screen = kiosk.ScreenAs<ActivitySelect>();
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(KioskFixture.Field<PictureBox>(screen, image), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
            // BeginInvoke queues the extra click to run the next time the form's message queue is
            // processed, which can be while the first OK is still being handled.
            if (twice) screen.BeginInvoke((Action)(() => KioskFixture.Field<Button>(screen, "btnOK").PerformClick()));
            KioskFixture.Click(screen, "btnOK");
        }

        /// <summary>
        /// Keeps the WinForms message loop and its timers running while the test thread waits,
        /// checking every 20 ms.
        /// </summary>
        private static void Pump(int milliseconds)
        {
            DateTime until = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
