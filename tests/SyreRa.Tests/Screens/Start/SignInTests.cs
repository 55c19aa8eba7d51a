using System.Globalization;
using System.Reflection;
using Core.Entities.Shared;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Data;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.BackgroundServices;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Http;
using IConnectivity = SyreRa.Core.Entities.Interfaces.Http.IConnectivity;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Shared;
using SyreRa.Core.Http;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories.Auth;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.UI;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Auth;

namespace SyreRa.Tests.Screens.Start;

/// <summary>
/// The sign-in screen's view model with the app's own AuthService, through HttpHelper, against the
/// server stand-in on a free loopback port (the joined start cannot reach the screens until the
/// UI's NavigationHelper compiles).
/// </summary>
[Collection("CoreInitializer.Container")]
public class SignInTests : IAsyncLifetime
{
    private WebApplication _server;
    private readonly Fake<IMessageDialogService> _dialogs = Fake<IMessageDialogService>.Create();
    private readonly INavigationHelper _navigation = DispatchProxy.Create<INavigationHelper, NavigatingViewModelTests.RecordingProxy>();
    private SignInPageViewModel _model;

    private List<string> Navigations => ((NavigatingViewModelTests.RecordingProxy)(object)_navigation).Calls;

    public async Task InitializeAsync()
    {
        _server = SyreRa.Server.Program.Build(["http://127.0.0.1:0"]);
        await _server.StartAsync();

        ClientConstants.BuildConfiguration ??= new MSBuildConfiguration { Configuration = BuildConfigurations.Debug };
        var analytics = Fake<IAnalyticsService>.Create().Object;
        var appStatus = Fake<IAppStatusHelper>.Create().Object;
        var userData = new UserDataHelper();
        var nativeHandler = Fake<INativeHandler>.Create().On("get_" + nameof(INativeHandler.MessageHandler), _ => new HttpClientHandler());
        var urlResolver = Fake<IUrlResolver>.Create().Returns(nameof(IUrlResolver.GetApiUrl), _server.Urls.First() + "/api/");
        var http = new HttpHelper(analytics, nativeHandler.Object, userData, urlResolver.Object, appStatus);
        string key = null;
        var persisted = Fake<IPersistedDataWrapper>.Create()
            .On(nameof(IPersistedDataWrapper.GetObject), args => args[1])
            .On(nameof(IPersistedDataWrapper.PersistKeyToSecuredStorageAsync), args => { key = (string)args[1]; return Task.FromResult(true); })
            .On(nameof(IPersistedDataWrapper.GetValueFromSecuredStorageAsync), _ => Task.FromResult(key))
            .Returns(nameof(IPersistedDataWrapper.PersistAuthData), true);
        var storage = new DataStorageServices(persisted.Object, appStatus, analytics,
            Fake<ILocalDBProxy>.Create().Returns(nameof(ILocalDBProxy.InitializeDatabase), true).Object);
        var connectivity = Fake<IConnectivity>.Create().Returns("get_" + nameof(IConnectivity.IsConnected), true).Object;
        var auth = new AuthService(storage, analytics, Fake<IDevice>.Create().Object, http, persisted.Object, userData,
            connectivity, Fake<ISyreRaJobManager>.Create().Object);
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();

        _model = new SignInPageViewModel(analytics, _dialogs.Object, userData, auth, connectivity,
            Fake<IFeatureHelper>.Create().Object, Fake<IPermissionsHelper>.Create().Object, persisted.Object,
            Fake<IVersionHelper>.Create().Object, Fake<IDevice>.Create().Object, _navigation, http,
            Fake<IProjectServiceRepository>.Create().Object);
    }

    public async Task DisposeAsync() => await _server.DisposeAsync();

    [Fact]
    public async Task AWrongPasswordIsRefusedWithTheScreensMessageAndTheRightOneOpensTheMainTabs()
    {
        _model.EmailAddress = "employee@northwind.test";
        _model.Password = "wrong";
        await SignInAsync(() => _dialogs.Calls.Any(c => c.Name == nameof(IMessageDialogService.ShowMessage)));

        var refusal = _dialogs.Calls.Single(c => c.Name == nameof(IMessageDialogService.ShowMessage)).Args;
        Assert.Equal(TranslateHelper.GetValue(CultureInfo.CurrentCulture, "InvalidEmailAddressOrPassword"), refusal[0]);
        Assert.Empty(Navigations);

        _model.Password = "employee1";
        await SignInAsync(() => Navigations.Any());

        Assert.Equal([$"SetMainPage<{nameof(IMainTabPageViewModel)}>"], Navigations);
        Assert.Single(_dialogs.Calls);
    }

    /// <summary>
    /// Taps Sign In and waits until the screen has answered.
    /// </summary>
    private async Task SignInAsync(Func<bool> answered)
    {
        _model.SignIn.Execute(null);
        for (var waited = 0; !answered() && waited < 10000; waited += 20)
            await Task.Delay(20);
        while (_model.IsSigningIn)
            await Task.Delay(20);
    }
}
