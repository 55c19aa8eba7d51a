/*
 * Tests NavigatingViewModel's shared rules through ScreenViewModel, a minimal subclass that
 * exposes its refresh members. The constructor registers small in-file auth and app-status
 * implementations in the static container, where the base class finds them. It builds the model
 * over a DispatchProxy that records every navigation call by name and generic arguments. Tests set
 * flags on those implementations, call the base methods, and compare the recorded strings, such as
 * SetMainPage<ISignInPageViewModel>.
 */
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Events;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.Interfaces.Auth;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.Tests.UI;

/// <summary>
/// The rules every screen rests on: who may stay signed in, what offline and maintenance do, and
/// when a screen reloads.
/// </summary>
[Collection("CoreInitializer.Container")]
public class NavigatingViewModelTests
{
    private readonly FakeAuthService _auth = new();
    private readonly FakeAppStatus _appStatus = new();
    /// <summary>
    /// Every call on this INavigationHelper lands in RecordingProxy.Invoke.
    /// </summary>
    private readonly INavigationHelper _navigation = DispatchProxy.Create<INavigationHelper, RecordingProxy>();
    private readonly ScreenViewModel _model;

    public NavigatingViewModelTests()
    {
        // The model gets only navigation through its constructor, so auth and app status must be
        // registered here before any test calls it.
        CoreInitializer.Container = new ServiceCollection()
            .AddSingleton<IAuthService>(_auth)
            .AddSingleton<IAppStatusHelper>(_appStatus)
            .BuildServiceProvider();
        _model = new ScreenViewModel(_navigation);
    }

    /// <summary>
    /// Casts through object because the field's static type is the interface, not the proxy class.
    /// </summary>
    private List<string> Calls => ((RecordingProxy)(object)_navigation).Calls;

    [Fact]
    public async Task AUserWhoseTokenCannotBeRefreshedIsSentToSignIn()
    {
        // A null user from RefreshToken counts as not validated and sends the app to sign-in. A
        // non-null user passes without any navigation.
        _auth.User = null;
        Assert.False(await _model.IsUserValidatedAsync());
        Assert.Contains($"SetMainPage<{nameof(ISignInPageViewModel)}>", Calls);

        Calls.Clear();
        _auth.User = new UserData { UserId = 7 };
        Assert.True(await _model.IsUserValidatedAsync());
        Assert.Empty(Calls);
    }

    [Fact]
    public async Task AnErrorWhileValidatingOpensTheRetryPageUnlessComingFromIt()
    {
        // RefreshToken now throws. The model answers false and opens the retry page, but when
        // called from the retry page it answers false without navigating.
        _auth.Fail = true;
        Assert.False(await _model.IsUserValidatedAsync());
        Assert.Contains($"SetMainPage<{nameof(IRetrySignInPageViewModel)}>", Calls);

        Calls.Clear();
        Assert.False(await _model.IsUserValidatedAsync(isCalledFromRetryPage: true));
        Assert.Empty(Calls);
    }

    [Fact]
    public async Task MaintenanceAndOfflineWithoutStorageStopOnTheMaintenancePage()
    {
        // Maintenance first sends data from the splash screen model to the maintenance model and
        // then makes that page the main page, in exactly this order.
        _appStatus.UnderMaintenance = true;
        Assert.False(await _model.PerformInitialCheckForOfflineUsageAsync());
        Assert.Equal([$"SendDataToModel<{nameof(IExtendedSplashScreenViewModel)},{nameof(IMaintenancePageViewModel)}>",
            $"SetMainPage<{nameof(IMaintenancePageViewModel)}>"], Calls);

        Calls.Clear();
        _appStatus.UnderMaintenance = false;
        // Being offline without offline storage also ends on the maintenance page and marks the
        // app offline.
        _appStatus.Offline = true;
        Assert.False(await _model.PerformInitialCheckForOfflineUsageAsync());
        Assert.Contains($"SetMainPage<{nameof(IMaintenancePageViewModel)}>", Calls);
        Assert.True(_model.IsAppOffline);
    }

    [Fact]
    public async Task OfflineWithOfflineStorageGoesOnUnderTheOfflineBanner()
    {
        _appStatus.Offline = true;
        // With offline storage enabled, starting offline carries on with no navigation and with
        // both the offline flag and the banner set.
        _model.IsOfflineStorageEnabled = true;

        Assert.True(await _model.PerformInitialCheckForOfflineUsageAsync());
        Assert.Empty(Calls);
        Assert.True(_model.IsAppOffline);
        Assert.True(_model.ShouldShowBanner);
    }

    [Fact]
    public async Task AppStatusBroadcastsDriveTheOfflineStateAndBanners()
    {
        _model.IsOfflineStorageEnabled = true;
        // Offline and Online broadcasts toggle the offline flag, the banner and the
        // offline-not-supported screen together.
        await _model.ReceiveBroadcast("Offline");
        Assert.True(_model.IsAppOffline);
        Assert.True(_model.ShouldShowBanner);
        Assert.True(_model.ShowOfflineNotSupportedScreen);

        await _model.ReceiveBroadcast("Online");
        Assert.False(_model.IsAppOffline);
        Assert.False(_model.ShouldShowBanner);
        Assert.False(_model.ShowOfflineNotSupportedScreen);

        // A maintenance broadcast also counts as offline and switches the alert icon source.
        await _model.ReceiveBroadcast("SiteUnderMaintenance");
        Assert.True(_model.IsAppOffline);
        Assert.Equal("lt_error.json", _model.OfflineAlertViewIconSource);
    }

    [Fact]
    public async Task AScreenRefreshesWhenItsDataIsStaleOrOneOfItsDocumentsChanged()
    {
        // The model has never been refreshed, so any span counts as stale.
        Assert.True(_model.NeedsRefresh(TimeSpan.FromSeconds(300)));

        _model.MarkRefreshed(DateTime.UtcNow);
        Assert.False(_model.NeedsRefresh(TimeSpan.FromSeconds(300)));

        // 301 s ago exceeds the 300 s span, so the data is stale again.
        _model.MarkRefreshed(DateTime.UtcNow.AddSeconds(-301));
        Assert.True(_model.NeedsRefresh(TimeSpan.FromSeconds(300)));

        _model.MarkRefreshed(DateTime.UtcNow);
        // A broadcast naming one of the screen's local documents marks it stale even right after a
        // refresh, and it leaves the offline state unchanged.
        _model.LocalStorageDocuments = ["pl_001"];
        await _model.ReceiveBroadcast("pl_001");
        Assert.True(_model.NeedsRefresh(TimeSpan.FromSeconds(300)));
        Assert.False(_model.IsAppOffline);
    }

    /// <summary>
    /// Passes null as the second base argument and a no-op user data helper. It exists only to
    /// expose NeedsToRefresh and LastRefreshTime.
    /// </summary>
    private sealed class ScreenViewModel(INavigationHelper navigationHelper)
        : NavigatingViewModel(new Analytics(), null, new UserDataHelper(), navigationHelper)
    {
        public bool NeedsRefresh(TimeSpan span) => NeedsToRefresh(span);

        public void MarkRefreshed(DateTime time) => LastRefreshTime = time;

        protected override Task ClearModelData() => Task.CompletedTask;
    }

    /// <summary>
    /// Stands in for the navigation helper: records each call as Name&lt;generic arguments&gt;.
    /// </summary>
    public class RecordingProxy : DispatchProxy
    {
        public List<string> Calls { get; } = [];

        /// <summary>
        /// Records a call such as SetMainPage&lt;ISignInPageViewModel&gt;. It returns a completed
        /// Task only when the return type is exactly Task, and null for everything else, including
        /// Task&lt;T&gt;.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            var generics = targetMethod.IsGenericMethod
                ? $"<{string.Join(",", targetMethod.GetGenericArguments().Select(t => t.Name))}>"
                : string.Empty;
            Calls.Add(targetMethod.Name + generics);
            return targetMethod.ReturnType == typeof(Task) ? Task.CompletedTask : null;
        }
    }

    private sealed class FakeAuthService : IAuthService
    {
        public UserData User { get; set; }
        public bool Fail { get; set; }

        /// <summary>
        /// When Fail is set, the conditional throws before any Task exists, so the exception comes
        /// synchronously from the call itself.
        /// </summary>
        public Task<UserData> RefreshToken() => Fail ? throw new HttpRequestException("down") : Task.FromResult(User);
        public Task<bool> IsSiteUnderMaintenanceMode() => Task.FromResult(false);
        public Task<bool> RegisterDevice(string deviceToken, MobileDeviceType deviceType) => Task.FromResult(true);
        public Task<bool> ResetPassword(string email) => Task.FromResult(true);
        public Task<bool> SignIn(string email, string password) => Task.FromResult(true);
        public Task<bool> SignOut(bool shouldUnRegisterDevice = false) => Task.FromResult(true);
        public Task<bool> UpdateContractorUserInfo() => Task.FromResult(true);
        public Task<bool> UpdateUserInfo() => Task.FromResult(true);
    }

    /// <summary>
    /// Offline and UnderMaintenance are the tests' settings. They take effect only when the model
    /// calls UpdateAppStatusAsync, which copies them into IsOffline and IsSiteUnderMaintenance.
    /// AppStatusChanged is never raised.
    /// </summary>
    private sealed class FakeAppStatus : IAppStatusHelper
    {
        public bool Offline { get; set; }
        public bool UnderMaintenance { get; set; }

        public event EventHandler<MessageEventArgs> AppStatusChanged;
        public bool IsOffline { get; private set; }
        public bool IsSiteUnderMaintenance { get; private set; }

        public Task UpdateAppStatusAsync(IAuthService authService, bool raiseEvent = true)
        {
            IsOffline = Offline;
            IsSiteUnderMaintenance = UnderMaintenance;
            return Task.CompletedTask;
        }
    }

    private sealed class Analytics : IAnalyticsService
    {
        public void LogEvent(string eventName, Dictionary<string, string> properties) { }
        public void LogEvent(string eventName, string key, string value = null) { }
        public void LogException(Exception exception, Dictionary<string, string> properties = null) { }
        public void SetUserId(string userId) { }
        public void UpdateUserDimensions(IDictionary<string, string> dimensions) { }
    }

    private sealed class UserDataHelper : IUserDataHelper
    {
        /// <summary>
        /// Always reports no signed-in user.
        /// </summary>
        public UserData GetUserData() => null;
        public void UpdateUserData(UserData userData) { }
        public void UpdateUserInfo(UserInfo userInfo) { }
        public void UpdateContractorUserInfo(ContractorUserInfo contractorUserInfo) { }
    }
}
