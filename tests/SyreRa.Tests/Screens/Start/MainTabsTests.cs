/*
 * Checks which tabs MainTabPageViewModel builds for a contractor, given the time clock and CEO
 * report features and the contacts permission. Open wires the view model to fakes that answer only
 * what the tab choice reads. LoadAsync runs the Load command and polls until tabs appear. Each
 * test opens the view model, loads it, then asserts on TabPageNames and MoreItems.
 */
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.BackgroundServices;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Initializers;
using SyreRa.Tests.Core;
using SyreRa.Tests.UI;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels;

namespace SyreRa.Tests.Screens.Start;

/// <summary>
/// The main tabs' view model choosing the tab set from the user's projects, features and
/// permissions (the tab page itself waits for the communications interfaces).
/// </summary>
[Collection("CoreInitializer.Container")]
public class MainTabsTests
{
    /// <summary>
    /// Builds a fresh view model for each test; hasCeoDashboard defaults to false, so only the
    /// third test turns the CEO report on.
    /// </summary>
    private static MainTabPageViewModel Open(bool hasTimeClock, bool canViewContacts, bool hasCeoDashboard = false)
    {
        // Replaces the shared static container with an empty one, which is why the class sits in
        // the CoreInitializer.Container collection, whose tests xUnit does not run in parallel
        // with each other.
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        var user = new UserData { UserId = 1, ContractorId = 1, CurrentUserType = UserType.Contractor };
        // TimeClock answers hasTimeClock, CEOReport answers hasCeoDashboard, and any other feature
        // answers false; for CEOReport with hasCeoDashboard true, the first comparison fails and
        // the second yields true.
        var features = Fake<IFeatureHelper>.Create()
            .On(nameof(IFeatureHelper.IsFeatureEnabled), args => Task.FromResult((FeatureType)args[0] == FeatureType.TimeClock ? hasTimeClock : (FeatureType)args[0] == FeatureType.CEOReport && hasCeoDashboard));
        // The Permissions property is faked through its getter name, get_Permissions.
        var permissions = Fake<IPermissionsHelper>.Create()
            .Returns("get_" + nameof(IPermissionsHelper.Permissions), new UserPermissions { CanViewContacts = canViewContacts });
        // A single default project keeps the project list non-empty.
        var projects = Fake<IProjectServiceRepository>.Create()
            .Returns(nameof(IProjectServiceRepository.GetProjectsWithContractor), Task.FromResult(new List<ProjectBasicInfo> { new() }));
        // Each persisted lookup hands back its second argument, the value the caller passed in.
        var persisted = Fake<IPersistedDataWrapper>.Create().On(nameof(IPersistedDataWrapper.GetObject), args => args[1]);
        return new MainTabPageViewModel(features.Object, permissions.Object, persisted.Object, projects.Object,
            Fake<IVersionHelper>.Create().Object, Fake<IAnalyticsService>.Create().Object, Fake<IMessageDialogService>.Create().Object,
            Fake<IUserDataHelper>.Create().Returns(nameof(IUserDataHelper.GetUserData), user).Object,
            DispatchProxy.Create<INavigationHelper, NavigatingViewModelTests.RecordingProxy>(), Fake<ISyreRaJobManager>.Create().Object);
    }

    private static async Task LoadAsync(MainTabPageViewModel model)
    {
        model.Load.Execute(true);
        // Load finishes in the background, so this polls every 20 ms for at most 5000 ms; on
        // timeout it returns quietly and the assertions fail instead.
        for (var waited = 0; !model.TabPageNames.Any() && waited < 5000; waited += 20)
            await Task.Delay(20);
    }

    [Fact]
    public async Task SixContractorTabsFoldContactsIntoMore()
    {
        var model = Open(hasTimeClock: true, canViewContacts: true);
        await LoadAsync(model);

        Assert.Equal(["ProjectsPage", "TimeClockPageNative", "CommunicationsPage", "TaskPage", "MoreTabsPage"], model.TabPageNames);
        Assert.Equal(["ContactsPage"], model.MoreItems);
    }

    [Fact]
    public async Task WithoutTimeClockOrContactsTheContractorKeepsSettingsAsATab()
    {
        var model = Open(hasTimeClock: false, canViewContacts: false);
        await LoadAsync(model);

        Assert.Equal(["ProjectsPage", "CommunicationsPage", "TaskPage", "Settings"], model.TabPageNames);
        Assert.Empty(model.MoreItems);
    }

    [Fact]
    public async Task FourContractorTabsWithTheCeoDashboardOfferItUnderMore()
    {
        var model = Open(hasTimeClock: false, canViewContacts: false, hasCeoDashboard: true);
        await LoadAsync(model);

        Assert.Equal(["ProjectsPage", "CommunicationsPage", "TaskPage", "MoreTabsPage"], model.TabPageNames);
        Assert.Equal(["CeoDashboardPage"], model.MoreItems);
    }
}
