/*
 * Exercises the add/edit entry screen and the entry details screen while signed in as a manager.
 * Both use the real TimeClockService and a TimeClockRepository that Repository builds over the
 * session's persisted data. The edit test moves a loaded entry's clock-out 30 minutes later,
 * saves, waits while IsBusy, and reads the entry back from the server to check its logged time and
 * that no dialog appeared. The details test loads an entry through the repository and checks the
 * project, activity and total hours shown.
 */
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using SyreRa.Core.Data;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.TimeClock;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories;
using SyreRa.Core.Repositories.TimeClock;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.Implementations.DisplayConversion;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Location;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.TimeClock;

namespace SyreRa.Tests.Screens.TimeClock;

/// <summary>
/// The add/edit time entry screen with the app's own time clock service and repository against
/// the server stand-in.
/// </summary>
[Collection("CoreInitializer.Container")]
public class TimeEntryEditTests : IAsyncLifetime
{
    private ServerSession _session;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        // These tests sign in as the manager account, unlike the other time clock tests.
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    /// <summary>
    /// Each call builds a new storage layer and repository over the shared session data, with the
    /// local store initialized before the repository is created.
    /// </summary>
    private TimeClockRepository Repository(TimeClockService service)
    {
        var storage = new DataStorageServices(_session.Persisted, Fake<IAppStatusHelper>.Create().Object, _session.Analytics,
            Fake<ILocalDBProxy>.Create().Returns(nameof(ILocalDBProxy.InitializeDatabase), true).Object);
        storage.InitializeLocalDataStoreForUser("key", 1);
        return new TimeClockRepository(service, storage, _session.Analytics);
    }

    [Fact]
    public async Task EditingAnEntrysClockOutChangesItsHoursOnTheServer()
    {
        var service = new TimeClockService(_session.Analytics, _session.Http);
        // The dialog object is kept so the test can assert afterwards that no message dialog was
        // raised during the save.
        var dialog = Fake<IMessageDialogService>.Create();
        var model = new AddEditTimeEntryPageViewModel(service, new DateTimeHelper(), new TimeClockHelper(),
            Fake<IValidationHelper>.Create().Object, _session.Analytics, dialog.Object,
            _session.UserData, Fake<INavigationHelper>.Create().Object, Repository(service));
        var entry = JsonConvert.DeserializeObject<TimeClockEntry>(await service.GetTimeClockEntryDetails(1001));

        // Set first, because the next line reads ClockOutDisplay, which must already hold the
        // entry's clock-out value.
        model.TransferredData = new Tuple<TimeClockEntry, bool, bool>(entry, true, false);
        // Moves the clock-out 30 minutes later. Since the entry is expected to end at 9 hours
        // logged, it held 8.5 hours before the change.
        model.ClockOutValueSelected.Execute(model.ClockOutDisplay.Value.Add(TimeSpan.FromMinutes(30)));
        model.ReasonForChange = "Stayed to finish the clean-up";
        model.UpdateTimeClockEntry.Execute(null);
        // Waits while the save runs and ends once IsBusy turns false, with a 10-second limit.
        for (var waited = 0; model.IsBusy && waited < 10000; waited += 20)
            await Task.Delay(20);

        var stored = JsonConvert.DeserializeObject<TimeClockEntry>(await service.GetTimeClockEntryDetails(1001));
        // LoggedTime is in milliseconds: 9 h = 9 × 3,600,000 = 32,400,000.
        Assert.Equal((int)TimeSpan.FromHours(9).TotalMilliseconds, stored.LoggedTime);
        Assert.Empty(dialog.Calls);
    }

    [Fact]
    public async Task AnEntrysDetailsShowItsProjectAndHours()
    {
        var repository = Repository(new TimeClockService(_session.Analytics, _session.Http));
        var model = new TimeEntryDetailsPageViewModel(Fake<INewLocationHelper>.Create().Object, new DateTimeHelper(), _session.Persisted,
            Fake<IToastHelper>.Create().Object, _session.Analytics, Fake<IMessageDialogService>.Create().Object, _session.UserData,
            Fake<INavigationHelper>.Create().Object, repository);
        // The details view is given the entry as the repository returns it, together with the two
        // flags the view model reads.
        model.TransferredData = new Tuple<TimeClockEntry, bool, bool>(await repository.GetTimeClockEntryDetails(1002), true, true);

        model.Load.Execute(null);
        for (var waited = 0; !model.LoadCompleted && !model.ShowErrorScreen && waited < 10000; waited += 20)
            await Task.Delay(20);

        Assert.True(model.LoadCompleted);
        Assert.Equal("Main Street Office", model.ProjectName);
        Assert.Equal("02 Framing", model.ActivityName);
        // Total hours are shown as h:mm, so a five-hour entry reads 5:00.
        Assert.Equal("5:00", model.TotalHoursDisplay);
    }
}
