/*
 * Drives the sign-in view model with the real AuthService against a ServerSession, first with a
 * wrong password and then the right one on the same model. Dialogs go to a Fake that records calls
 * and navigation to a recording proxy, and the test reads both as the screen's answers.
 * SignInAsync runs the command, waits until a given answer appears and then until the model has
 * stopped signing in, so the two attempts never overlap.
 */
using System.Globalization;
using System.Reflection;
using Core.Entities.Shared;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Initializers;
using SyreRa.Tests.Core;
using SyreRa.Tests.UI;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Auth;

namespace SyreRa.Tests.Screens.Start;

/// <summary>
/// The sign-in screen's view model with the app's own AuthService against the server stand-in
/// (the joined start cannot reach the screens until the UI's NavigationHelper compiles).
/// </summary>
[Collection("CoreInitializer.Container")]
public class SignInTests : IAsyncLifetime
{
    private ServerSession _session;
    private readonly Fake<IMessageDialogService> _dialogs = Fake<IMessageDialogService>.Create();
    private readonly INavigationHelper _navigation = DispatchProxy.Create<INavigationHelper, NavigatingViewModelTests.RecordingProxy>();
    private SignInPageViewModel _model;

    /// <summary>
    /// Names recorded by the navigation proxy, such as SetMainPage&lt;IMainTabPageViewModel&gt;.
    /// </summary>
    private List<string> Navigations => ((NavigatingViewModelTests.RecordingProxy)(object)_navigation).Calls;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        // Resets the static shared container before the view model is built.
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        _model = new SignInPageViewModel(_session.Analytics, _dialogs.Object, _session.UserData, _session.Auth,
            _session.Connectivity, Fake<IFeatureHelper>.Create().Object, Fake<IPermissionsHelper>.Create().Object,
            _session.Persisted, Fake<IVersionHelper>.Create().Object, _session.Device, _navigation, _session.Http,
            Fake<IProjectServiceRepository>.Create().Object);
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task AWrongPasswordIsRefusedWithTheScreensMessageAndTheRightOneOpensTheMainTabs()
    {
        _model.EmailAddress = "employee@northwind.test";
        _model.Password = "wrong";
        await SignInAsync(() => _dialogs.Calls.Any(c => c.Name == nameof(IMessageDialogService.ShowMessage)));

        var refusal = _dialogs.Calls.Single(c => c.Name == nameof(IMessageDialogService.ShowMessage)).Args;
        // The refusal's first argument is the translated invalid-credentials text for the current
        // culture, and nothing has navigated.
        Assert.Equal(TranslateHelper.GetValue(CultureInfo.CurrentCulture, "InvalidEmailAddressOrPassword"), refusal[0]);
        Assert.Empty(Navigations);

        _model.Password = "employee1";
        await SignInAsync(() => Navigations.Any());

        // The right password leads to exactly one navigation, to the main tabs, and no second
        // dialog.
        Assert.Equal([$"SetMainPage<{nameof(IMainTabPageViewModel)}>"], Navigations);
        Assert.Single(_dialogs.Calls);
    }

    /// <summary>
    /// Taps Sign In and waits until the screen has answered.
    /// </summary>
    private async Task SignInAsync(Func<bool> answered)
    {
        _model.SignIn.Execute(null);
        // Polls every 20 ms for up to ten seconds for the expected answer; the next loop has no
        // limit and waits out IsSigningIn so the following attempt starts on an idle model.
        for (var waited = 0; !answered() && waited < 10000; waited += 20)
            await Task.Delay(20);
        while (_model.IsSigningIn)
            await Task.Delay(20);
    }
}
