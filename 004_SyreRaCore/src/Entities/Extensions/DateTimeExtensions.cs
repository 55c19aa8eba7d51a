using System.Globalization;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Extensions;

/// <summary>
/// Dates in the user's date format, and day checks against the local clock.
/// </summary>
public static class DateTimeExtensions
{
    private const string DefaultDateFormat = "ddd, MMM dd, yyyy";
    private const string DayNamePrefix = "ddd, ";

    /// <summary>
    /// The date in the user's format ("ddd, MMM dd, yyyy" for Default). withoutDayName drops the
    /// leading day name ("MMM dd, yyyy").
    /// </summary>
    public static string ToString(this DateTime date, DateFormat dateFormat, bool withoutDayName = false)
    {
        var format = dateFormat.GetEnumDescription(DefaultDateFormat);
        if (withoutDayName && format.StartsWith(DayNamePrefix, StringComparison.Ordinal))
            format = format[DayNamePrefix.Length..];

        return date.ToString(format, CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// As for a date; no date gives an empty string.
    /// </summary>
    public static string ToString(this DateTime? date, DateFormat dateFormat, bool withoutDayName = false) =>
        date is null ? string.Empty : date.Value.ToString(dateFormat, withoutDayName);

    /// <summary>
    /// The user's format without the day name, for a calendar's selected-date text.
    /// </summary>
    public static string GetCalendarDateUserFormat(DateFormat dateFormat)
    {
        var format = dateFormat.GetEnumDescription(DefaultDateFormat);
        return format.StartsWith(DayNamePrefix, StringComparison.Ordinal) ? format[DayNamePrefix.Length..] : format;
    }

    public static bool IsToday(this DateTime date) => date.Date == DateTime.Today;

    public static bool IsYesterday(this DateTime date) => date.Date == DateTime.Today.AddDays(-1);

    /// <summary>
    /// Same week as today, weeks starting on the current culture's first day of the week.
    /// </summary>
    public static bool IsThisWeek(this DateTime date)
    {
        var firstDay = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        DateTime WeekStart(DateTime d) => d.Date.AddDays(-(((int)d.DayOfWeek - (int)firstDay + 7) % 7));
        return WeekStart(date) == WeekStart(DateTime.Today);
    }

    public static bool IsThisYear(this DateTime date) => date.Year == DateTime.Today.Year;

    /// <summary>
    /// The same clock time with its Kind set to kind (no conversion).
    /// </summary>
    public static DateTime ToSpecificDateTimeKind(this DateTime date, DateTimeKind kind) => DateTime.SpecifyKind(date, kind);
}
