/*
 * Defines a disposable employee-identification device that reports an entered employee number and
 * a three-state verification outcome through events, with Start and Stop controlling it.
 */
using System;
using HAL.Configuration;

namespace QuaveNo
{
    public interface IEmployeeInputDevice : IDisposable
    {
        event EmployeeInputEvent OnEmployeeInput;
        event EmployeeVerificationEvent OnEmployeeVerification;
        void Start();
        void Stop();
    }

    public enum VerificationResult
    {
        NoRecords,
        NotVerified,
        Verified
    }

    public delegate void EmployeeInputEvent       (object sender, string employeeNumber);
    /// <summary>
    /// Carries the same employee number as EmployeeInputEvent, but without the sender argument.
    /// </summary>
    public delegate void EmployeeInputHandler     (string employeeNumber);
    public delegate void EmployeeVerificationEvent(object sender, VerificationResult isVerified);
}
