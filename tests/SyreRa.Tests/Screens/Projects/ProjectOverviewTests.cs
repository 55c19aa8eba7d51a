using FFImageLoading;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Data;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories;
using SyreRa.Core.Repositories.Projects;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.Tests.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects;
using SyreRa.UI.Pages.MainTabs.Projects.Schedule;

namespace SyreRa.Tests.Screens.Projects;

/// <summary>
/// A project's overview with the app's own repositories against the server stand-in.
/// </summary>
[Collection("CoreInitializer.Container")]
public class ProjectOverviewTests : IAsyncLifetime
{
    private ServerSession _session;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task TheOverviewShowsTheProjectsMenu()
    {
        var storage = new DataStorageServices(_session.Persisted, Fake<IAppStatusHelper>.Create().Object, _session.Analytics,
            Fake<ILocalDBProxy>.Create().Returns(nameof(ILocalDBProxy.InitializeDatabase), true).Object);
        storage.InitializeLocalDataStoreForUser("key", 1);
        var repository = new ProjectServiceRepository(new ProjectClientService(_session.Http), storage, _session.UserData);
        var projects = await repository.GetProjectsForUser(0, []);
        var current = new CurrentProjectHelper();
        var an = Fake<IAnalyticsService>.Create();
        var model = new ProjectOverviewPageViewModel(_session.Persisted, new ProjectFinancialsHelper(), repository,
            Fake<IImageService>.Create().Object, new FeatureHelper(new FeatureService(_session.Http), _session.Analytics), current,
            an.Object, Fake<IMessageDialogService>.Create().Object, _session.UserData, Fake<INavigationHelper>.Create().Object);
        model.TransferredData = new ProjectOverviewDataTransfer { ProjectBasicInfo = projects.First(p => p.ProjectId == 101), UserHasMultipleProjects = true };

        model.Load.Execute(null);
        for (var waited = 0; !model.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);

        Assert.Contains("Change Orders", model.MenuItems.Select(m => m.Name));
        Assert.Equal(101, current.ProjectId);
        Assert.Equal("Change Order", current.ProjectChangeOrderSingularName);
    }
}

/// <summary>
/// A project's overview on the phone stand-in against the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class ProjectOverviewPhoneTests : IAsyncLifetime
{
    private PhoneSession _session;

    // Lakeside Remodel has a warranty item due in a month.
    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("project-overview", data => data.Replace(
        "{ \"AssigneeId\": 4,", "{ \"AssigneeId\": 2, \"AssigneeUserType\": \"Contractor\", \"Item\": { \"ItemId\": 1401, \"ItemName\": \"Loose cabinet door\", " +
        $"\"ProjectId\": 101, \"TaskItemType\": \"WarrantyItem\", \"FinishDate\": \"{DateTime.UtcNow.AddDays(30):yyyy-MM-dd}\" }} }}, {{ \"AssigneeId\": 4,"));

    public async Task DisposeAsync() => await _session.DisposeAsync();

    /// <summary>
    /// The contractor's users see the upcoming warranty items counted, and their schedule opens on
    /// the calendar the first time.
    /// </summary>
    [Fact]
    public void TheManagersWarrantyCountsUpcomingItemsAndTheScheduleOpensOnTheCalendar()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        Assert.Contains("Warranty / 1", _session.Until("Warranty / 1"));

        _session.Act("tap Schedule / 1");
        Assert.IsType<ScheduleCalendarPage>(_session.Phone.CurrentPage);
    }
}
