/*
 * Checks a project's info screen in two ways. NewProjectInfoTests builds the view model with the
 * real ProjectServiceRepository, which combines a client service over HTTP with
 * DataStorageServices over the session's persisted store, and it asserts the address, map pin and
 * milestone the page derives. NewProjectInfoPhoneTests drives a fresh phone session by taps,
 * signed in as either the client or the manager. The first class shares the static container
 * collection because it replaces CoreInitializer.Container. The second class shares the
 * start-tests collection.
 */
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Data;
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
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// A project's info screen with the app's project repository against the server stand-in.
/// </summary>
[Collection("CoreInitializer.Container")]
public class NewProjectInfoTests : IAsyncLifetime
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
    public async Task TheProjectsInfoShowsItsAddressAndMilestonesFromTheServer()
    {
        // The faked local database proxy answers true to InitializeDatabase, so storage
        // initialization succeeds without any database behind it.
        var storage = new DataStorageServices(_session.Persisted, Fake<IAppStatusHelper>.Create().Object, _session.Analytics,
            Fake<ILocalDBProxy>.Create().Returns(nameof(ILocalDBProxy.InitializeDatabase), true).Object);
        // Storage is initialized for user 1 before it is handed to the repository below.
        storage.InitializeLocalDataStoreForUser("key", 1);
        // The helper's name differs from the server's project name; the pin assertion shows the
        // pin label comes from this helper.
        var model = new NewProjectInfoPageViewModel(new CurrentProjectHelper { ProjectName = "Lake house" },
            new ProjectServiceRepository(new ProjectClientService(_session.Http), storage, _session.UserData), _session.Analytics,
            Fake<IMessageDialogService>.Create().Object, _session.UserData, Fake<INavigationHelper>.Create().Object) { TransferredData = 101 };

        model.Load.Execute(null);
        for (var waited = 0; !model.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);

        // The address is split into two lines, and the first keeps its trailing comma.
        Assert.Equal((true, "12 Lake Road,", "Seattle, WA 98101"), (model.HasProjectLocation, model.Address1, model.Address2));
        Assert.Equal("Lake house", Assert.Single(model.Pins).Label);
        // The milestone is the project's zero-day task; a contractor sees its percent.
        var milestone = Assert.Single(model.ProjectMilestones);
        // The milestone shows a "0%" literal and a short month-and-day finish date.
        Assert.Equal(("Framing inspection", "0%", "Dec 14"), (milestone.Name, milestone.PercentLiteral, milestone.FinishDate));
    }
}

/// <summary>
/// The project info screen on the phone stand-in against the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class NewProjectInfoPhoneTests : IAsyncLifetime
{
    private PhoneSession _session;

    /// <summary>
    /// Each test gets its own "project-info" session and signs in itself, so the client and the
    /// manager never share one.
    /// </summary>
    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("project-info");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public void TheAddressOpensTheMapAtTheProjectsLocation()
    {
        _session.SignIn("client@example.test", "client1");
        // The client reaches Project Info straight after signing in, while the manager first taps
        // the project.
        _session.Until("Project Info");
        _session.Act("tap Project Info");
        _session.Until("12 Lake Road,");

        // Tapping the two-line address renders a map marker at the project's coordinates.
        Assert.Contains("[map]  47.6,-122.3", _session.Act("tap 12 Lake Road, / Seattle, WA 98101"));
    }

    [Fact]
    public void TheManagersProjectInfoListsTheProjectsClient()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Project Info");
        _session.Act("tap Project Info");

        // The pattern accepts any row number and any whitespace between the CLIENTS header and the
        // client's row.
        Assert.Matches(@"CLIENTS\s+row \[\d+\] CC / Clara Client", _session.Until("Clara Client"));
    }
}
