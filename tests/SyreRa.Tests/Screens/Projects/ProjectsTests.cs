/*
 * Drives the projects list view model against the test server through the app's real
 * ProjectServiceRepository, ProjectClientService and DataStorageServices. The repository shares
 * the session's signed-in Http and UserData, and the storage it reads through is initialised for a
 * user before the view model is built. The one test loads the list, narrows it with a search, and
 * opens a project. It then checks the payload of the single NavigateAsync call recorded by the
 * navigation helper.
 */
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Data;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories.Projects;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects;

namespace SyreRa.Tests.Screens.Projects;

/// <summary>
/// The projects list with the app's own project repository against the server stand-in.
/// </summary>
[Collection("CoreInitializer.Container")]
public class ProjectsTests : IAsyncLifetime
{
    private ServerSession _session;
    private readonly Fake<INavigationHelper> _navigation = Fake<INavigationHelper>.Create();

    /// <summary>
    /// Each test gets its own server session, and the container is replaced with an empty provider.
    /// Sign-in runs before any view model is built, so the Http and UserData handed to the
    /// repository already carry the signed-in user.
    /// </summary>
    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task TheListShowsTheServersProjectsSearchNarrowsItAndAProjectOpensItsOverview()
    {
        // The ProjectStatusFilters getter answers with an empty list, so the list is not narrowed
        // by status when it loads.
        var preferences = Fake<IPreferencesHelper>.Create().Returns("get_" + nameof(IPreferencesHelper.ProjectStatusFilters), new List<ProjectStatus>());
        var storage = new DataStorageServices(_session.Persisted, Fake<IAppStatusHelper>.Create().Object, _session.Analytics,
            Fake<ILocalDBProxy>.Create().Returns(nameof(ILocalDBProxy.InitializeDatabase), true).Object);
        // The storage is initialised for user 1 before the repository reads through it.
        storage.InitializeLocalDataStoreForUser("key", 1);
        var model = new ProjectsPageViewModel(preferences.Object,
            new ProjectServiceRepository(new ProjectClientService(_session.Http), storage, _session.UserData),
            _session.Analytics, Fake<IMessageDialogService>.Create().Object, _session.UserData, _navigation.Object);

        model.Load.Execute(true);
        // Load runs in the background, so this polls LoadCompleted every 20 ms. After 10 seconds
        // (500 polls) it stops waiting, and the next assert reports the state instead of the test
        // hanging.
        for (var waited = 0; !model.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);
        // Projects is a list of groups; flattening and ordering the names makes the check
        // independent of how the projects are grouped.
        Assert.Equal(["Lakeside Remodel", "Main Street Office"], model.Projects.SelectMany(g => g).Select(p => p.ProjectName).Order());

        model.SearchText = "lake";
        // TextChanged is executed after SearchText is set, as the page does on typing; the search
        // leaves a single project.
        model.TextChanged.Execute(null);
        var lakeside = Assert.Single(model.Projects.SelectMany(g => g));
        Assert.Equal("12 Lake Road", lakeside.AddressLine1);

        model.NavigateToProjectDetails.Execute(lakeside);
        // Opening the project records exactly one NavigateAsync call. Its second argument is the
        // overview page's data, which carries the project's id.
        var opened = Assert.Single(_navigation.Calls, c => c.Name == nameof(INavigationHelper.NavigateAsync));
        Assert.Equal(101, Assert.IsType<ProjectOverviewDataTransfer>(opened.Args[1]).ProjectBasicInfo.ProjectId);
    }
}
