/*
 * Exercises the duty manager's menu jobs through KioskFixture and checks each change in both
 * kiosk.db, via Scalar, and the head-office XML, via Hq and HqCount. OpenFromMenu signs in with
 * 1001, presses a menu button and returns whatever screen follows. Screens that fill a grid or
 * list are given an Application.DoEvents before being read so that queued work on the UI thread
 * has run. Offline cases are made by deleting the head-office file, after which the tests expect
 * local changes only and disabled menu jobs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using DPCtlUruNet;
using QuaveNo.Views;
using Menu = QuaveNo.Views.Menu;
using Xunit;

namespace QuaveNo.Tests
{
    /// <summary>
    /// The duty manager's jobs on the menu: numbers, cards, fingerprints, pin numbers, synchronising
    /// and closing the kiosk.
    /// </summary>
    public class DutyManagerTests
    {
        /// <summary>
        /// The same employee id as Worker in the clocking tests; the PinNumbers rows show this
        /// employee's numbers include 1002.
        /// </summary>
        private const string SamId = "6f1c2a4e-0000-4000-8000-000000000702";

        private static Control OpenFromMenu(KioskFixture kiosk, string button)
        {
            kiosk.SignIn("1001");
            KioskFixture.Click(kiosk.ScreenAs<Menu>(), button);
            return kiosk.Screen;
        }

        private static void SelectRow(DataGridView grid, int row)
        {
            // Column 1 holds the employee's name; making a cell of the row current selects that
            // employee.
            grid.CurrentCell = grid.Rows[row].Cells[1];
        }

        private static string Confirmation(AddNumber screen)
        {
            return KioskFixture.Field<Label>(screen, "lblConfirmDetails").Text;
        }

        private static XElement Card(string employeeId, string number)
        {
            return new XElement("Card", new XElement("EmployeeId", employeeId), new XElement("CardNumber", number));
        }

        private static XDocument Hq(KioskFixture kiosk)
        {
            // Returns the raw XML rather than HqData, so the tests can read and edit any list
            // directly.
            return XDocument.Load(Path.Combine(kiosk.Folder, KioskFixture.HqFile));
        }

        private static int HqCount(KioskFixture kiosk, string list, Func<XElement, bool> match)
        {
            // Counts the children of the named top-level list that satisfy match.
            return Hq(kiosk).Root.Element(list).Elements().Count(match);
        }

        [Fact]
        public void AddNumberStoresANewNumberThatThenSignsTheEmployeeInAndRefusesUsedOrEmptyOnes()
        {
            using (var kiosk = new KioskFixture().Start())
            {
                var screen = (AddNumber)OpenFromMenu(kiosk, "btnAddNumber");
                Application.DoEvents();
                var grid = KioskFixture.Field<DataGridView>(screen, "empGrid");
                Assert.Equal(new[] { "Dana", "Sam" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));
                SelectRow(grid, 1);
                var keypad = KioskFixture.Field<Keypad>(screen, "k");
                var apply = KioskFixture.Field<Button>(screen, "btnApply");
                // Apply is disabled before any number is typed, and clearing the keypad is
                // expected to disable both Apply and the keypad's OK again.
                Assert.False(apply.Enabled);
                keypad.TextBoxValue = "1500";
                KioskFixture.Click(keypad, "btnClear");
                Assert.False(apply.Enabled);
                Assert.False(KioskFixture.Field<Button>(keypad, "btnOK").Enabled);

                // 1002 already belongs to this employee, so Apply must refuse it and leave a
                // single row with that number.
                keypad.TextBoxValue = "1002";
                KioskFixture.Click(screen, "btnApply");
                Assert.Equal("Number already exists. Please try another number.", Confirmation(screen));
                Assert.Equal(1L, kiosk.Scalar("SELECT COUNT(*) FROM EmployeeCard WHERE CardNumber = '1002'"));

                keypad.TextBoxValue = "1500";
                KioskFixture.Click(keypad, "btnOK");
                kiosk.ScreenAs<Menu>();
                // EmployeeId is stored as bytes; new Guid(byte[]) reads them in .NET's byte order,
                // and the number is expected in both kiosk.db and the head-office Cards list.
                Assert.Equal(new Guid(SamId), new Guid((byte[])kiosk.Scalar("SELECT EmployeeId FROM EmployeeCard WHERE CardNumber = '1500'")));
                Assert.Equal(1, HqCount(kiosk, "Cards", c => c.Element("CardNumber").Value == "1500" && c.Element("EmployeeId").Value == SamId));

                KioskFixture.Click(kiosk.Screen, "btnLogOut");
                // The new number must sign the employee in by itself.
                kiosk.SignIn("1500");
                Assert.Equal("Sam Worker", kiosk.Controller.Employee.ToString());
            }
        }

        [Fact]
        public void AddCardFillsTheEntryWithTheNumberTheProxyReaderReads()
        {
            // A Proxies entry for the kiosk's own id gives the add-card screen its serial card
            // reader settings.
            var proxy = new XElement("Proxy", new XElement("KioskId", "6f1c2a4e-0000-4000-8000-000000000401"), new XElement("Port", 3),
                new XElement("BaudRate", 9600), new XElement("DataBit", 8), new XElement("StopBit", 1), new XElement("Timeout", 500),
                new XElement("RXBufferThreshold", 12), new XElement("Parity", 0));
            using (var kiosk = new KioskFixture(hq => hq.Root.Element("Proxies").Add(proxy)).Start())
            {
                var screen = (AddNumber)OpenFromMenu(kiosk, "btnAddCard");
                Application.DoEvents();
                SelectRow(KioskFixture.Field<DataGridView>(screen, "empGrid"), 1);
                var reader = KioskFixture.Field<ProxyReader>(screen, "proxyReader");
                // The reader's event is read from its backing field by reflection and raised from
                // a separate thread, as a reader thread would.
                var read = (EmployeeInputEvent)typeof(ProxyReader).GetField("OnEmployeeInput", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(reader);
                var band = new Thread(() => read(reader, "4660"));
                band.Start();
                while (band.IsAlive) Application.DoEvents();
                // One more pass runs anything the handler posted with BeginInvoke.
                Application.DoEvents();

                Assert.Equal("4660", KioskFixture.Field<Keypad>(screen, "k").TextBoxValue);
                Assert.Same(screen, kiosk.Screen);
                KioskFixture.Click(screen, "btnApply");
                // The add-card screen reports success with this same text.
                Assert.Equal("PIN Number added successfully!", Confirmation(screen));
                Assert.Equal(new Guid(SamId), new Guid((byte[])kiosk.Scalar("SELECT EmployeeId FROM EmployeeCard WHERE CardNumber = '4660'")));
            }
        }

        [Fact]
        public void AddFingerprintShowsEachEmployeesFingersEnrolsAndDeletesThemAndOfflineKeepsTheChangeLocal()
        {
            using (var kiosk = new KioskFixture().Start())
            {
                var screen = (AddFP)OpenFromMenu(kiosk, "btnAddFingerprint");
                Application.DoEvents();
                Func<EnrollmentControl> fingers = () => KioskFixture.Field<EnrollmentControl>(screen, "enrollmentControll");
                // The first listed employee has no fingers enrolled; after btnDown the second
                // one's mask is 2.
                Assert.Equal(0, fingers().EnrolledFingerMask);
                KioskFixture.Click(screen, "btnDown");
                Assert.Equal(2, fingers().EnrolledFingerMask);

                // FingerId is one above SelectedFinger: 1 is stored as 2, 0 as 1 and 4 as 5.
                fingers().SelectedFinger = 1;
                fingers().Scan(new byte[] { 1, 2, 3 });
                Assert.Equal("010203", BitConverter.ToString((byte[])kiosk.Scalar("SELECT Features FROM Fingerprints WHERE FingerId = 2")).Replace("-", ""));
                Assert.Equal(1L, kiosk.Scalar("SELECT COUNT(*) FROM Fingerprints"));
                // The head-office copy holds the features as base64 of the scanned bytes.
                Assert.Equal("AQID", Hq(kiosk).Root.Element("Fingerprints").Elements().Single().Element("Features").Value);
                fingers().SelectedFinger = 0;
                fingers().Scan(new byte[] { 4 });
                // Delete(1) removes finger 1, i.e. FingerId 2, from both stores and leaves the
                // finger-0 print.
                fingers().Delete(1);
                Assert.Equal(1, kiosk.Scalar("SELECT FingerId FROM Fingerprints WHERE Features = @p0", new byte[] { 4 }));
                Assert.Equal(1L, kiosk.Scalar("SELECT COUNT(*) FROM Fingerprints"));
                Assert.Equal(0, HqCount(kiosk, "Fingerprints", f => f.Element("FingerId").Value == "2"));

                // After head office goes away the next scan is still stored in kiosk.db, and back
                // on the menu every enrolment job is expected to be disabled.
                File.Delete(Path.Combine(kiosk.Folder, KioskFixture.HqFile));
                kiosk.Controller.CheckConnection();
                fingers().SelectedFinger = 4;
                fingers().Scan(new byte[] { 5 });
                Assert.Equal(5, kiosk.Scalar("SELECT FingerId FROM Fingerprints WHERE Features = @p0", new byte[] { 5 }));
                KioskFixture.Click(screen, "btnOK");
                foreach (string button in new[] { "btnAddNumber", "btnAddCard", "btnAddFingerprint", "btnAvailablePins", "btnPinNumbers" })
                {
                    Assert.False(KioskFixture.Field<Button>(kiosk.ScreenAs<Menu>(), button).Enabled, button);
                }
            }
        }

        [Fact]
        public void WithNoEmployeeListedANumberOrAFingerprintPickAddsNothing()
        {
            using (var kiosk = new KioskFixture().Start())
            {
                XDocument hq = Hq(kiosk);
                // Marking every employee Inactive leaves the grid empty once the screen loads.
                foreach (XElement status in hq.Root.Element("Employees").Elements().Select(e => e.Element("EmployeeStatusCode"))) status.Value = "Inactive";
                hq.Save(Path.Combine(kiosk.Folder, KioskFixture.HqFile));
                var screen = (AddNumber)OpenFromMenu(kiosk, "btnAddNumber");
                Application.DoEvents();
                Assert.Equal(0, KioskFixture.Field<DataGridView>(screen, "empGrid").Rows.Count);
                var keypad = KioskFixture.Field<Keypad>(screen, "k");
                keypad.TextBoxValue = "1500";
                // Both keypad OK and Apply must answer with the same prompt and store nothing.
                KioskFixture.Click(keypad, "btnOK");
                Assert.Equal("Please select an employee.", Confirmation(screen));
                keypad.TextBoxValue = "1501";
                KioskFixture.Click(screen, "btnApply");
                Assert.Equal("Please select an employee.", Confirmation(screen));
                Assert.Equal(0L, kiosk.Scalar("SELECT COUNT(*) FROM EmployeeCard WHERE CardNumber IN ('1500', '1501')"));

                KioskFixture.Click(screen, "btnCancel");
                KioskFixture.Click(kiosk.ScreenAs<Menu>(), "btnAddFingerprint");
                var fingerprints = kiosk.ScreenAs<AddFP>();
                // A mouse-up on the empty grid must not leave the fingerprint screen.
                typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(KioskFixture.Field<DataGridView>(fingerprints, "empGrid"), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0) });
                Assert.Same(fingerprints, kiosk.ScreenAs<AddFP>());
            }
        }

        [Fact]
        public void PinNumbersListTheFreeNumbersInTheRangeAndEachEmployeesNumbers()
        {
            using (var kiosk = new KioskFixture(hq =>
            {
                // The card range lives in the SITEPARAM configuration set as keyed values.
                var site = hq.Root.Element("Configuration").Elements().First(s => (string)s.Attribute("Name") == "SITEPARAM").Elements().ToList();
                site.First(v => (string)v.Attribute("Key") == "CardRangeLower").Value = "998";
                site.First(v => (string)v.Attribute("Key") == "CardRangeUpper").Value = "1005";
                hq.Root.Element("Cards").Add(Card(SamId, "999"));
            }).Start())
            {
                var pins = OpenFromMenu(kiosk, "btnAvailablePins");
                Application.DoEvents();
                Func<string[]> rows = () => KioskFixture.Field<ListView>(pins, "lvPins").Items.Cast<ListViewItem>()
                    .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
                // In the range 998 to 1005 the listed free numbers leave out 999, added here, and
                // 1001 and 1002, which the two menu employees sign in with.
                Assert.Equal(new[] { "998", "1000", "1005" }, rows());

                KioskFixture.Click(pins, "btnBack");
                KioskFixture.Click(kiosk.ScreenAs<Menu>(), "btnPinNumbers");
                pins = kiosk.ScreenAs<PinNumbers>();
                // Each row is name, lowest-highest number and the full list, e.g. 999-1002 for the
                // employee with 999 and 1002.
                Assert.Equal(new[] { "Dana Manager|1001-1001|1001", "Sam Worker|999-1002|999, 1002" }, rows());
            }
        }

        [Fact]
        public void SynchroniseBringsHqChangesIntoKioskDbAndKeepsTheOldDataWhenHqIsUnreachable()
        {
            using (var kiosk = new KioskFixture().Start())
            {
                XDocument hq = Hq(kiosk);
                hq.Root.Element("Employees").Elements().First(e => e.Element("Id").Value == SamId).Element("FirstName").Value = "Samuel";
                hq.Root.Element("Cards").Add(Card(SamId, "1502"));
                // The head-office file is edited directly, so only a synchronise can bring these
                // changes into kiosk.db.
                hq.Save(Path.Combine(kiosk.Folder, KioskFixture.HqFile));
                var screen = OpenFromMenu(kiosk, "btnSynchronise");
                var status = KioskFixture.Field<Label>(screen, "lblStatus");

                KioskFixture.Click(screen, "btnStart");
                // A successful run shows the completion text with the progress bar at 100.
                Assert.Equal("Synchronise complete", status.Text);
                Assert.Equal(100, KioskFixture.Field<ProgressBar>(screen, "progressBar").Value);
                Assert.Equal("Samuel", kiosk.Scalar("SELECT FirstName FROM Employee E JOIN EmployeeCard C ON C.EmployeeId = E.Id WHERE C.CardNumber = '1502'"));

                File.Delete(Path.Combine(kiosk.Folder, KioskFixture.HqFile));
                KioskFixture.Click(screen, "btnStart");
                Assert.Equal("Synchronise failed: Head office is unreachable", status.Text);
                // A failed run must keep the earlier data: four employees and five cards,
                // including 1502.
                Assert.Equal(4L, kiosk.Scalar("SELECT COUNT(*) FROM Employee"));
                Assert.Equal(5L, kiosk.Scalar("SELECT COUNT(*) FROM EmployeeCard"));
            }
        }

        [Fact]
        public void CloseKioskClosesTheProgramOnlyWithTheAdminPin()
        {
            using (var kiosk = new KioskFixture().Start())
            {
                var screen = OpenFromMenu(kiosk, "btnCloseKiosk");
                var keypad = KioskFixture.Field<Keypad>(screen, "k");
                keypad.TextBoxValue = "4321";
                KioskFixture.Click(keypad, "btnOK");
                // A wrong PIN shows a message and keeps the form visible; the right one hides it.
                Assert.Equal("Invalid PIN", kiosk.Message);
                Assert.True(kiosk.Form.Visible);

                keypad.TextBoxValue = "1234";
                KioskFixture.Click(keypad, "btnOK");
                Assert.False(kiosk.Form.Visible);
            }
        }

        [Fact]
        public void OnlyADutyManagersMenuOffersTheDutyManagerJobs()
        {
            string[] jobs = { "btnAddNumber", "btnAddCard", "btnAddFingerprint", "btnAvailablePins", "btnPinNumbers", "btnSynchronise", "btnCloseKiosk" };
            using (var kiosk = new KioskFixture(hq => hq.Root.Element("MessageRecipients").RemoveNodes()).Start())
            {
                kiosk.SignIn("1002");
                // Every job button is hidden on the worker's menu and shown on the duty manager's.
                Assert.All(jobs, job => Assert.False(KioskFixture.Field<Button>(kiosk.ScreenAs<Menu>(), job).Visible, job));
                KioskFixture.Click(kiosk.Screen, "btnLogOut");
                kiosk.SignIn("1001");
                Assert.All(jobs, job => Assert.True(KioskFixture.Field<Button>(kiosk.ScreenAs<Menu>(), job).Visible, job));
            }
        }
    }
}
