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

    public async Task InitializeAsync() => _session = await Start();

    // Lakeside Remodel has a warranty item due in a month and one late, Erik's to-do due in two days and one late.
    private static Task<PhoneSession> Start() => PhoneSession.StartAsync("project-overview", data => data
        .Replace("{ \"AssigneeId\": 4,", WorkItem(1401, "WarrantyItem", 30) + WorkItem(1402, "WarrantyItem", -3) + WorkItem(1303, "ToDo", -3) + "{ \"AssigneeId\": 4,")
        .Replace("2026-12-16T00:00:00", $"{DateTime.UtcNow.AddDays(2):yyyy-MM-dd}"));

    private static string WorkItem(int id, string type, int days) => "{ \"AssigneeId\": 2, \"AssigneeUserType\": \"Contractor\", \"Item\": { " +
        $"\"ItemId\": {id}, \"ItemName\": \"Item {id}\", \"ProjectId\": 101, \"TaskItemType\": \"{type}\", \"FinishDate\": \"{DateTime.UtcNow.AddDays(days):yyyy-MM-dd}\" }} }}, ";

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

        _session.Act("tap Schedule /");
        Assert.IsType<ScheduleCalendarPage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// To-Do's and Warranty count their upcoming and late items for the manager; the client's
    /// Warranty counts the late one (none is marked as needing the client's verification).
    /// </summary>
    [Fact]
    public async Task ToDosAndWarrantyCountUpcomingAndLateItems()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        var manager = _session.Until("To-Do's / 1 / 1", "Warranty / 1 / 1");
        Assert.Contains("To-Do's / 1 / 1", manager);
        Assert.Contains("Warranty / 1 / 1", manager);

        await _session.DisposeAsync();
        _session = await Start();
        _session.SignIn("client@example.test", "client1");
        var client = _session.Until("To-Do's / 1 / 1", "Warranty / 1");
        Assert.Contains("Warranty / 1", client);
        Assert.DoesNotContain("Warranty / 1 / 1", client);
    }

    /// <summary>
    /// A phase filter that matches no project shows No results found instead of the projects of
    /// the previous filter.
    /// </summary>
    [Fact]
    public void AFilterMatchingNoProjectShowsNoResultsWithoutThePreviousProjects()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Projects", "tap Filter", "tap Prospect", "tap Active", "back");
        var screen = _session.Until("No results found");
        Assert.Contains("No results found", screen);
        Assert.DoesNotContain("Lakeside Remodel", screen);
    }

    /// <summary>
    /// The Projects tab stays at the next start when the list's phases match no project, so the
    /// manager can change the filter back.
    /// </summary>
    [Fact]
    public async Task TheProjectsTabStaysWhenTheFilterMatchesNoProject()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Filter", "tap Prospect", "tap Active", "back");
        _session.Until("No results found");
        await _session.RestartAsync();
        Assert.Contains("[1] *Projects*", _session.Until("No results found"));
    }

    /// <summary>
    /// A client with two projects keeps her tabs at the next start when the list's phases match
    /// neither, so she can change the filter back.
    /// </summary>
    [Fact]
    public async Task AClientsTabsStayWhenTheFilterMatchesNeitherOfHerProjects()
    {
        Func<string, string> twoProjects = data => data.Replace("\"ProjectIds\": [ 101 ]", "\"ProjectIds\": [ 101, 102 ]");
        await _session.DisposeAsync();
        _session = await PhoneSession.StartAsync("project-overview", twoProjects);
        _session.SignIn("client@example.test", "client1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Filter", "tap Warranty", "tap Active", "back");
        _session.Until("No results found");
        await _session.RestartAsync(twoProjects);
        Assert.Contains("[1] *Projects* | [2] Inbox | [3] Settings", _session.Until("No results found"));
    }

    /// <summary>
    /// A partner signing in after the manager picked a project group reads only the phases in the
    /// Projects filter, without the builder's groups.
    /// </summary>
    [Fact]
    public void APartnerAfterTheManagersGroupFilterReadsNoGroups()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Filter");
        _session.Until("Residential");
        _session.Act("tap Residential", "back", "tap More", "tap Sign out", "type Email = partner@example.test", "type Password = partner1", "tap Sign In");
        _session.Until("Main Street Office / 400 Main Street");
        _session.Act("tap Filter");
        var filter = _session.Until("Warranty");
        Assert.Contains("Warranty", filter);
        Assert.DoesNotContain("Residential", filter);
    }
}
