/*
 * Checks where the splash view model sends the app, using the real AuthService on a ServerSession
 * and a recording navigation proxy. The container registers the session's auth service, so
 * anything resolving IAuthService sees the same sign-in state as the view models. LoadSplashAsync
 * builds a fresh splash model each time and waits for its first navigation, so the tests clear the
 * recorded names between loads. One test signs in before the second load; the other signs out
 * through the settings tab and expects the splash to ask for sign-in again.
 */
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Initializers;
using SyreRa.Tests.Core;
using SyreRa.Tests.UI;
using SyreRa.UI.Entities.Interfaces.Auth;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Auth;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.PageModels.Settings;

namespace SyreRa.Tests.Screens.Start;

/// <summary>
/// The splash screen's view model deciding where the app goes, with the app's own AuthService
/// against the server stand-in.
/// </summary>
[Collection("CoreInitializer.Container")]
public class SplashTests : IAsyncLifetime
{
    private ServerSession _session;
    private readonly INavigationHelper _navigation = DispatchProxy.Create<INavigationHelper, NavigatingViewModelTests.RecordingProxy>();

    private List<string> Navigations => ((NavigatingViewModelTests.RecordingProxy)(object)_navigation).Calls;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        // Registering the same Auth instance keeps sign-ins made by the tests visible to anything
        // resolved from the container.
        CoreInitializer.Container = new ServiceCollection().AddSingleton<IAuthService>(_session.Auth).BuildServiceProvider();
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task TheSplashSendsAStrangerToSignInAndASignedInUserToTheMainTabs()
    {
        await LoadSplashAsync();
        Assert.Equal([$"SetMainPage<{nameof(ISignInPageViewModel)}>"], Navigations);

        // Needed because LoadSplashAsync stops waiting once any navigation is recorded; a leftover
        // entry would end its wait at once.
        Navigations.Clear();
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
        await LoadSplashAsync();
        Assert.Equal([$"SetMainPage<{nameof(IMainTabPageViewModel)}>"], Navigations);
    }

    [Fact]
    public async Task SigningOutEndsTheSessionSoTheSplashAsksForSignInAgain()
    {
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
        // Only SignOut is used here, so the settings service is a Fake.
        var settingsTab = new AppSettingsPageViewModel(_session.Auth, _session.Device, Fake<ILauncherShortcut>.Create().Object,
            Fake<ISettingsService>.Create().Object, _session.Analytics, Fake<IMessageDialogService>.Create().Object,
            _session.UserData, Fake<IVersionHelper>.Create().Object, _navigation);

        settingsTab.SignOut.Execute(null);
        // Waits up to ten seconds for the sign-in page to be set after sign-out.
        for (var waited = 0; !Navigations.Contains($"SetMainPage<{nameof(ISignInPageViewModel)}>") && waited < 10000; waited += 20)
            await Task.Delay(20);
        // Sign-out clears the navigation data and the stored user data.
        Assert.Contains(nameof(INavigationHelper.ClearData), Navigations);
        Assert.Null(_session.UserData.GetUserData());

        Navigations.Clear();
        await LoadSplashAsync();
        Assert.Equal([$"SetMainPage<{nameof(ISignInPageViewModel)}>"], Navigations);
    }

    private async Task LoadSplashAsync()
    {
        var model = new ExtendedSplashScreenViewModel(_session.Analytics, Fake<IMessageDialogService>.Create().Object,
            _session.UserData, _session.Auth, Fake<IFeatureHelper>.Create().Object, Fake<IPermissionsHelper>.Create().Object,
            Fake<IVersionHelper>.Create().Object, _navigation, _session.Persisted, _session.Http,
            Fake<IProjectServiceRepository>.Create().Object);
        model.Load.Execute(null);
        // Up to 500 polls of 20 ms; returns even if nothing navigated, leaving the caller's assert
        // to fail.
        for (var waited = 0; !Navigations.Any() && waited < 10000; waited += 20)
            await Task.Delay(20);
    }
}
