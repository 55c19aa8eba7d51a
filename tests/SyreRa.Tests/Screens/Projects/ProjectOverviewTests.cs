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
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects;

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
