/*
 * Time clock operations; ClockOut is 0 and ClockIn is 3.
 */
namespace SyreRa.Core.Entities.Enums;

public enum TimeClockOperationType
{
    ClockOut,
    CompleteEntry,
    Switch,
    ClockIn
}
