namespace SyreRa.Core.Entities.Enums;

public enum DateFormat
{
    Default,
    Mdy,
    Dmy,
    MonthDayYear,
    DayMonthYear,
    MM_DD_YYYY
}
