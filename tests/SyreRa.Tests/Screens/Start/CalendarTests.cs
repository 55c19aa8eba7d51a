/*
 * Checks the calendar view model's date rule in memory, without a server. The constructor
 * registers a navigation helper whose CurrentPage answers with a new ContentPage. Open builds the
 * page for a task of three work days and records every FinishedSelectingDate payload. Each test
 * then checks that exactly one payload was raised.
 */
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Initializers;
using SyreRa.Tests.Core;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Shared;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.ViewModels;

namespace SyreRa.Tests.Screens.Start;

/// <summary>
/// The calendar page's rule: a task's dates move over work days only (the project's work week
/// without its holidays), a new start keeping the task's length.
/// </summary>
[Collection("CoreInitializer.Container")]
public class CalendarTests
{
    /// <summary>
    /// Every FinishedSelectingDate payload, in the order the events were raised.
    /// </summary>
    private readonly List<(bool, DateTime?, DateTime?, int)> _reported = [];

    public CalendarTests()
    {
        var navigation = Fake<INavigationHelper>.Create().On("get_" + nameof(INavigationHelper.CurrentPage), _ => new ContentPage());
        CoreInitializer.Container = new ServiceCollection().AddSingleton(navigation.Object).BuildServiceProvider();
    }

    private CalendarPageViewModel Open(bool pickingStart)
    {
        // Mon 7 to Wed 9 December 2026; Monday to Friday; Tuesday the 15th is a holiday.
        var model = new CalendarPageViewModel(new CalendarPageDataTransfer
        {
            StartDate = new DateTime(2026, 12, 7), FinishDate = new DateTime(2026, 12, 9), SelectedDate = new DateTime(2026, 12, 7),
            AllowedDayOfWeeks = [DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday],
            Holidays = [new DateTime(2026, 12, 15)], SelectedDateTextFormat = "yyyy-MM-dd"
        }) { IsStartDateSelectionInProgress = pickingStart };
        // The handler is attached before Load, so any event raised while loading is recorded too.
        model.FinishedSelectingDate += (_, e) => _reported.Add(e);
        model.Load.Execute(null);
        return model;
    }

    [Fact]
    public void ANewStartKeepsTheTasksWorkDaysSkippingTheHoliday()
    {
        var model = Open(pickingStart: true);
        // On load, the task's three work days, Monday to Wednesday, are marked.
        Assert.Equal(3, model.SpecialDatesDates.Count);

        // Moving the start to the following Monday keeps three work days. Monday counts, Tuesday
        // is a holiday and is skipped, then Wednesday and Thursday count, so the finish lands on
        // Thursday.
        model.DateSelected.Execute(new DateTime(2026, 12, 14));
        model.SaveDateSelected.Execute(null);

        Assert.Equal([new DateTime(2026, 12, 14), new DateTime(2026, 12, 16), new DateTime(2026, 12, 17)], model.SpecialDatesDates);
        // The selected date text uses the "yyyy-MM-dd" format passed in the data.
        Assert.Equal("2026-12-14", model.SelectedDateText);
        Assert.Equal((true, new DateTime(2026, 12, 14), new DateTime(2026, 12, 17), 3), _reported.Single());
    }

    [Fact]
    public void ANewFinishCountsTheWorkDaysFromTheStartAndReportsThePickedDate()
    {
        var model = Open(pickingStart: false);

        // The following Monday is picked as the finish, and work days are counted from the
        // original Monday start. The five weekdays of the first week plus the picked Monday make
        // six, with the weekend left out.
        model.DateSelected.Execute(new DateTime(2026, 12, 14));
        model.SaveDateSelected.Execute(null);

        Assert.Equal(6, model.SpecialDatesDates.Count);
        // The payload carries the picked date in both date slots, together with the count of six.
        Assert.Equal((false, new DateTime(2026, 12, 14), new DateTime(2026, 12, 14), 6), _reported.Single());
    }
}
