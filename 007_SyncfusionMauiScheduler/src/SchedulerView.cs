namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The views the scheduler shows its dates and appointments in.
    /// </summary>
    public enum SchedulerView
    {
        /// <summary>One day with time slots.</summary>
        Day,

        /// <summary>One week with time slots.</summary>
        Week,

        /// <summary>The working days of a week with time slots.</summary>
        WorkWeek,

        /// <summary>The days of a month.</summary>
        Month,

        /// <summary>One day on a horizontal time line.</summary>
        TimelineDay,

        /// <summary>One week on a horizontal time line.</summary>
        TimelineWeek,

        /// <summary>The working days of a week on a horizontal time line.</summary>
        TimelineWorkWeek,

        /// <summary>A month on a horizontal time line.</summary>
        TimelineMonth,

        /// <summary>The appointments as a list.</summary>
        Agenda,
    }

    /// <summary>
    /// The views the header lets the user switch between; values may be combined.
    /// </summary>
    [Flags]
    public enum SchedulerViews
    {
        /// <summary>No view is offered.</summary>
        Default = 0,

        /// <summary>The day view.</summary>
        Day = 1,

        /// <summary>The week view.</summary>
        Week = 2,

        /// <summary>The work week view.</summary>
        WorkWeek = 4,

        /// <summary>The month view.</summary>
        Month = 8,

        /// <summary>The timeline day view.</summary>
        TimelineDay = 16,

        /// <summary>The timeline week view.</summary>
        TimelineWeek = 32,

        /// <summary>The timeline work week view.</summary>
        TimelineWorkWeek = 64,

        /// <summary>The timeline month view.</summary>
        TimelineMonth = 128,

        /// <summary>The agenda view.</summary>
        Agenda = 256,
    }

    /// <summary>
    /// How the month view shows the appointments of a day.
    /// </summary>
    public enum SchedulerMonthAppointmentDisplayMode
    {
        /// <summary>The appointments are not shown.</summary>
        None,

        /// <summary>Each appointment shows as a dot.</summary>
        Indicator,

        /// <summary>Each appointment shows its subject.</summary>
        Text,
    }

    /// <summary>
    /// The calendar the scheduler counts its dates in.
    /// </summary>
    public enum CalendarType
    {
        /// <summary>The Gregorian calendar.</summary>
        Gregorian,

        /// <summary>The Hebrew calendar.</summary>
        Hebrew,

        /// <summary>The Hijri calendar.</summary>
        Hijri,

        /// <summary>The Persian calendar.</summary>
        Persian,

        /// <summary>The Um Al Qura calendar.</summary>
        UmAlQura,
    }

    /// <summary>
    /// The direction in which the month view moves to the previous and next months.
    /// </summary>
    public enum SchedulerMonthNavigationDirection
    {
        /// <summary>The months move sideways.</summary>
        Horizontal,

        /// <summary>The months move up and down.</summary>
        Vertical,
    }

    /// <summary>
    /// The days of the week; values may be combined.
    /// </summary>
    [Flags]
    public enum SchedulerWeekDays
    {
        /// <summary>No day.</summary>
        None = 0,

        /// <summary>Sunday.</summary>
        Sunday = 1,

        /// <summary>Monday.</summary>
        Monday = 2,

        /// <summary>Tuesday.</summary>
        Tuesday = 4,

        /// <summary>Wednesday.</summary>
        Wednesday = 8,

        /// <summary>Thursday.</summary>
        Thursday = 16,

        /// <summary>Friday.</summary>
        Friday = 32,

        /// <summary>Saturday.</summary>
        Saturday = 64,
    }
}
