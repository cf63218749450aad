/*
 * Runs a kiosk. The constructor registers one HqServer under every interface it implements, all
 * named "REST", and hands the container to IoC. Start then prepares kiosk.db, loads this machine's
 * kiosk, wires the card, fingerprint and ZK terminal inputs, and begins a 30-second connection
 * check. Inputs sign an employee in on the screen saver, screens call back into the Display
 * methods, and FinaliseSession turns the chosen activity into KioskActivityRequests. Send records
 * each request at head office while online and queues it in kiosk.db otherwise, and
 * CheckConnection drains that queue whenever head office answers.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using HAL.Configuration;
using HAL.Security;
using Hq;
using log4net;
using QuaveNo.Core;
using QuaveNo.Database;
using QuaveNo.Reports;
using QuaveNo.Views;
using Unity;
using Workforce.CEdge.Core;
using Workforce.CEdge.Services;
using Workforce.CEdge.Services.Interfaces;
using zkemkeeper;

namespace QuaveNo
{
    /// <summary>
    /// Creates and joins the kiosk's parts: the head-office services, the local database, security,
    /// the input devices and the screens shown in the main form.
    /// </summary>
    public class KioskController : IKioskController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(KioskController));
        /// <summary>
        /// The Unity name every head-office service is registered and resolved under; RetrieveArea
        /// resolves with the same literal name.
        /// </summary>
        private const string ServiceImplementation = "REST";
        /// <summary>
        /// The right IsDutyManager tests: bit 216 % 8 = 0 of AccessKey byte 216 / 8 = 27, so a key
        /// shorter than 28 bytes never grants it.
        /// </summary>
        private const int DutyManagerRight = 216;

        private readonly MainForm mForm;
        private readonly IUnityContainer mContainer = new UnityContainer();
        private readonly KioskLiteDbManager mDatabase = new KioskLiteDbManager();
        /// <summary>
        /// Every registered input device; Start/StopInputDevices and Dispose walk this list, and
        /// DisplayAddCard takes its first ProxyReader.
        /// </summary>
        private readonly List<IEmployeeInputDevice> mDevices = new List<IEmployeeInputDevice>();
        private readonly Timer mIdleTimer = new Timer();
        private readonly Timer mConnectionTimer = new Timer();
        /// <summary>
        /// The screen last passed to Show; ResetTimer and both device handlers test whether it is
        /// the ScreenSaver.
        /// </summary>
        private Control mScreen;
        /// <summary>
        /// Set only while AddLeaveRequest's dialog is open, so that Show and ProcessLeaveRequests
        /// can close it.
        /// </summary>
        private Form mDialog;
        private Employee mEmployee;
        /// <summary>
        /// Starts false, so every activity is queued until the first successful CheckConnection,
        /// which also raises ConnectionStateChanged.
        /// </summary>
        private bool mIsOnline;
        private bool mIsTimeoutSuspended;
        /// <summary>
        /// Cleared at the start of each AddLeaveRequest and set by ProcessLeaveRequests once a
        /// request goes out; an empty batch leaves it false.
        /// </summary>
        private bool mLeaveRequestsSent;

        /// <summary>
        /// Reads GroupId and HqDataFile from the application settings; a missing or malformed
        /// GroupId makes the Guid constructor throw before anything is built.
        /// </summary>
        public KioskController(MainForm form)
            : this(form, new Guid(ConfigurationManager.AppSettings["GroupId"]), ConfigurationManager.AppSettings["HqDataFile"])
        {
        }

        public KioskController(MainForm form, Guid groupId, string hqDataFile)
        {
            mForm = form;
            GroupId = groupId;
            var hq = new HqServer(hqDataFile);
            // Registers the single HqServer under each interface it implements, so Hq<T>() and IoC
            // resolve every service interface to this one object.
            foreach (Type service in hq.GetType().GetInterfaces())
            {
                mContainer.RegisterInstance(service, ServiceImplementation, hq);
            }
            // Makes this container the process-wide IoC one; building a second controller replaces
            // it for every caller.
            IoC.Initialise(mContainer);
            SecurityManager = new SecurityManager(new KioskPermissionDictionary());
            TerminalAddress = ConfigurationManager.AppSettings["ZKTerminalAddress"];
            mIdleTimer.Tick += IdleTimer_Tick;
            // Head office is checked every 30 seconds once Start starts the timer; LoadKiosk sets
            // the idle timer's interval later.
            mConnectionTimer.Interval = 30000;
            mConnectionTimer.Tick += (sender, e) => CheckConnection();
        }

        /// <summary>
        /// The ZK terminal's address; empty when the kiosk has none.
        /// </summary>
        public string TerminalAddress { get; set; }

        /// <summary>
        /// Null when no terminal address is configured.
        /// </summary>
        public CZKEM Terminal { get; private set; }

        /// <summary>
        /// Builds and fills kiosk.db on the first start, finds this kiosk, starts the devices and
        /// the connection check, and shows the sign-in screen.
        /// </summary>
        public void Start()
        {
            // A database with no tables gets the schema from KioskSchema.xml beside the executable
            // before anything reads it.
            if (!DatabaseHasTables())
            {
                string schema = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KioskSchema.xml");
                new SQLiteDatabaseBuilder().BuildDatabase(DatabaseInitilisation.FileName, HAL.Database.Comparator.Core.Database.Load(schema));
            }
            // Imports the group's data from head office when kiosk.db has no kiosk named after
            // this computer, whether the file is new or was filled for another machine.
            if (!mDatabase.RetrieveKiosk(SystemInformation.ComputerName).Any())
            {
                new SQLiteDataImporter().Import(mContainer, DatabaseInitilisation.FileName, GroupId);
            }
            // LoadKiosk throws when even the import found no kiosk under this computer's name, so
            // Start stops here.
            LoadKiosk();
            Proxy = mDatabase.RetrieveProxy(Kiosk.Id);
            if (Proxy != null)
            {
                AddEmployeeInputDevice(new ProxyReader(Proxy));
            }
            // Device types 1 and 4 get a fingerprint reader; for any other type fprdr stays null.
            if (Kiosk.DeviceType.Id == 1 || Kiosk.DeviceType.Id == 4)
            {
                fprdr = new FingerPrintReader(mForm, this);
                AddEmployeeInputDevice(fprdr);
            }
            // Devices start only after all are added; one that throws IOException is logged and
            // skipped.
            StartInputDevices();
            StartTerminal();
            // One check runs before the timer's first tick, so IsOnline is set and queued
            // activities are sent before the first screen appears.
            CheckConnection();
            mConnectionTimer.Start();
            DisplayScreenSaver();
        }

        private bool DatabaseHasTables()
        {
            using (var connection = new SQLiteConnection(DatabaseInitilisation.ConnectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // Counts tables in sqlite_master; a count above zero is taken to mean the
                    // schema is already built.
                    command.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table'";
                    return Convert.ToInt32(command.ExecuteScalar()) > 0;
                }
            }
        }

        private void LoadKiosk()
        {
            // The first kiosk whose name matches this computer's name.
            Kiosk = mDatabase.RetrieveKiosk(SystemInformation.ComputerName).FirstOrDefault();
            if (Kiosk == null)
            {
                throw new InvalidOperationException(string.Format("No kiosk named {0} is set up for this group.", SystemInformation.ComputerName));
            }
            // Timeout is in seconds with a floor of 1, so 0 or -5 gives a 1000 ms interval and 90
            // gives 90000 ms.
            mIdleTimer.Interval = Math.Max(Kiosk.Timeout, 1) * 1000;
        }

        private T Hq<T>()
        {
            // Resolves from this controller's own container by the "REST" name, without going
            // through IoC.
            return mContainer.Resolve<T>(ServiceImplementation);
        }

        #region Connection

        public bool IsOnline
        {
            get { return mIsOnline; }
        }

        /// <summary>
        /// Raised only when IsOnline actually changes, either by a check or by a failed call.
        /// </summary>
        public event ConnectionStateChangeHandler ConnectionStateChanged;

        /// <summary>
        /// Asks head office whether it answers, tells the screens when that changes, and once
        /// online sends the activities queued in kiosk.db.
        /// </summary>
        public void CheckConnection()
        {
            bool isOnline;
            try
            {
                // Any call that returns counts as online and its result is thrown away; only a
                // WebException means offline, and any other exception propagates out of the check.
                Hq<IKioskManager>().RetrieveListByGroup(GroupId);
                isOnline = true;
            }
            catch (WebException ex)
            {
                log.DebugFormat("Head office unreachable: {0}", ex.Message);
                isOnline = false;
            }
            SetOnline(isOnline);
            if (isOnline)
            {
                // Queued activities are sent on every successful check, not only when the state
                // turns online.
                SendQueuedActivities();
            }
        }

        private void SetOnline(bool isOnline)
        {
            // Repeated states are ignored, so ConnectionStateChanged fires once per change.
            if (mIsOnline == isOnline) return;
            mIsOnline = isOnline;
            log.InfoFormat("Connection state changed, online: {0}", isOnline);
            if (ConnectionStateChanged != null)
            {
                ConnectionStateChanged(this, new ConnectionStateChangeEventArgs(isOnline));
            }
        }

        /// <summary>
        /// Head office's answer, or the offline answer while offline or once head office has
        /// stopped answering since the last check.
        /// </summary>
        private T AskOnline<T>(Func<T> ask, T offline)
        {
            // While offline head office is not asked at all; only the next CheckConnection brings
            // the kiosk back online.
            if (!IsOnline) return offline;
            try
            {
                return ask();
            }
            catch (WebException)
            {
                // A network failure marks the kiosk offline at once, so later AskOnline and Send
                // calls skip head office until a check succeeds.
                SetOnline(false);
                return offline;
            }
        }

        private void SendQueuedActivities()
        {
            // Works through the queue in the order RetrieveRequests returns it; each request is
            // deleted once head office has accepted or refused it.
            foreach (KioskActivityRequest request in mDatabase.RetrieveRequests())
            {
                try
                {
                    Hq<IRosterManager>().RecordActivity(request);
                }
                catch (WebException)
                {
                    // Returning before DeleteRequest keeps this request and the rest queued for
                    // the next successful check.
                    SetOnline(false);
                    return;
                }
                catch (InvalidOperationException ex)
                {
                    // A refused request is logged and then deleted like a sent one, so it is never
                    // retried.
                    log.WarnFormat("Queued activity {0} refused: {1}", request.Id, ex.Message);
                }
                // Reached only after success or a refusal; any other exception ends the loop with
                // this request still queued.
                mDatabase.DeleteRequest(request.Id);
            }
        }

        #endregion

        #region Screens

        private void Show(Control screen)
        {
            // An open leave-request dialog is closed first, which ends the ShowDialog call in
            // AddLeaveRequest.
            if (mDialog != null)
            {
                mDialog.Close();
            }
            mScreen = screen;
            mForm.ShowScreen(screen);
            // Every screen change restarts the idle countdown; on the screen saver the countdown
            // stays stopped.
            ResetTimer();
        }

        public void DisplayScreenSaver()
        {
            // Clearing Employee also signs the security user out before the sign-in screen
            // appears.
            Employee = null;
            Show(new ScreenSaver(this));
        }

        public void DisplayMenu(bool isDutyManager)
        {
            Show(new Views.Menu(this, isDutyManager));
        }

        public void DisplayActivitySelect()
        {
            Show(new ActivitySelect(this));
        }

        public void DisplayAreaSelect(ValidationParameters parameters)
        {
            Show(new AreaSelect(this, parameters));
        }

        public void DisplayDutySelection(ValidationParameters parameters)
        {
            Show(new DutySelection(this, parameters));
        }

        public void DisplaySummary(ValidationParameters parameters)
        {
            Show(new Summary(this, parameters));
        }

        public void DisplayMessages()
        {
            Show(new Messages(this));
        }

        public void DisplayAvailability()
        {
            var view = new EmployeeAvailability(this);
            // Leave requests are loaded before the view is shown; the call goes to head office
            // without checking IsOnline.
            LoadLeaveRequests(view);
            Show(view);
        }

        public void DisplayEmployeeCalendarAudit()
        {
            // Asks head office directly, with no offline check, before the screen is built.
            Show(new EmployeeCalendarAudit(this, Hq<ICalendarManager>().RetrieveEmployeeCalendarAudit(Employee.Id)));
        }

        public void DisplayAddNumber()
        {
            // No device is passed, so the number can only be keyed in.
            Show(new AddNumber(this, null));
        }

        public void DisplayAddCard()
        {
            // Passes the first proxy reader so the screen can take a card read; null when the
            // kiosk has none.
            Show(new AddNumber(this, mDevices.OfType<ProxyReader>().FirstOrDefault()));
        }

        public void DisplayAddFingerprint()
        {
            Show(new AddFP(this));
        }

        public void DisplayPinNumbers(bool availables)
        {
            Show(new PinNumbers(this, availables));
        }

        public void DisplaySynchroniseScreen()
        {
            // The screen gets the importer and a callback that reimports kiosk.db and then reloads
            // Kiosk and its idle interval.
            var importer = new SQLiteDataImporter();
            Show(new Synchronise(this, importer, () =>
            {
                importer.Import(mContainer, DatabaseInitilisation.FileName, GroupId);
                LoadKiosk();
            }));
        }

        public void DisplayCloseKiosk()
        {
            // mForm.Close is passed as the action the screen runs to close the kiosk.
            Show(new CloseKiosk(this, mForm.Close));
        }

        /// <summary>
        /// Lets the employee pick a week, shows its scheduled times (actual times for a week that
        /// has ended) and prints them when the kiosk allows it.
        /// </summary>
        public void DisplayPrintSchedules()
        {
            // The idle timeout is suspended while the modal views are up, and the finally restores
            // it even when nothing is picked or a view throws.
            ControlTimeout(true);
            try
            {
                DateTime weekEnding;
                using (var select = new SelectScheduleView(this))
                {
                    weekEnding = select.Display();
                }
                // MinValue from the selection view means no week was picked.
                if (weekEnding == DateTime.MinValue) return;
                // A week that ended before today shows actual times and any later week the
                // schedule; a week ending yesterday gives actuals, one ending today the schedule.
                bool isActuals = weekEnding < DateTime.Today;
                bool print;
                using (var grid = new RosterGridView(this))
                {
                    print = grid.Display(Employee, weekEnding, isActuals);
                }
                if (print)
                {
                    PrintRoster(weekEnding, isActuals);
                }
            }
            finally
            {
                ControlTimeout(false);
            }
        }

        /// <summary>
        /// Prints the week's schedule or actual times on narrow (PaperSize 0) or wide paper. A week
        /// with no shifts prints nothing.
        /// </summary>
        public void PrintRoster(DateTime weekEnding, bool isActuals)
        {
            // Returns quietly when the kiosk has printing switched off for this kind of report.
            if (!(isActuals ? Kiosk.PrintActuals : Kiosk.PrintSchedules)) return;
            // PaperSize 0 selects the narrow layout; any other value selects the wide one.
            bool isSmallWidth = Kiosk.PaperSize == 0;
            string report = isActuals
                ? new ActualsReport(this, Employee, weekEnding, GroupId, isSmallWidth).Report
                : new SchedulesReport(this, Employee, weekEnding, GroupId, isSmallWidth).Report;
            if (report.Length == 0) return;
            using (var document = new ReportDocument())
            {
                // The document is named from the employee's ToString and the week ending as
                // day/month/year.
                document.DocumentName = string.Format("{0} {1:dd/MM/yyyy}", Employee, weekEnding);
                document.TextToPrint = report;
                document.Print();
            }
        }

        #endregion

        #region Session and security

        public Guid GroupId { get; set; }

        /// <summary>
        /// Null until Start or the synchronise callback has run LoadKiosk.
        /// </summary>
        public Kiosk Kiosk { get; private set; }

        /// <summary>
        /// Null when the kiosk has no proximity reader settings.
        /// </summary>
        public Proxy Proxy { get; private set; }

        public SecurityManager SecurityManager { get; private set; }

        /// <summary>
        /// Null unless the kiosk's device type is 1 or 4.
        /// </summary>
        public FingerPrintReader fprdr { get; private set; }

        /// <summary>
        /// The signed-in employee; setting it signs the employee's security user in.
        /// </summary>
        public Employee Employee
        {
            get { return mEmployee; }
            set
            {
                mEmployee = value;
                // Always signs out first, so setting null, or an employee whose security user is
                // not in kiosk.db, leaves nobody signed in.
                SecurityManager.SignOut();
                if (value != null)
                {
                    // The user comes from kiosk.db rather than from value.SecurityUser, so the
                    // signed-in user carries the locally stored group and AccessKey;
                    // value.SecurityUser must not be null.
                    SecurityUser user = mDatabase.RetrieveSecurityUser(value.SecurityUser.Id);
                    if (user != null) SecurityManager.SignIn(user);
                }
            }
        }

        public Employee RetrieveEmployee(string cardNumber)
        {
            // Looks a card or employee number up in kiosk.db within this kiosk's group.
            return mDatabase.RetrieveEmployee(cardNumber, GroupId);
        }

        public SecurityUser RetrieveSecurityUser(Guid userId)
        {
            return mDatabase.RetrieveSecurityUser(userId);
        }

        public IEnumerable<SecurityUser> RetrieveSecurityUserList()
        {
            return mDatabase.RetrieveSecurityUserList();
        }

        /// <summary>
        /// Duty managers report on every other active user; others on nobody.
        /// </summary>
        public IEnumerable<Guid> RetrieveReportUsers(Guid securityUserId)
        {
            SecurityUser user = RetrieveSecurityUser(securityUserId);
            // A user missing from kiosk.db, or one without the duty-manager right, reports on
            // nobody.
            if (user == null || !IsDutyManager(user)) return new Guid[0];
            return RetrieveSecurityUserList().Where(u => u.IsActive && u.Id != securityUserId).Select(u => u.Id).ToList();
        }

        public IEnumerable<SecurityUser> RetrieveDutyManagers(Guid employeeId)
        {
            // Every active user holding right 216, tested one at a time through IsDutyManager.
            return RetrieveSecurityUserList().Where(u => u.IsActive && IsDutyManager(u)).ToList();
        }

        private bool IsDutyManager(SecurityUser user)
        {
            // A separate SecurityManager over the same permissions tests the user, so the kiosk's
            // signed-in user is left untouched.
            var manager = new SecurityManager(SecurityManager.Permissions);
            manager.SignIn(user);
            return manager.HasAccessTo(DutyManagerRight);
        }

        /// <summary>
        /// Records the activity that the area, duty and summary screens led to, and returns to the
        /// sign-in screen.
        /// </summary>
        public bool FinaliseSession(ValidationParameters parameters)
        {
            // Each activity's handler ends on the sign-in screen, except ClockOff when it first
            // shows the break entry screen; all four return true.
            switch (parameters.Activity)
            {
                case TimeAttendanceType.ClockOn:
                    ClockOn(parameters);
                    return true;
                case TimeAttendanceType.BreakStart:
                    BreakStart(parameters);
                    return true;
                case TimeAttendanceType.BreakEnd:
                    BreakEnd(parameters);
                    return true;
                case TimeAttendanceType.ClockOff:
                    ClockOff(parameters);
                    return true;
            }
            // Any other activity records nothing and returns false after going back to the sign-in
            // screen.
            DisplayScreenSaver();
            return false;
        }

        public void ResetTimer()
        {
            // Stopping before starting restarts the countdown from zero.
            mIdleTimer.Stop();
            // The timer runs only when it is not suspended and the sign-in screen is not showing.
            if (!mIsTimeoutSuspended && !(mScreen is ScreenSaver))
            {
                mIdleTimer.Start();
            }
        }

        public void ControlTimeout(bool isSuspended)
        {
            // A single flag, not a count: callers pair true and false around modal work, and
            // nested suspensions all end at the first false.
            mIsTimeoutSuspended = isSuspended;
            ResetTimer();
        }

        private void IdleTimer_Tick(object sender, EventArgs e)
        {
            log.Info("Idle timeout, back to the sign-in screen");
            // Stopped before DisplayScreenSaver, whose ResetTimer then leaves it stopped on the
            // sign-in screen.
            mIdleTimer.Stop();
            DisplayScreenSaver();
        }

        public IConfiguration Configuration()
        {
            // Reads this kiosk's named configuration for the group from kiosk.db; Kiosk must
            // already be loaded.
            return mDatabase.RetrieveConfiguration(GroupId, Kiosk.ConfigurationName);
        }

        #endregion

        #region Input devices

        public void AddEmployeeInputDevice(IEmployeeInputDevice device)
        {
            // Handlers are attached here, but a device added after StartInputDevices is not
            // started by it.
            mDevices.Add(device);
            device.OnEmployeeInput += Device_OnEmployeeInput;
            device.OnEmployeeVerification += Device_OnEmployeeVerification;
        }

        /// <summary>
        /// A device that cannot start (a serial port that will not open) is logged and left out;
        /// the keypad still works.
        /// </summary>
        public void StartInputDevices()
        {
            foreach (IEmployeeInputDevice device in mDevices)
            {
                try
                {
                    // Only IOException is caught; any other start failure propagates out of Start.
                    device.Start();
                }
                catch (IOException ex)
                {
                    log.ErrorFormat("{0} did not start: {1}", device.GetType().Name, ex.Message);
                }
            }
        }

        public void StopInputDevices()
        {
            foreach (IEmployeeInputDevice device in mDevices)
            {
                device.Stop();
            }
        }

        /// <summary>
        /// A band read on the sign-in screen signs its employee in; an unknown or terminated one is
        /// reported there. Elsewhere (Add Card) the screen itself takes the number.
        /// </summary>
        private void Device_OnEmployeeInput(object sender, string employeeNumber)
        {
            // A device may raise this from another thread; the call is posted to the form's UI
            // thread and this invocation returns.
            if (mForm.InvokeRequired)
            {
                mForm.BeginInvoke(new EmployeeInputEvent(Device_OnEmployeeInput), sender, employeeNumber);
                return;
            }
            var screenSaver = mScreen as ScreenSaver;
            // Input away from the sign-in screen is ignored here, leaving it to the screen that is
            // showing.
            if (screenSaver == null) return;
            Employee employee = RetrieveEmployee(employeeNumber);
            if (employee == null)
            {
                // An unknown number is shown on the sign-in screen.
                screenSaver.setInputReadLabels(employeeNumber);
                return;
            }
            // Only Active and Inactive employees may sign in; any other status is treated as
            // terminated.
            if (employee.EmployeeStatusCode != EmploymentStatus.Active && employee.EmployeeStatusCode != EmploymentStatus.Inactive)
            {
                screenSaver.changeLblMessage("Login relates to a terminated employee, try again");
                return;
            }
            // Setting Employee signs the security user in before the screen carries on.
            Employee = employee;
            screenSaver.OK(employee);
        }

        private void Device_OnEmployeeVerification(object sender, VerificationResult isVerified)
        {
            var screenSaver = mScreen as ScreenSaver;
            // Only a Verified result for an employee already identified on the sign-in screen
            // completes the login, and the fingerprint reader is then stopped.
            if (screenSaver == null || isVerified != VerificationResult.Verified || Employee == null) return;
            fprdr.Stop();
            screenSaver.LoginComplete();
        }

        private void StartTerminal()
        {
            // Without an address there is no terminal, and Terminal stays null.
            if (string.IsNullOrEmpty(TerminalAddress)) return;
            int port;
            // A missing or non-numeric ZKTerminalPort leaves port at 0.
            int.TryParse(ConfigurationManager.AppSettings["ZKTerminalPort"], out port);
            Terminal = new CZKEM();
            // Events are registered only when the connection succeeds; after a failed connect
            // Terminal is set but raises nothing.
            if (Terminal.Connect_Net(TerminalAddress, port))
            {
                Terminal.RegEvent(1, 65535);
                Terminal.OnAttTransactionEx += Terminal_OnAttTransactionEx;
            }
        }

        /// <summary>
        /// The terminal's attendance states: 0 check in, 1 check out, 2 break out, 3 break in.
        /// </summary>
        private void Terminal_OnAttTransactionEx(string EnrollNumber, int IsInValid, int AttState, int VerifyMethod, int Year, int Month, int Day, int Hour, int Minute, int Second, int WorkCode)
        {
            // Punches arrive for any employee, whether signed in or not, and the enrol number is
            // looked up as a card number.
            Employee employee = RetrieveEmployee(EnrollNumber);
            if (employee == null)
            {
                log.WarnFormat("Terminal punch for unknown number {0}", EnrollNumber);
                return;
            }
            TimeAttendanceType[] activities = { TimeAttendanceType.ClockOn, TimeAttendanceType.ClockOff, TimeAttendanceType.BreakStart, TimeAttendanceType.BreakEnd };
            // States outside 0 to 3 are ignored; for example state 2 maps to BreakStart.
            if (AttState < 0 || AttState >= activities.Length) return;
            // mEmployee is swapped directly rather than through Employee, so the signed-in
            // security user is left alone; the finally restores the kiosk's own employee even when
            // recording throws.
            Employee previous = mEmployee;
            mEmployee = employee;
            try
            {
                // Without a current shift, which includes while offline, a new RosterDetail is
                // built from the employee's first area (or a new Area) and first duty id (the
                // default Guid when there are none).
                RosterDetail shift = CurrentShift() ?? new RosterDetail
                {
                    EmployeeId = employee.Id,
                    Area = RetrieveEmployeeAreas().FirstOrDefault() ?? new Area(),
                    DutyId = RetrieveEmployeeDuties(EmployeeClassificationDefaultReferenceType.None).Select(d => d.Id).FirstOrDefault()
                };
                // Uses the terminal's timestamp, not the kiosk clock.
                HandleZKInput(shift, new DateTime(Year, Month, Day, Hour, Minute, Second), activities[AttState]);
            }
            finally
            {
                mEmployee = previous;
            }
        }

        #endregion

        #region Activities

        public RosterDetail CurrentShift()
        {
            // Null when there is no current shift or the kiosk is offline.
            return RetrieveCurrentShifts().FirstOrDefault();
        }

        /// <summary>
        /// None while offline, or when head office has stopped answering since the last check.
        /// </summary>
        public IEnumerable<RosterDetail> RetrieveCurrentShifts()
        {
            // Uses the kiosk's site and the kiosk clock; Employee must be set.
            return AskOnline(() => Hq<IRosterManager>().RetrieveCurrentShifts(Employee.Id, Kiosk.Site.Id, DateTime.Now), new RosterDetail[0]);
        }

        /// <summary>
        /// A clock on starts the shift the employee is scheduled for, where one is waiting.
        /// </summary>
        public void ClockOn(ValidationParameters clockOnParameters)
        {
            // Takes the first current shift not yet clocked on and copies its Id and DutyId into
            // the parameters' shift so the clock on is recorded against it; when there is none,
            // the shift as passed is used.
            RosterDetail scheduled = RetrieveCurrentShifts().FirstOrDefault(s => !s.IsClockOnStarted());
            if (scheduled != null)
            {
                clockOnParameters.CurrentShift.Id = scheduled.Id;
                clockOnParameters.CurrentShift.DutyId = scheduled.DutyId;
            }
            Record(clockOnParameters, clockOnParameters.ClockTime, TimeAttendanceType.ClockOn, false);
            DisplayScreenSaver();
        }

        public void BreakStart(ValidationParameters breakParameters)
        {
            // The idle timer is suspended while the paid-break question is open and restarted
            // afterwards.
            ControlTimeout(true);
            // Without PromptBreakTypes the question is skipped and the break is recorded as
            // unpaid.
            bool isPaid = Kiosk.PromptBreakTypes && IsPaidBreak();
            ControlTimeout(false);
            Record(breakParameters, breakParameters.ClockTime, TimeAttendanceType.BreakStart, isPaid);
            DisplayScreenSaver();
        }

        public void BreakEnd(ValidationParameters breakParameters)
        {
            Record(breakParameters, breakParameters.ClockTime, TimeAttendanceType.BreakEnd, false);
            DisplayScreenSaver();
        }

        /// <summary>
        /// A shift owed a scheduled break that was not taken first offers it for manual entry;
        /// that screen calls back here, with or without the break.
        /// </summary>
        public void ClockOff(ValidationParameters clockOffParameters)
        {
            // The first call works out a suggestion; the entry screen's call back arrives with the
            // suggestion already set and goes straight to recording, whether or not a break was
            // entered.
            if (clockOffParameters.BreakPlacementSuggestion == null)
            {
                clockOffParameters.BreakPlacementSuggestion = SuggestBreak(clockOffParameters.CurrentShift);
                if (clockOffParameters.BreakPlacementSuggestion != null)
                {
                    var view = new BreakManualEntryView(this);
                    view.SetParameters(clockOffParameters);
                    // Returns without recording; the clock off is recorded when the entry screen
                    // calls ClockOff again.
                    Show(view);
                    return;
                }
            }
            // Manual breaks are recorded before the clock off.
            ManualEnterBreak(clockOffParameters);
            Record(clockOffParameters, clockOffParameters.ClockTime, TimeAttendanceType.ClockOff, false);
            DisplayScreenSaver();
        }

        public void ManualEnterBreak(ValidationParameters parameters)
        {
            // Breaks go out in ascending break number because ManualBreaks is sorted; each becomes
            // a start and an end carrying its own paid flag.
            foreach (RosterTimeSpan span in parameters.ManualBreaks.Values)
            {
                Record(parameters, span.Start, TimeAttendanceType.BreakStart, span.IsPaid);
                Record(parameters, span.End, TimeAttendanceType.BreakEnd, span.IsPaid);
            }
        }

        public void HandleZKInput(RosterDetail shift, DateTime recordTime, TimeAttendanceType activity)
        {
            // Unlike Record, the employee comes from the shift and AuthorisingId is left unset.
            Send(new KioskActivityRequest
            {
                Id = Guid.NewGuid(),
                KioskId = Kiosk.Id,
                ActivityTime = recordTime,
                ActivityType = activity,
                RosterDetailId = shift.Id,
                EmployeeId = shift.EmployeeId,
                AreaId = shift.Area.Id,
                DutyCodeId = shift.DutyId
            });
        }

        private static BreakPlacementSuggestion SuggestBreak(RosterDetail shift)
        {
            // Breaks 1 to 3 are tried in order and the first that is scheduled (Start not
            // MinValue) but not started wins; with break 1 taken and break 2 scheduled at 13:00
            // for 30 minutes, the result is number 2, 13:00, entitlement 30.
            for (int number = 1; number <= 3; number++)
            {
                RosterTimeSpan scheduled = shift.Scheduled.Break(number);
                if (scheduled.Start != DateTime.MinValue && !shift.IsBreakStarted(number))
                {
                    // Entitlement truncates to whole minutes, so 29.5 minutes gives 29.
                    return new BreakPlacementSuggestion
                    {
                        BreakNumber = number,
                        StartTime = scheduled.Start,
                        Entitlement = (int)scheduled.Duration.TotalMinutes,
                        IsPaid = scheduled.IsPaid
                    };
                }
            }
            // Null means no break is owed, and ClockOff records straight away.
            return null;
        }

        /// <summary>
        /// Asks the employee whether the break is paid, where the kiosk prompts for break types.
        /// </summary>
        protected virtual bool IsPaidBreak()
        {
            // Only Yes counts as a paid break.
            return MessageBox.Show("Is this a paid break?", "Break Type", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        private void Record(ValidationParameters parameters, DateTime time, TimeAttendanceType activity, bool isBreakPaid)
        {
            // The activity is tied to the shift's Id; an area or duty chosen on the way takes
            // precedence over the shift's own.
            RosterDetail shift = parameters.CurrentShift;
            // AuthorisingId is the signed-in security user, or Guid.Empty when the employee has
            // none in kiosk.db.
            Send(new KioskActivityRequest
            {
                Id = Guid.NewGuid(),
                KioskId = Kiosk.Id,
                ActivityTime = time,
                ActivityType = activity,
                RosterDetailId = shift.Id,
                AuthorisingId = SecurityManager.CurrentUser != null ? SecurityManager.CurrentUser.Id : Guid.Empty,
                EmployeeId = Employee.Id,
                AreaId = parameters.Area != null ? parameters.Area.Id : shift.Area.Id,
                IsBreakPaid = isBreakPaid,
                DutyCodeId = parameters.Duty != null ? parameters.Duty.Id : shift.DutyId
            });
        }

        /// <summary>
        /// Online the activity goes to head office; offline, or when head office stops answering,
        /// it is queued in kiosk.db.
        /// </summary>
        private void Send(KioskActivityRequest request)
        {
            // While offline the request goes straight to the queue.
            if (IsOnline)
            {
                try
                {
                    Hq<IRosterManager>().RecordActivity(request);
                    return;
                }
                catch (WebException)
                {
                    // A network failure marks the kiosk offline and falls through to queue the
                    // request, which the next successful check sends.
                    SetOnline(false);
                }
                catch (InvalidOperationException ex)
                {
                    // A refusal is shown to the employee and the request is dropped, not queued.
                    MessageBox.Show(ex.Message, "Activity not recorded", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            mDatabase.WriteActivity(request);
        }

        #endregion

        #region Employee data

        public IEnumerable<ICode> RetrieveEmployeeDuties(EmployeeClassificationDefaultReferenceType referenceType)
        {
            // Duties come from kiosk.db for the signed-in employee.
            return mDatabase.RetrieveEmployeeDuties(Employee.Id);
        }

        public IEnumerable<Area> RetrieveEmployeeAreas()
        {
            return mDatabase.RetrieveEmployeeAreas(Employee);
        }

        public Area RetrieveArea(Guid id)
        {
            return mDatabase.RetrieveArea(id);
        }

        public SiteTarget RetrieveEmployeeSiteTarget(Employee employee)
        {
            return mDatabase.RetrieveSiteTargetForEmployee(employee);
        }

        public IEnumerable<RosterDetailSummary> RetrieveEmployeeRosterSummary(DateTime onDate, bool isScheduled)
        {
            // Asks head office directly, with no offline check.
            return Hq<IRosterManager>().RetrieveRosterSummary(Employee.Id, onDate, isScheduled);
        }

        public IEnumerable<DateTime> RetrieveEmployeeRosterDates()
        {
            return Hq<IRosterManager>().RetrieveRosterWeekEndings(Employee.Id);
        }

        public IEnumerable<Employee> RetrieveEmployeeList(Employee employee)
        {
            // Active employees at the kiosk's site in this group, in any area (Guid.Empty).
            return Hq<IEmployeeManager>().RetrieveSummaryList(GroupId, Kiosk.Site.Id, Guid.Empty, true);
        }

        public bool EmployeeCardExists(string cardNumber)
        {
            // A number counts as taken when kiosk.db already maps it to an employee of this group.
            return RetrieveEmployee(cardNumber) != null;
        }

        public void AddEmployeeCard(Guid employeeId, string cardNumber)
        {
            // The card goes into kiosk.db first and to head office only while online; an offline
            // addition stays local.
            mDatabase.AddEmployeeCard(employeeId, GroupId, cardNumber);
            if (IsOnline)
            {
                Hq<IEmployeeManager>().AddCard(GroupId, employeeId, cardNumber);
            }
        }

        public IEnumerable<EmployeeCard> RetrieveEmployeeCards()
        {
            // Cards as the support user sees them, not as the signed-in user does.
            return Hq<IEmployeeManager>().RetrieveCards(GroupId, SecurityUser.SupportUser.Id);
        }

        /// <summary>
        /// The lowest and highest number that may be handed out, from the site's CardRangeLower and
        /// CardRangeUpper settings.
        /// </summary>
        public IEnumerable<string> RetrieveAvailableCardRange()
        {
            // Two strings, lower bound then upper; a missing setting comes back as an empty string
            // through Convert.ToString.
            IConfiguration site = mDatabase.RetrieveConfiguration(GroupId, "SITEPARAM");
            return new[] { Convert.ToString(site.GetProperty("CardRangeLower")), Convert.ToString(site.GetProperty("CardRangeUpper")) };
        }

        #endregion

        #region Fingerprints

        public void AddFingerprint(Guid employeeId, Fingerprint fingerprint)
        {
            // Stored locally first, then at head office only while online, as with cards.
            mDatabase.AddFingerprint(employeeId, fingerprint);
            if (IsOnline)
            {
                Hq<IFingerprintManager>().AddFingerprint(employeeId, fingerprint);
            }
        }

        public void DeleteFingerprint(Guid employeeId, int fingerId)
        {
            // Removed locally first, then at head office only while online.
            mDatabase.RemoveFingerprint(employeeId, fingerId);
            if (IsOnline)
            {
                Hq<IFingerprintManager>().DeleteFingerprint(employeeId, fingerId);
            }
        }

        public IEnumerable<Fingerprint> RetrieveFingerPrints(Guid employeeId)
        {
            return mDatabase.RetrieveEmployeeFingerprints(employeeId);
        }

        /// <summary>
        /// Bit FingerId - 1 is set for each enrolled finger.
        /// </summary>
        public int RetrieveEnrolledFingerMask(Guid employeeId)
        {
            // For example fingers 1 and 3 set bits 0 and 2, giving 5; a finger listed twice sets
            // its bit only once.
            return RetrieveFingerPrints(employeeId).Aggregate(0, (mask, fp) => mask | (1 << (fp.FingerId - 1)));
        }

        /// <summary>
        /// The signed-in employee's fingerprints, which the reader verifies a scan against.
        /// </summary>
        public IEnumerable<Fingerprint> RetrieveFingerPrints()
        {
            // Empty until someone signs in.
            if (Employee == null) return new Fingerprint[0];
            return RetrieveFingerPrints(Employee.Id);
        }

        #endregion

        #region Messages

        /// <summary>
        /// False while offline, or when head office has stopped answering since the last check, so
        /// that signing in goes on to the menu.
        /// </summary>
        public bool HasUnreadMessages()
        {
            // Asks for unread messages only and reports whether any came back.
            return AskOnline(() => Hq<IEmployeeMessageManager>().RetrieveMessages(Employee.Id, true).Any(), false);
        }

        public void LoadMessages(QuaveNo.Views.Messages view)
        {
            // Loads all messages, read and unread, straight from head office.
            view.ShowMessages(Hq<IEmployeeMessageManager>().RetrieveMessages(Employee.Id, false));
        }

        public EmployeeMessageRecipient RetrieveMessageRecipient(EmployeeMessage message)
        {
            return Hq<IEmployeeMessageManager>().RetrieveMessageRecipient(message.Id, Employee.Id);
        }

        public bool ReadMessage(EmployeeMessage message)
        {
            // Always returns true; a failure comes out as an exception from head office.
            Hq<IEmployeeMessageManager>().MarkMessageRead(message.Id, Employee.Id);
            return true;
        }

        /// <summary>
        /// Skipped messages stay unread.
        /// </summary>
        public bool SkipMessages()
        {
            return true;
        }

        #endregion

        #region Leave and availability

        public void LoadLeaveRequests(EmployeeAvailability view)
        {
            foreach (EmployeeLeaveRequest request in Hq<IEmployeeLeaveRequestManager>().RetrieveLeaveRequests(Employee.Id))
            {
                view.AddLeaveRequest(request);
            }
        }

        public bool CancelLeaveRequest(EmployeeLeaveRequest request)
        {
            return Hq<IEmployeeLeaveRequestManager>().CancelLeaveRequest(request.Id);
        }

        /// <summary>
        /// Weekly-availability employees (work type 0) edit their availability; others pick leave
        /// days in the leave request view, shown as a dialog until the requests are sent or it moves
        /// on to another screen. Head office's copy of the employee names the public-holiday
        /// calendar, which kiosk.db does not keep.
        /// </summary>
        public bool AddLeaveRequest()
        {
            // Work type 0 goes to the availability editor instead.
            if (Employee.WorkType.Id == 0) return AddAvailabilityRequest();
            // Cleared so that a dialog closed without sending returns false.
            mLeaveRequestsSent = false;
            IConfiguration site = mDatabase.RetrieveConfiguration(GroupId, "SITEPARAM");
            // The view gets head office's calendar and day-type services directly, so it needs
            // head office to answer.
            var view = new EmployeeLeaveRequestView(this, Hq<ICalendarManager>(), Hq<IDayTypeManager>(), Color.LightSalmon);
            // First throws when head office does not list the signed-in employee in the group.
            Employee employee = Hq<IEmployeeManager>().RetrieveSummaryList(GroupId, Guid.Empty, Guid.Empty, false).First(e => e.Id == Employee.Id);
            // A missing LeaveDaysNotice setting counts as 0 days.
            view.Display(employee, Convert.ToInt32(site.GetProperty("LeaveDaysNotice") ?? 0));
            // mDialog holds the dialog for its whole life so that Show and ProcessLeaveRequests
            // can close it; ShowDialog blocks until one of them does or the user closes it.
            using (mDialog = new Form { Text = "Leave Request", StartPosition = FormStartPosition.CenterParent })
            {
                // The view is scaled to this screen's font, so the dialog takes its size.
                mDialog.ClientSize = view.Size;
                view.Dock = DockStyle.Fill;
                mDialog.Controls.Add(view);
                mDialog.ShowDialog(mForm);
            }
            // Cleared once the dialog is disposed, so later calls to Show or ProcessLeaveRequests
            // find no dialog to close.
            mDialog = null;
            return mLeaveRequestsSent;
        }

        public void ProcessLeaveRequests(IEnumerable<EmployeeLeaveRequest> requests)
        {
            foreach (EmployeeLeaveRequest request in requests)
            {
                // Each request is stamped with the signed-in employee before it goes out; an
                // exception stops the rest and leaves the dialog open.
                request.EmployeeId = Employee.Id;
                Hq<IEmployeeLeaveRequestManager>().AddLeaveRequest(request);
                mLeaveRequestsSent = true;
            }
            // Closing the dialog ends ShowDialog in AddLeaveRequest, which then returns whether
            // anything was sent.
            if (mDialog != null) mDialog.Close();
        }

        public bool AddAvailabilityRequest()
        {
            SiteTarget target = RetrieveEmployeeSiteTarget(Employee);
            // Without a site target the day runs from minute 0 for 1440 minutes, the whole day.
            int startOfDay = target != null ? DateUtilities.DecodeTime(target.AreaStartOfDay) : 0;
            int operationalMinutes = target != null ? target.OperationalMinutes : 1440;
            using (var view = new EmployeeAvailabilityDetailView(startOfDay, operationalMinutes))
            {
                // The view opens on today's weekday with an empty range; a cancelled view sends
                // nothing and returns false.
                if (!view.Display((int)DayOfWeek.Monday, DateTime.Today.DayOfWeek, new RosterTimeSpan(DateTime.Today, DateTime.Today))) return false;
                // Sends the chosen day, full-day flag and times straight to head office.
                Hq<IEmployeeAvailabilityManager>().AddAvailabilityRequest(new EmployeeAvailabilityRequest
                {
                    EmployeeId = Employee.Id,
                    DayOfWeek = view.DayOfWeek,
                    IsFullDay = view.IsFullDay,
                    StartTime = view.Current.Start,
                    EndTime = view.Current.End
                });
                return true;
            }
        }

        #endregion

        public void Dispose()
        {
            mIdleTimer.Dispose();
            mConnectionTimer.Dispose();
            // Disconnects only when StartTerminal created a terminal.
            if (Terminal != null) Terminal.Disconnect();
            foreach (IEmployeeInputDevice device in mDevices)
            {
                device.Dispose();
            }
        }
    }
}
