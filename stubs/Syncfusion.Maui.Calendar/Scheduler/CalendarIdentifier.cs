// Stand-in for Syncfusion.Maui.Calendar's CalendarIdentifier: the calendars the calendar control can
// count its dates in; the scheduler offers its date picker only for these.
namespace Syncfusion.Maui.Calendar
{
    public enum CalendarIdentifier
    {
        Gregorian,
        Hebrew,
        Hijri,
        Korean,
        Persian,
        Taiwan,
        ThaiBuddhist,
        UmAlQura,
    }
}
