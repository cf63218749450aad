/*
 * Clock-on, clock-off and break events, with None as the zero default.
 */
namespace QuaveNo
{
    public enum ActivityType
    {
        None = 0,
        ClockOn = 1,
        ClockOff = 2,
        BreakStart = 3,
        BreakEnd = 4,
    }
}
