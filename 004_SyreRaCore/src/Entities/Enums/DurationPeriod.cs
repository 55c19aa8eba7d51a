/*
 * Two duration units: Day at 0 and Week at 1.
 */
namespace SyreRa.Core.Entities.Enums;

public enum DurationPeriod
{
    Day,
    Week
}
