/*
 * Drives the time clock's Clock and Entries page models end to end against the session's server.
 * The clock tests build the Clock tab through OpenAsync over a TimeClockRepository. Its persisted
 * data lives in the _stored dictionary and its local documents in an in-memory dictionary.
 * OpenAsync also registers the repository and persisted wrapper in the static
 * CoreInitializer.Container, so later code in the same test that resolves them gets those
 * instances. The _offline flag feeds the app-status check, so a test can move clock-ins to the
 * local queue and back. WaitAsync polls page-model flags after each command so assertions see the
 * finished state.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.BackgroundServices.TimeClock;
using SyreRa.Core.Data;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.TimeClock;
using SyreRa.Core.Entities.Responses.TimeClock;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories;
using SyreRa.Core.Repositories.TimeClock;
using SyreRa.Core.Services;
using SyreRa.Host;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Implementations.DisplayConversion;
using SyreRa.UI.Entities.Implementations.Location;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DisplayConversion;
using SyreRa.UI.Entities.Interfaces.Location;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Mapping;
using SyreRa.UI.Entities.PageModels.MainTabs.TimeClock;

namespace SyreRa.Tests.Screens.TimeClock;

/// <summary>
/// The time clock's Clock tab with the app's own repository against the server stand-in.
/// </summary>
[Collection("CoreInitializer.Container")]
public class ClockTabTests : IAsyncLifetime
{
    private ServerSession _session;

    /// <summary>
    /// Runs before each test. The container is emptied before sign-in so no service registered by
    /// the previous test in the collection is left in it. A failed sign-in stops the test here
    /// rather than at a later server call.
    /// </summary>
    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("employee@northwind.test", "employee1"));
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    /// <summary>
    /// Polls the condition every 20 ms and gives up silently after 10000 ms, which is 500 polls. It
    /// never throws, so on a timeout the caller's next assertion is what fails.
    /// </summary>
    private static async Task WaitAsync(Func<bool> done)
    {
        for (var waited = 0; !done() && waited < 10000; waited += 20)
            await Task.Delay(20);
    }

    /// <summary>
    /// Read by the IsOffline getter handler built in OpenAsync, so setting it changes the storage's
    /// view of connectivity while the tab is open.
    /// </summary>
    private bool _offline;
    /// <summary>
    /// Holds the tab's persisted data, with both offline flags starting true. A test can write a
    /// key here for the tab to read later, as the clock-out test does with LastSavedNotes.
    /// </summary>
    private readonly Dictionary<string, object> _stored = new() { ["IsOfflineStorageEnabled"] = true, ["IsOfflineTimeClockEnabled"] = true };
    private TimeClockService _service;
    private TimeClockRepository _repository;

    /// <summary>
    /// The Clock tab as the app builds it, over the stored time clock data and a new local store.
    /// </summary>
    private async Task<NewTimeClockViewModel> OpenAsync(IDateTimeHelper dateTimeHelper = null)
    {
        // The tab re-reads the stored time clock data before clocking in.
        var stored = _stored;
        // Each handler maps a persisted-data call onto the _stored dictionary, using args[1] as
        // the default when a key is missing.
        var persisted = Fake<IPersistedDataWrapper>.Create()
            .On(nameof(IPersistedDataWrapper.GetObject), args => stored.GetValueOrDefault((string)args[0], args[1]))
            .On(nameof(IPersistedDataWrapper.PersistObject), args => { stored[(string)args[0]] = args[1]; return true; })
            .On(nameof(IPersistedDataWrapper.GetValueOrDefault), args => stored.GetValueOrDefault((string)args[0], args[1]))
            .On(nameof(IPersistedDataWrapper.PersistValue), args => { stored[(string)args[0]] = args[1]; return true; })
            .On(nameof(IPersistedDataWrapper.Contains), args => stored.ContainsKey((string)args[0]))
            .On(nameof(IPersistedDataWrapper.RemoveValue), args => stored.Remove((string)args[0])).Object;
        // Local documents are keyed by the first two arguments joined with a slash, so "entries"
        // and "1" give the key "entries/1".
        var local = new Dictionary<string, string>();
        var storage = new DataStorageServices(persisted, Fake<IAppStatusHelper>.Create().On("get_" + nameof(IAppStatusHelper.IsOffline), _ => _offline).Object, _session.Analytics,
            Fake<ILocalDBProxy>.Create().Returns(nameof(ILocalDBProxy.InitializeDatabase), true)
                .On(nameof(ILocalDBProxy.SetString), args => local[args[0] + "/" + args[1]] = (string)args[2])
                .On(nameof(ILocalDBProxy.GetString), args => local.GetValueOrDefault(args[0] + "/" + args[1]))
                .On(nameof(ILocalDBProxy.CheckIfDocumentExists), args => local.ContainsKey(args[0] + "/" + args[1])).Object);
        storage.InitializeLocalDataStoreForUser("key", 2);
        _service = new TimeClockService(_session.Analytics, _session.Http);
        var automap = new Automap();
        automap.Initialize(new MapperConfigurationExpression());
        _repository = new TimeClockRepository(_service, storage, _session.Analytics);
        // Replaces the container so later code that resolves ITimeClockRepository or
        // IPersistedDataWrapper gets these same instances, such as the details page and the job
        // wiring below.
        CoreInitializer.Container = new ServiceCollection().AddSingleton<ITimeClockRepository>(_repository).AddSingleton(persisted).BuildServiceProvider();
        var model = new NewTimeClockViewModel(Fake<INewLocationHelper>.Create().Object, persisted, new TimeClockHelper(),
            dateTimeHelper ?? new DateTimeHelper(), Fake<IToastHelper>.Create().Object, _session.Device, _session.Analytics,
            Fake<IMessageDialogService>.Create().Object, _session.UserData, Fake<INavigationHelper>.Create().Object, automap.Mapper,
            _repository);

        model.Load.Execute(null);
        // Load must finish before the activity is chosen. The clock-in view shows there is no open
        // entry for this user at the start.
        await WaitAsync(() => model.LoadCompleted || model.ShowErrorScreen);
        Assert.True(model.ShowClockInView);
        // The activity's TypeId 11 is what the server later reports as the open entry's
        // CostCodeId.
        model.ReceiveData<ITimeClockSelectableItemsPageViewModel>(Tuple.Create(TimeClockSelectableItemType.Activity,
            new SelectableItemDisplayModel { TypeId = 11, Description = "02 Framing" }));
        return model;
    }

    /// <summary>
    /// A map with no pins centres on the default city, New York (the longitude took the latitude).
    /// </summary>
    [Fact]
    public void AMapWithNoPinsCentresOnTheDefaultCity()
    {
        // Both location helpers are asked for the region of an empty pin list and must agree on
        // the same centre.
        var centres = new[] { new NewLocationHelper(null).GetVisibleRegion([]), new LocationHelper(null, null).GetVisibleRegion([]) }
            .Select(region => (region.Center.Latitude, region.Center.Longitude));

        Assert.All(centres, centre => Assert.Equal((40.713276, -74.005974), centre));
    }

    /// <summary>
    /// CurrentEntry is null when the user has no open entry, which the tests use to tell a
    /// clocked-in server from a clocked-out one.
    /// </summary>
    private async Task<TimeClockEntry> OpenEntryOnServerAsync() =>
        JsonConvert.DeserializeObject<TimeClockData>(await _service.GetTimeClockData()).CurrentEntry;

    [Fact]
    public async Task ClockingInWithAChosenActivityAndOutClosesTheEntryOnTheServer()
    {
        var model = await OpenAsync();
        model.ClockIn.Execute(null);
        await WaitAsync(() => model.ShowClockOutView);

        var entryId = (await OpenEntryOnServerAsync()).TimeEntryId.Value;
        // Written straight into _stored before ClockOut so the clock-out takes it as the entry's
        // note, which the details page checks below.
        _stored["LastSavedNotes"] = "Framed the east wall";
        model.ClockOut.Execute(null);
        await WaitAsync(() => model.ShowClockInView);
        Assert.Null(await OpenEntryOnServerAsync());

        // The Entries tab lists it, and its details show the activity and the clock-out notes.
        var entries = new TimeClockEntriesViewModel(Fake<IPermissionsHelper>.Create().Object, _repository, _session.Analytics,
            _session.UserData, Fake<INavigationHelper>.Create().Object);
        entries.Load.Execute(null);
        await WaitAsync(() => entries.LoadCompleted || entries.ShowErrorScreen);
        Assert.Contains("02 Framing", entries.EntriesDisplayList.SelectMany(day => day).Select(e => e.SecondLabelText));
        // The persisted wrapper comes from the container set up in OpenAsync, so the details page
        // sees the same _stored data.
        var details = new TimeEntryDetailsPageViewModel(Fake<INewLocationHelper>.Create().Object, new DateTimeHelper(),
            CoreInitializer.Container.GetService<IPersistedDataWrapper>(), Fake<IToastHelper>.Create().Object, _session.Analytics,
            Fake<IMessageDialogService>.Create().Object, _session.UserData, Fake<INavigationHelper>.Create().Object, _repository)
        {
            TransferredData = new Tuple<TimeClockEntry, bool, bool>(await _repository.GetTimeClockEntryDetails(entryId), false, true)
        };
        details.Load.Execute(null);
        await WaitAsync(() => details.LoadCompleted || details.ShowErrorScreen);
        Assert.Equal(("02 Framing", "Framed the east wall"), (details.ActivityName, details.Note));
    }

    /// <summary>
    /// The background job is scheduled at the start (the main tabs' StartAll); a clock-in made
    /// offline waits in the local queue until the phone's alarm runs the job.
    /// </summary>
    [Fact]
    public async Task AClockInMadeOfflineIsSentWhenTheJobRuns()
    {
        var model = await OpenAsync();
        var job = new HostBackgroundJobService(new CommonJobService());
        // StartAll schedules the job through the queue messaging service, which takes the
        // persisted wrapper registered by OpenAsync.
        new SyreRaJobManager(new TimeClockQueueMessagingService(CoreInitializer.Container.GetService<IPersistedDataWrapper>(), job)).StartAll();
        Assert.True(job.IsScheduled);

        // Both the flag and the broadcast are set: storage reads the flag, and the broadcast goes
        // to the tab itself.
        _offline = true;
        await model.ReceiveBroadcast("Offline");
        model.ClockIn.Execute(null);
        await WaitAsync(() => model.ShowClockOutView);
        Assert.Null(await OpenEntryOnServerAsync());
        Assert.Equal(QueueMessageStatus.Pending, (await _repository.GetSavedTimeClockQueuedMessages()).Single().Status);

        _offline = false;
        await model.ReceiveBroadcast("Online");
        // Running the job sends the single queued message. The server then holds an open entry
        // with cost code 11 from the activity chosen in OpenAsync. The same message is marked Sent
        // rather than removed.
        await job.Ring();

        Assert.Equal(11, (await OpenEntryOnServerAsync()).CostCodeId);
        Assert.Equal(QueueMessageStatus.Sent, (await _repository.GetSavedTimeClockQueuedMessages()).Single().Status);
    }

    /// <summary>
    /// While clocked in, the entry's timer runs (every second); clocking out stops it.
    /// </summary>
    [Fact]
    public async Task TheEntrysTimerRunsWhileClockedIn()
    {
        var ticks = 0;
        // Counts calls to the hours formatter as timer ticks. Interlocked and Volatile are used
        // because the timer may update the count from a thread other than the test's.
        var clock = Fake<IDateTimeHelper>.Create().On(nameof(IDateTimeHelper.GetLoggedTimeClockFormattedHoursHoursAndMinutes),
            _ => { Interlocked.Increment(ref ticks); return "00:00"; });
        var model = await OpenAsync(clock.Object);
        model.ClockIn.Execute(null);
        await WaitAsync(() => Volatile.Read(ref ticks) >= 3);
        Assert.True(ticks >= 3);

        model.ClockOut.Execute(null);
        await WaitAsync(() => model.ShowClockInView);
        var stopped = Volatile.Read(ref ticks);
        // 1500 ms is longer than one tick period, so a timer still running would raise the count.
        await Task.Delay(1500);
        Assert.Equal(stopped, Volatile.Read(ref ticks));
    }
}
