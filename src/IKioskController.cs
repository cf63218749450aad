using QuaveNo.Core;
using HAL.Configuration;
using HAL.Security;
using System;
using System.Collections.Generic;
using Workforce.CEdge.Core;

namespace QuaveNo
{
    /// <summary>
    /// Defines the kiosk controller operations that are available to kiosk screens.
    /// </summary>
    public interface IKioskController : IDisposable
    {
        /// <summary>
        /// Displays the employee calendar audit screen.
        /// </summary>
        void DisplayEmployeeCalendarAudit();

        /// <summary>
        /// Gets whether the kiosk is online.
        /// </summary>
        bool IsOnline { get; }

        /// <summary>
        /// Raised when the connection state changes.
        /// </summary>
        event ConnectionStateChangeHandler ConnectionStateChanged;

        /// <summary>
        /// Processes the given leave requests.
        /// </summary>
        /// <param name="requests">The leave requests.</param>
        void ProcessLeaveRequests(IEnumerable<EmployeeLeaveRequest> requests);

        /// <summary>
        /// Gets the duties of the employee for the given reference type.
        /// </summary>
        /// <param name="referenceType">The reference type.</param>
        /// <returns>Returns an enumerable of codes.</returns>
        IEnumerable<ICode> RetrieveEmployeeDuties(EmployeeClassificationDefaultReferenceType referenceType);

        /// <summary>
        /// Gets the roster summary of the employee for the given date.
        /// </summary>
        /// <param name="onDate">The date.</param>
        /// <param name="isScheduled">True for scheduled rosters.</param>
        /// <returns>Returns an enumerable of RosterDetailSummary.</returns>
        IEnumerable<RosterDetailSummary> RetrieveEmployeeRosterSummary(DateTime onDate, bool isScheduled);

        /// <summary>
        /// Gets the roster dates of the employee.
        /// </summary>
        /// <returns>Returns an enumerable of dates.</returns>
        IEnumerable<DateTime> RetrieveEmployeeRosterDates();

        /// <summary>
        /// Returns true if the employee has unread messages.
        /// </summary>
        bool HasUnreadMessages();

        /// <summary>
        /// Gets the recipient record of the given message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>The message recipient.</returns>
        EmployeeMessageRecipient RetrieveMessageRecipient(EmployeeMessage message);

        /// <summary>
        /// Returns true if a card with the given number exists.
        /// </summary>
        /// <param name="cardNumber">The card number.</param>
        bool EmployeeCardExists(string cardNumber);

        /// <summary>
        /// Assigns a card to an employee.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="cardNumber">The card number.</param>
        void AddEmployeeCard(Guid employeeId, string cardNumber);

        // Kiosk controller methods that can be called from within Kiosk screens

        /// <summary>
        /// Returns the configuration for the Kiosk.
        /// </summary>
        /// <returns>The configuration object.</returns>
        IConfiguration Configuration();

        /// <summary>
        /// Retrieves the range of card numbers that can be assigned.
        /// </summary>
        /// <returns>An enumerable containing two items (i.e. lower and upper bound).</returns>
        IEnumerable<string> RetrieveAvailableCardRange();

        /// <summary>
        /// Gets the number of cards allocated.
        /// </summary>
        /// <returns>Returns an enumerable containing types EmployeeCard.</returns>
        IEnumerable<EmployeeCard> RetrieveEmployeeCards();

        /// <summary>
        /// Gets the list of employees to sync with kiosks.
        /// </summary>
        /// <returns>Returns an enumerable containing employees.</returns>
        IEnumerable<Employee> RetrieveEmployeeList(Employee employee);

        /// <summary>
        /// Gets the Area by Id.
        /// </summary>
        /// <returns>Returns single Area.</returns>
        Area RetrieveArea(Guid id);

        /// <summary>
        /// Gets the SiteTarget for the Employee.
        /// </summary>
        /// <returns>Returns the target <see cref="SiteTarget"/>, otherwise null if no site target.</returns>
        SiteTarget RetrieveEmployeeSiteTarget(Employee employee);

        /// <summary>
        /// Gets the rosters of the employee.
        /// </summary>
        /// <returns>Returns enumerable of RosterDetail.</returns>
        IEnumerable<RosterDetail> RetrieveCurrentShifts();

        /// <summary>
        /// Gets the areas of the employee.
        /// </summary>
        /// <returns>Returns enumerable of Area.</returns>
        IEnumerable<Area> RetrieveEmployeeAreas();

        // Methods that can be called by views and menu items

        /// <summary>
        /// Displays the screen saver image.
        /// </summary>
        void DisplayScreenSaver();

        /// <summary>
        /// Displays the Menu form.
        /// </summary>
        void DisplayMenu(bool isDutyManager);

        /// <summary>
        /// Displays the Duty Selection form.
        /// </summary>
        void DisplayDutySelection(ValidationParameters parameters);

        /// <summary>
        /// Displays the Summary form.
        /// </summary>
        void DisplaySummary(ValidationParameters parameters);

        /// <summary>
        /// Records a break start activity, where applicable.
        /// </summary>
        /// <param name="breakParameters">Validation parameters pertaining to break times.</param>
        void BreakStart(ValidationParameters breakParameters);

        /// <summary>
        /// Records a break end activity,
        /// where applicable.
        /// </summary>
        /// <param name="breakParameters">Validation parameters pertaining to break times.</param>
        void BreakEnd(ValidationParameters breakParameters);

        /// <summary>
        /// Records and clock off event.
        /// </summary>
        /// <param name="clockOffParameters">Validation parameters pertaining to clock off times.</param>
        void ClockOff(ValidationParameters clockOffParameters);

        /// <summary>
        /// Records and clock on event.
        /// </summary>
        /// <param name="clockOnParameters">Validation parameters pertaining to clock on times.</param>
        void ClockOn(ValidationParameters clockOnParameters);

        /// <summary>
        /// Manually enter a break for an employee
        /// </summary>
        /// <param name="parameters">Validation parameters</param>
        void ManualEnterBreak(ValidationParameters parameters);

        /// <summary>
        /// Gets the current shift otherwise returns NULL.
        /// </summary>
        /// <returns>A RosterDetail representing the Current Shift</returns>
        RosterDetail CurrentShift();

        /// <summary>
        /// Displays the Area selection form.
        /// </summary>
        /// <param name="parameters">Validation parameters.</param>
        void DisplayAreaSelect(ValidationParameters parameters);

        /// <summary>
        /// Displays the Synchronisation screen for syncing records to HQ
        /// </summary>
        void DisplaySynchroniseScreen();

        /// <summary>
        /// Displays the Close screen for closing the Kiosk application.
        /// </summary>
        void DisplayCloseKiosk();

        /// <summary>
        /// Displays the Add Number screen for managing employee numbers.
        /// </summary>
        void DisplayAddNumber();

        /// <summary>
        /// Displays the Add Card screen for managing employee cards.
        /// </summary>
        void DisplayAddCard();

        /// <summary>
        /// Displays the Print Schedules screen for printing employee schedules.
        /// </summary>
        void DisplayPrintSchedules();

        /// <summary>
        /// Displays the Add Fingerprint screen for managing employee fingerprints.
        /// </summary>
        void DisplayAddFingerprint();

        /// <summary>
        /// Displays the Activity Selection screen. This screen enables an employee
        /// to choose an activity that they would like to perform, rather than just
        /// swiping their smart card.
        /// </summary>
        void DisplayActivitySelect();

        /// <summary>
        /// Displays the Availability screen.
        /// </summary>
        void DisplayAvailability();

        /// <summary>
        /// Displays the screen for notifying the employee of unread HQ messages.
        /// </summary>
        void DisplayMessages();

        /// <summary>
        /// Displays the Display Pin Numbers screen.
        /// </summary>
        void DisplayPinNumbers(bool availables);

        /// <summary>
        /// Adds a fingerprint for the given employee.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="fingerprint">The fingerprint.</param>
        void AddFingerprint(Guid employeeId, Fingerprint fingerprint);

        /// <summary>
        /// Deletes the fingerprint of the given finger for the given employee.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="fingerId">The finger id.</param>
        void DeleteFingerprint(Guid employeeId, int fingerId);

        /// <summary>
        /// Gets the fingerprints for the given employee.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <returns>Returns enumerable of fingerprint types.</returns>
        IEnumerable<Fingerprint> RetrieveFingerPrints(Guid employeeId);

        /// <summary>
        /// Retrieve the bitmask that indicates which fingers
        /// the employee has enrolled.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <returns>The enrolled finger bitmask.</returns>
        int RetrieveEnrolledFingerMask(Guid employeeId);

        /// <summary>
        /// Gets the list of fingerprints to sync with kiosks.
        /// </summary>
        /// <returns>Returns an enumerable containing fingerprint.</returns>
        IEnumerable<Fingerprint> RetrieveFingerPrints();

        /// <summary>
        /// Looks up a security user by id.
        /// </summary>
        SecurityUser RetrieveSecurityUser(Guid userId);

        /// <summary>
        /// Returns the ids of users reporting to the given security user.
        /// </summary>
        IEnumerable<Guid> RetrieveReportUsers(Guid securityUserId);

        /// <summary>
        /// Returns the duty managers for the given employee.
        /// </summary>
        IEnumerable<SecurityUser> RetrieveDutyManagers(Guid employeeId);

        /// <summary>
        /// Gets the list of security users.
        /// </summary>
        /// <returns>Returns an enumerable containing securityusers.</returns>
        IEnumerable<SecurityUser> RetrieveSecurityUserList();

        /// <summary>
        /// Adds an input device for identifying employees.
        /// </summary>
        /// <param name="device">The device.</param>
        void AddEmployeeInputDevice(IEmployeeInputDevice device);

        /// <summary>
        /// Starts input devices.
        /// </summary>
        void StartInputDevices();

        /// <summary>
        /// Stops input devices.
        /// </summary>
        void StopInputDevices();


        /// <summary>
        /// Group identifier used by the controller; settable so it can be assigned after
        /// construction.
        /// </summary>
        Guid GroupId { get; set; }

        /// <summary>
        /// Gets the kiosk object.
        /// </summary>
        Kiosk Kiosk { get; }

        /// <summary>
        /// Gets and sets the current employee.
        /// </summary>
        Employee Employee { get; set; }

        /// <summary>
        /// Returns the proxy object for Kiosk Controller.
        /// </summary>
        Proxy Proxy { get; }

        /// <summary>
        /// Returns the SecurityManager.
        /// </summary>
        SecurityManager SecurityManager { get; }

        /// <summary>
        /// Fingerprint reader used for enrolment and identification.
        /// </summary>
        FingerPrintReader fprdr { get; }

        /// <summary>
        /// Retrieves an employee with the provided card number.
        /// </summary>
        /// <param name="cardNumber">The card number.</param>
        /// <returns>An Employee, otherwise null.</returns>
        Employee RetrieveEmployee(string cardNumber);

        /// <summary>
        /// Marks a message as read.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>Returns true if successful.</returns>
        bool ReadMessage(EmployeeMessage message);

        /// <summary>
        /// Loads employee messages.
        /// </summary>
        /// <param name="view">The view that renders the messages.</param>
        void LoadMessages(QuaveNo.Views.Messages view);

        /// <summary>
        /// Skips employee messages.
        /// </summary>
        bool SkipMessages();

        /// <summary>
        /// Adds an availability request.
        /// </summary>
        /// <returns>True if successful</returns>
        bool AddAvailabilityRequest();

        /// <summary>
        /// Loads the employee's leave requests into the view, one AddLeaveRequest call each.
        /// </summary>
        void LoadLeaveRequests(QuaveNo.Views.EmployeeAvailability view);

        /// <summary>
        /// Cancels a leave request. Returns true if successful.
        /// </summary>
        bool CancelLeaveRequest(EmployeeLeaveRequest request);

        /// <summary>
        /// Adds a leave request. Returns true if one was sent.
        /// </summary>
        bool AddLeaveRequest();

        /// <summary>
        /// Resets the timer.
        /// </summary>
        void ResetTimer();

        /// <summary>
        /// Controls the timeout of the timer.
        /// </summary>
        /// <param name="isSuspended">True if suspended.</param>
        void ControlTimeout(bool isSuspended);

        /// <summary>
        /// Finalises the session and returns to employee swipe screen.
        /// </summary>
        bool FinaliseSession(ValidationParameters parameters);

        /// <summary>
        /// Records an attendance activity for the given shift at the given time.
        /// </summary>
        void HandleZKInput(RosterDetail shift, DateTime recordTime, TimeAttendanceType activity);
    }

    /// <summary>
    /// Parameterless change notification.
    /// </summary>
    public delegate void OnChangeHandler();
}
