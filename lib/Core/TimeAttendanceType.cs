namespace Workforce.CEdge.Core
{
    /// <summary>
    /// Stored as its number in the offline queue; 0 (a null column) reads as Invalid.
    /// </summary>
    public enum TimeAttendanceType
    {
        Invalid = 0,
        ClockOn = 1,
        BreakStart = 2,
        BreakEnd = 3,
        ClockOff = 4
    }
}
