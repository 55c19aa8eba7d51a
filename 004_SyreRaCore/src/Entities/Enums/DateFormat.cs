using System.ComponentModel;

namespace SyreRa.Core.Entities.Enums;

/// <summary>
/// The user's date format. Description attributes hold .NET date format strings; Default has none.
/// The month-first and day-first formats go under several names in the callers; each name is the
/// same value and carries the same description.
/// </summary>
public enum DateFormat
{
    Default,
    [Description("ddd, MMM dd, yyyy")]
    Format1,
    [Description("ddd, dd MMM yyyy")]
    Format2,
    UnitTestFormat = 999999999,
    [Description("ddd, MMM dd, yyyy")]
    Mdy = Format1,
    [Description("ddd, MMM dd, yyyy")]
    MonthDayYear = Format1,
    [Description("ddd, MMM dd, yyyy")]
    MM_DD_YYYY = Format1,
    [Description("ddd, dd MMM yyyy")]
    Dmy = Format2,
    [Description("ddd, dd MMM yyyy")]
    DayMonthYear = Format2
}
