/*
 * Tests for signing in by user number, card swipe, proximity band and fingerprint, each run on a
 * kiosk that Kiosk builds and starts after editing the head-office document. The helpers feed
 * input to the running kiosk much as its devices would: digits through SignIn, card tracks
 * appended to the focused box, band reads by invoking the proxy reader's event delegate, and
 * fingerprint samples handed to the identification control. Each helper then pumps the message
 * loop so the screens have reacted before the test asserts. Inside a test, DisplayScreenSaver
 * returns the kiosk to the sign-in screen between sign-ins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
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
    /// Signing in on the sign-in screen by user number, card swipe, proximity band and fingerprint.
    /// </summary>
    public class SignInTests
    {
        [Fact]
        public void AnEmployeesNumberShowsUnreadMessagesFirstAndAnInactiveEmployeeGetsTheEmployeesMenu()
        {
            // Device type 5 with no band reader: employee 1002 sees messages first, while the
            // inactive 1003 lands on a menu without the close-kiosk button.
            using (var kiosk = Kiosk(5, false))
            {
                kiosk.SignIn("1002");
                kiosk.ScreenAs<Messages>();
                // Resets to the sign-in screen, so the next SignIn starts from the screen saver
                // rather than from the messages screen.
                kiosk.Controller.DisplayScreenSaver();
                kiosk.SignIn("1003");
                var menu = kiosk.ScreenAs<Menu>();
                Assert.Equal("Ira Inactive", kiosk.Controller.Employee.ToString());
                Assert.False(KioskFixture.Field<Button>(menu, "btnCloseKiosk").Visible);

                // Head office gone since the last check: the messages check finds it offline.
                kiosk.Controller.DisplayScreenSaver();
                // With the head-office file gone, the same 1002 sign-in skips the messages screen,
                // goes straight to the menu and leaves IsOnline false.
                System.IO.File.Delete(KioskFixture.HqFile);
                kiosk.SignIn("1002");
                kiosk.ScreenAs<Menu>();
                Assert.False(kiosk.Controller.IsOnline);
            }
        }

        [Fact]
        public void ACardSwipeSignsItsEmployeeInAndAnUnregisteredOrATerminatedEmployeesCardIsRefused()
        {
            using (var kiosk = Kiosk(2, false))
            {
                // The box must hold focus, because Swipe appends to it directly, as a card reader
                // typing into the focused control would.
                var card = KioskFixture.Field<TextBox>(kiosk.ScreenAs<ScreenSaver>(), "txtCardNumber");
                Assert.True(card.Focused);
                // The track wraps the employee number in a leading ';' and a trailing '?', so
                // ";1002?" below carries employee 1002.
                Swipe(card, ";9999?");
                Assert.Equal("This card has not been registered. Please try using a different card.", kiosk.Message);
                Swipe(card, ";1004?");
                Assert.Equal("Login relates to a terminated employee, try again", kiosk.Message);
                // A refused terminated card leaves no employee signed in.
                Assert.Null(kiosk.Controller.Employee);
                Swipe(card, ";1002?");
                kiosk.ScreenAs<Menu>();
                Assert.Equal("Sam Worker", kiosk.Controller.Employee.ToString());
            }
        }

        [Fact]
        public void ABandReadSignsItsEmployeeInAndAnUnregisteredOrATerminatedEmployeesBandIsReported()
        {
            // Device type 3 with a proxy reader on port 3, so ReadBand finds exactly one
            // ProxyReader.
            using (var kiosk = Kiosk(3, true))
            {
                kiosk.ScreenAs<ScreenSaver>();
                ReadBand(kiosk, "9999");
                Assert.Equal("9999 has not been registered. Please try using a different proximity band", kiosk.Message);
                ReadBand(kiosk, "1004");
                Assert.Equal("Login relates to a terminated employee, try again", kiosk.Message);
                // A terminated band is only reported, and the kiosk stays on the screen saver.
                kiosk.ScreenAs<ScreenSaver>();
                ReadBand(kiosk, "1003");
                kiosk.ScreenAs<Menu>();
                Assert.Equal("Ira Inactive", kiosk.Controller.Employee.ToString());
            }
        }

        [Fact]
        public void AfterTheUserNumberOnlyAMatchingFingerprintSignsInAndTheReaderIsReleasedWithTheKiosk()
        {
            // On device type 1 a valid number only prompts for a finger, and OK stays disabled
            // while the kiosk waits.
            using (var kiosk = Kiosk(1, false))
            {
                kiosk.SignIn("1002");
                Assert.Equal("Sam scan your finger to enter...", kiosk.Message);
                Assert.False(KioskFixture.Field<Button>(KioskFixture.Field<Keypad>(kiosk.Screen, "k"), "btnOK").Enabled);
                // A sample that does not match drops back to the screen saver without signing in.
                Scan(kiosk, Encoding.ASCII.GetBytes("ANOTHER-FINGER"));
                kiosk.ScreenAs<ScreenSaver>();
                Scan(kiosk, Encoding.ASCII.GetBytes("SAMPLE-FINGERPRINT-1002"));
                kiosk.ScreenAs<Messages>();
                Assert.Equal("Sam Worker", kiosk.Controller.Employee.ToString());

                var control = KioskFixture.Field<IdentificationControl>(kiosk.Controller.fprdr, "mControl");
                var timer = KioskFixture.Field<System.Windows.Forms.Timer>(kiosk.Controller.fprdr, "t");
                // Disposing the controller directly, before the using block ends, lets the test
                // check that the reader's control is disposed and its timer stopped.
                kiosk.Controller.Dispose();
                Assert.True(control.IsDisposed);
                Assert.False(timer.Enabled);
            }
        }

        [Fact]
        public void CancelEndsTheFingerprintWaitAndAnOverrideSkipsIt()
        {
            // Device type 4 with a band: a band read asks for a finger, Cancel clears the employee
            // and re-enables the digit keys, and 1001 then reaches the menu without a scan.
            using (var kiosk = Kiosk(4, true))
            {
                var keypad = KioskFixture.Field<Keypad>(kiosk.ScreenAs<ScreenSaver>(), "k");
                ReadBand(kiosk, "1002");
                Assert.Equal("Sam scan your finger to enter...", kiosk.Message);
                KioskFixture.Click(keypad, "btnCancel");
                Assert.Null(kiosk.Controller.Employee);
                Assert.True(KioskFixture.Field<Button>(keypad, "btn1").Enabled);
                kiosk.SignIn("1001");
                kiosk.ScreenAs<Menu>();
            }
        }

        /// <summary>
        /// A kiosk of the given device type, with a proximity reader on COM3 when withBand.
        /// </summary>
        private static KioskFixture Kiosk(int deviceType, bool withBand)
        {
            // The callback edits the head-office document before Start, so the kiosk reads these
            // settings on its first start.
            return new KioskFixture(hq =>
            {
                XElement kiosk = KioskFixture.Kiosk(hq);
                kiosk.Element("DeviceType").Element("Id").Value = deviceType.ToString();
                if (withBand)
                {
                    // The proxy row is tied to this kiosk through its Id; port 3 gives the COM3
                    // reader, with fixed serial settings.
                    hq.Root.Element("Proxies").Add(new XElement("Proxy",
                        new XElement("KioskId", kiosk.Element("Id").Value), new XElement("Port", 3), new XElement("BaudRate", 9600),
                        new XElement("DataBit", 8), new XElement("StopBit", 1), new XElement("Timeout", 500),
                        new XElement("RXBufferThreshold", 12), new XElement("Parity", 0)));
                }
            }).Start();
        }

        /// <summary>
        /// The card reader types the track into the focused box one character at a time.
        /// </summary>
        private static void Swipe(TextBox card, string track)
        {
            // Appending one character at a time mirrors a reader's keystrokes, so the box sees the
            // partial track at each step.
            foreach (char c in track)
            {
                card.AppendText(c.ToString());
            }
            // Lets the queued UI work run, so the sign-in outcome is in place before the caller
            // asserts.
            Application.DoEvents();
        }

        /// <summary>
        /// Raises the kiosk's proximity reader's OnEmployeeInput, as its serial port would.
        /// </summary>
        private static void ReadBand(KioskFixture kiosk, string employeeNumber)
        {
            // Single throws unless there is exactly one ProxyReader among the devices, so this
            // works only on kiosks built with withBand.
            var reader = KioskFixture.Field<List<IEmployeeInputDevice>>(kiosk.Controller, "mDevices").OfType<ProxyReader>().Single();
            // Invokes the event delegate directly, with the reader as sender, so no serial port is
            // needed.
            KioskFixture.Field<EmployeeInputEvent>(reader, "OnEmployeeInput")(reader, employeeNumber);
            Application.DoEvents();
        }

        /// <summary>
        /// Gives the fingerprint reader's identification control a scan and lets its 100 ms timer report.
        /// </summary>
        private static void Scan(KioskFixture kiosk, byte[] sample)
        {
            KioskFixture.Field<IdentificationControl>(kiosk.Controller.fprdr, "mControl").Scan(sample);
            // Pumps messages every 10 ms for 500 ms, which gives the 100 ms timer several chances
            // to report the scan.
            DateTime until = DateTime.Now.AddMilliseconds(500);
            while (DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
