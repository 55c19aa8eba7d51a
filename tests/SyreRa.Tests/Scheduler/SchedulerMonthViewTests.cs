/*
 * Builds a Syncfusion SfScheduler in month view, measures it at 350 by 500 and checks what its
 * visual tree holds. The checks cover day cells found by AutomationId, the labels and indicator
 * ellipses in them, and how taps reach TappedCommand. Taps are raised by invoking the non-public
 * SendTapped of the cell's TapGestureRecognizer through reflection. Several tests change a
 * property after measuring and query the tree again with no second Measure call. The last test
 * cuts the SfScheduler element out of the schedule calendar page XAML, replaces its page-level
 * resources with plain values and loads it against CalendarModel.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.Scheduler;

namespace SyreRa.Tests.Scheduler;

public class SchedulerMonthViewTests
{
    /// <summary>
    /// MonthScheduler's AppointmentMapping names these properties as strings, so renaming one here
    /// must be matched there.
    /// </summary>
    public class ScheduleItem
    {
        public string EventName { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public Brush Background { get; set; }
    }

    /// <summary>
    /// Looked up once by name. It is invoked with the cell as sender and a null second argument to
    /// raise a tap with no screen.
    /// </summary>
    static readonly MethodInfo SendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic);

    // Set up as the app's schedule calendar page sets it up, with its property names.
    static SfScheduler MonthScheduler(DateTime displayDate, IEnumerable<object> items)
    {
        // Called before the scheduler is created, as the XAML test also does.
        TestDispatcher.Install();
        var scheduler = new SfScheduler
        {
            View = SchedulerView.Month,
            DisplayDate = displayDate,
            AppointmentMapping = new SchedulerAppointmentMapping { Subject = "EventName", StartTime = "From", EndTime = "To", Background = "Background" },
            AppointmentsSource = new ObservableCollection<object>(items),
        };
        // Text mode puts the subject in the day cell as a label, which the Texts checks read.
        scheduler.MonthView.AppointmentDisplayMode = SchedulerMonthAppointmentDisplayMode.Text;
        // The tests look up cells right after this call, so they depend on Measure laying out the
        // month grid.
        scheduler.Measure(350, 500);
        return scheduler;
    }

    /// <summary>
    /// Depth-first walk in which each child comes before its own descendants. The day-name check
    /// relies on this order to find the weekday labels as the first seven.
    /// </summary>
    static IEnumerable<Element> Descendants(Element element) =>
        ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().SelectMany(child => Descendants(child).Prepend(child));

    /// <summary>
    /// Matches the date in the AutomationId, so 12 March 2026 gives SchedulerCell_2026-03-12.
    /// Single throws if no shown cell has that date or two do.
    /// </summary>
    static Border Cell(SfScheduler scheduler, DateTime date) =>
        Descendants(scheduler).OfType<Border>().Single(cell => cell.AutomationId == "SchedulerCell_" + date.ToString("yyyy-MM-dd"));

    /// <summary>
    /// Label texts in walk order, so a day cell lists its day number first.
    /// </summary>
    static List<string> Texts(Element element) => Descendants(element).OfType<Label>().Select(label => label.Text).ToList();

    [Fact]
    public void Month_shows_the_item_on_its_day_and_a_tap_gives_that_date_to_TappedCommand()
    {
        var item = new ScheduleItem { EventName = "Pour slab", From = new DateTime(2026, 3, 12, 8, 0, 0), To = new DateTime(2026, 3, 12, 10, 0, 0), Background = Brush.Red };
        var scheduler = MonthScheduler(new DateTime(2026, 3, 10), new object[] { item });
        SchedulerTappedEventArgs tapped = null;
        // The command keeps the last tap's arguments; tapped stays null if no tap arrives.
        scheduler.TappedCommand = new Command<SchedulerTappedEventArgs>(args => tapped = args);

        // March 2026 starts on a Sunday: six weeks from 1 March, with the day names above.
        Assert.Equal(new[] { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" }, Descendants(scheduler).OfType<Label>().Take(7).Select(label => label.Text));
        // The cell holds exactly the day number, then the subject.
        Assert.Equal(new[] { "12", "Pour slab" }, Texts(Cell(scheduler, new DateTime(2026, 3, 12))));
        Assert.DoesNotContain("Pour slab", Texts(Cell(scheduler, new DateTime(2026, 3, 13))));

        var cell = Cell(scheduler, new DateTime(2026, 3, 12));
        SendTapped.Invoke(cell.GestureRecognizers.OfType<TapGestureRecognizer>().Single(), new object[] { cell, null });

        // The tap gives the cell's date at midnight and the single item on it, and it also moves
        // SelectedDate.
        Assert.Equal(new DateTime(2026, 3, 12), tapped.Date);
        Assert.Same(item, Assert.Single(tapped.Appointments));
        Assert.Equal(new DateTime(2026, 3, 12), scheduler.SelectedDate);
    }

    [Fact]
    public void Indicator_mode_shows_one_dot_a_day_for_an_item_that_runs_over_days()
    {
        // The item runs from 9:00 on 3 March to midnight on 5 March.
        var item = new ScheduleItem { EventName = "Framing", From = new DateTime(2026, 3, 3, 9, 0, 0), To = new DateTime(2026, 3, 5, 0, 0, 0), Background = Brush.Blue };
        var scheduler = MonthScheduler(new DateTime(2026, 3, 1), new object[] { item });

        // Switched after the first measure, so the checks below see the tree rebuilt for indicator
        // mode.
        scheduler.MonthView.AppointmentDisplayMode = SchedulerMonthAppointmentDisplayMode.Indicator;

        // It ends at midnight, so 5 March is free.
        foreach (var day in new[] { 3, 4 })
        {
            var cell = Cell(scheduler, new DateTime(2026, 3, day));
            // Each covered day gets exactly one ellipse, filled with the item's Background, and no
            // subject text.
            Assert.Equal(Brush.Blue, Assert.Single(Descendants(cell).OfType<Ellipse>()).Fill);
            Assert.DoesNotContain("Framing", Texts(cell));
        }

        Assert.Empty(Descendants(Cell(scheduler, new DateTime(2026, 3, 5))).OfType<Ellipse>());
    }

    [Fact]
    public void Recurring_appointment_shows_on_each_occurrence_in_the_month()
    {
        // The weekly rule on Monday and Wednesday with COUNT=3, starting Monday 2 March, yields 2,
        // 4 and 9 March.
        var pattern = new SchedulerAppointment
        {
            Subject = "Site visit",
            StartTime = new DateTime(2026, 3, 2, 9, 0, 0),
            EndTime = new DateTime(2026, 3, 2, 10, 0, 0),
            RecurrenceRule = "FREQ=WEEKLY;BYDAY=MO,WE;COUNT=3",
        };
        var scheduler = MonthScheduler(new DateTime(2026, 3, 1), new object[] { pattern });

        // Looks up every March day; a day missing from the grid would make Cell throw.
        var days = Enumerable.Range(1, 31).Where(day => Texts(Cell(scheduler, new DateTime(2026, 3, day))).Contains("Site visit"));

        Assert.Equal(new[] { 2, 4, 9 }, days);
    }

    [Fact]
    public void Leading_days_take_their_style_and_days_before_the_minimum_take_no_tap()
    {
        var scheduler = MonthScheduler(new DateTime(2026, 4, 15), Array.Empty<object>());
        // Leading days are the previous month's days shown before 1 April.
        scheduler.MonthView.CellStyle = new SchedulerMonthCellStyle { LeadingMonthTextStyle = new SchedulerTextStyle { TextColor = Colors.Gray } };

        // April 2026 starts on a Wednesday, so 29 March leads the month.
        Assert.Equal(Colors.Gray, Descendants(Cell(scheduler, new DateTime(2026, 3, 29))).OfType<Label>().Single().TextColor);

        // Set after measuring. Days before 2 April lose their tap recognizer, and the minimum day
        // itself keeps one.
        scheduler.MinimumDateTime = new DateTime(2026, 4, 2);

        Assert.Empty(Cell(scheduler, new DateTime(2026, 4, 1)).GestureRecognizers);
        Assert.Single(Cell(scheduler, new DateTime(2026, 4, 2)).GestureRecognizers);
    }

    [Fact]
    public void A_header_hidden_by_zero_height_settings_comes_back_with_new_settings()
    {
        var scheduler = MonthScheduler(new DateTime(2026, 3, 10), Array.Empty<object>());
        // The header names the month on its date picker button.
        List<string> HeaderTexts() => Descendants(scheduler).OfType<Button>().Select(button => button.Text).Where(text => text == "March 2026").ToList();
        Assert.Single(HeaderTexts());

        // A zero-height header drops its month button from the tree.
        scheduler.HeaderView = new SchedulerHeaderView { Height = 0 };
        Assert.Empty(HeaderTexts());

        // A new header with nonzero height must bring the button back.
        scheduler.HeaderView = new SchedulerHeaderView { Height = 50 };

        Assert.Single(HeaderTexts());
    }

    /// <summary>
    /// The page XAML binds the scheduler to these properties by name in the last test. The defaults
    /// show 10 March 2026 within a range from 2016 to 2027.
    /// </summary>
    public class CalendarModel
    {
        public DateTime InitialCalendarDateDisplay { get; set; } = new DateTime(2026, 3, 10);
        public DateTime MinimumDateTime { get; set; } = new DateTime(2016, 3, 10);
        public DateTime MaximumDateTime { get; set; } = new DateTime(2027, 3, 10);
        public DateTime SelectedDate { get; set; } = new DateTime(2026, 3, 10);
        public ObservableCollection<ScheduleItem> ScheduleTaskItemsList { get; set; } = new();
        public SchedulerMonthAppointmentDisplayMode DisplayMode { get; set; } = SchedulerMonthAppointmentDisplayMode.Text;
        public Command<SchedulerTappedEventArgs> ShouldShowAgendaView { get; set; }
    }

    [Fact]
    public void Agenda_all_day_rows_get_half_the_height_of_timed_rows()
    {
        // Reads a non-public static helper by name. If it is not found, height is null and Invoke
        // throws.
        var height = typeof(SfScheduler).Assembly.GetType("Syncfusion.Maui.Scheduler.AgendaViewHelper")
            .GetMethod("GetAgendaAllDayAppointmentHeight", BindingFlags.Static | BindingFlags.NonPublic);

        // True gives 25, half of the 50 that false gives.
        Assert.Equal(25f, height.Invoke(null, new object[] { true }));
        Assert.Equal(50f, height.Invoke(null, new object[] { false }));
    }

    [Fact]
    public void The_schedule_calendar_page_scheduler_xaml_binds_to_its_model()
    {
        TestDispatcher.Install();
        // The SfScheduler element of the app's page, with its page-level resources put in plainly.
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up from the test output folder to the one holding SyreRa.slnx. If none is found,
        // root becomes null and the loop throws.
        while (!File.Exists(System.IO.Path.Combine(root.FullName, "SyreRa.slnx")))
            root = root.Parent;
        var page = File.ReadAllText(System.IO.Path.Combine(root.FullName, "003_SyreRaUI/src/Pages/MainTabs/Projects/Schedule/ScheduleCalendarPage.xaml"));
        // Slices from the first SfScheduler opening tag to the end of its closing tag.
        var start = page.IndexOf("<scheduler:SfScheduler");
        var end = page.IndexOf("</scheduler:SfScheduler>") + "</scheduler:SfScheduler>".Length;
        // Page resources do not exist in this standalone load, so the header template becomes null
        // and the two colors become named colors.
        var element = page[start..end].Replace("{StaticResource HeaderTemplate}", "{x:Null}").Replace("{DynamicResource PrimaryBlue}", "Blue").Replace("{DynamicResource Color20}", "Gray");
        // The wrapper declares the MAUI, XAML and Syncfusion namespaces that the element's
        // prefixes use.
        var xaml = "<ContentView xmlns=\"http://schemas.microsoft.com/dotnet/2021/maui\" xmlns:x=\"http://schemas.microsoft.com/winfx/2009/xaml\" xmlns:scheduler=\"http://schemas.syncfusion.com/maui\">" + element + "</ContentView>";
        DateTime? tappedDate = null;
        // The command records the tapped date in place of the page's agenda handler.
        var model = new CalendarModel { ShouldShowAgendaView = new Command<SchedulerTappedEventArgs>(args => tappedDate = args.Date) };
        model.ScheduleTaskItemsList.Add(new ScheduleItem { EventName = "Inspection", From = new DateTime(2026, 3, 20, 9, 0, 0), To = new DateTime(2026, 3, 20, 10, 0, 0), Background = Brush.Green });

        // LoadFromXaml fills a ContentView that already has the model as its BindingContext, so
        // the bindings resolve against CalendarModel.
        var scheduler = (SfScheduler)new ContentView { BindingContext = model }.LoadFromXaml(xaml).Content;
        scheduler.Measure(350, 500);

        // Text is the model's default DisplayMode.
        Assert.Equal(SchedulerMonthAppointmentDisplayMode.Text, scheduler.MonthView.AppointmentDisplayMode);
        var cell = Cell(scheduler, new DateTime(2026, 3, 20));
        Assert.Contains("Inspection", Texts(cell));
        SendTapped.Invoke(cell.GestureRecognizers.OfType<TapGestureRecognizer>().Single(), new object[] { cell, null });
        // A tap on the cell reaches the command held by the model, carrying that day's date.
        Assert.Equal(new DateTime(2026, 3, 20), tappedDate);
    }
}
