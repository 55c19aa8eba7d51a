/*
 * Loads the Entries tab page model over a TimeClockRepository. The repository is built on the
 * session's persisted data and a local database whose only configured call is InitializeDatabase
 * returning true. Each test builds its own storage and repository, runs Load, and polls up to
 * 10000 ms for LoadCompleted or ShowErrorScreen before asserting. The first test moves a server
 * entry to today so it falls in the tab's range. The second sends a filter after ClearData.
 */
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Data;
using SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.TimeClock;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories.TimeClock;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.TimeClock;

namespace SyreRa.Tests.Screens.TimeClock;

/// <summary>
/// The time clock's Entries tab with the app's own repository against the server stand-in.
/// </summary>
[Collection("CoreInitializer.Container")]
public class EntriesListTests : IAsyncLifetime
{
    private ServerSession _session;

    /// <summary>
    /// The container is emptied before sign-in so no service from the previous test in the
    /// collection remains in it.
    /// </summary>
    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("employee@northwind.test", "employee1"));
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task TheEntriesTabListsTheUsersEntry()
    {
        var storage = new DataStorageServices(_session.Persisted, Fake<IAppStatusHelper>.Create().Object, _session.Analytics,
            Fake<ILocalDBProxy>.Create().Returns(nameof(ILocalDBProxy.InitializeDatabase), true).Object);
        storage.InitializeLocalDataStoreForUser("key", 2);
        var service = new TimeClockService(_session.Analytics, _session.Http);
        // Today's entry, so the tab's last 30 days hold it whatever day the test runs.
        var entry = JsonConvert.DeserializeObject<TimeClockEntry>(await service.GetTimeClockEntryDetails(1002));
        // Start and its UTC copy are both set to UTC midnight, and the end one hour later, giving
        // a closed one-hour entry. The update must pass validation for the tab to see it.
        entry.StartTime = entry.StartTimeUtc = DateTime.UtcNow.Date;
        entry.EndTime = DateTime.UtcNow.Date.AddHours(1);
        Assert.False((await service.UpdateTimeClockEntry(entry, "Moved to today", false)).ValidationError);
        var model = new TimeClockEntriesViewModel(Fake<IPermissionsHelper>.Create().Object, new TimeClockRepository(service, storage, _session.Analytics),
            _session.Analytics, _session.UserData, Fake<INavigationHelper>.Create().Object);

        model.Load.Execute(null);
        // Polls every 20 ms for at most 500 rounds; a timeout falls through to the assertions.
        for (var waited = 0; !model.LoadCompleted && !model.ShowErrorScreen && waited < 10000; waited += 20)
            await Task.Delay(20);

        // Rows are grouped by day, so the groups are flattened before looking for the activity
        // label.
        Assert.Contains("02 Framing", model.EntriesDisplayList.SelectMany(day => day).Select(e => e.SecondLabelText));
        Assert.False(model.ShowNoEntriesScreen);
    }

    /// <summary>
    /// A filter chosen after the tab was cleared (its filter reset) becomes the tab's filter.
    /// </summary>
    [Fact]
    public async Task AFilterChosenAfterTheTabWasClearedLoadsTheEntries()
    {
        var storage = new DataStorageServices(_session.Persisted, Fake<IAppStatusHelper>.Create().Object, _session.Analytics,
            Fake<ILocalDBProxy>.Create().Returns(nameof(ILocalDBProxy.InitializeDatabase), true).Object);
        storage.InitializeLocalDataStoreForUser("key", 2);
        var model = new TimeClockEntriesViewModel(Fake<IPermissionsHelper>.Create().Object, new TimeClockRepository(new TimeClockService(_session.Analytics, _session.Http), storage, _session.Analytics),
            _session.Analytics, _session.UserData, Fake<INavigationHelper>.Create().Object);

        // ClearData resets the filter. The filter item sent next, carrying the signed-in user's
        // id, must then be the one Load uses.
        await model.ClearData();
        model.ReceiveData<ITimeClockEntriesFilterPageViewModel>(new SelectableItemDisplayModel { TypeId = _session.UserData.GetUserData().UserId, IsSelected = true });
        model.Load.Execute(null);
        for (var waited = 0; !model.LoadCompleted && !model.ShowErrorScreen && waited < 10000; waited += 20)
            await Task.Delay(20);

        // Both flags are checked because the loop also ends on a timeout with neither set.
        Assert.True(model.LoadCompleted);
        Assert.False(model.ShowErrorScreen);
    }
}
