/*
 * Application entry that registers the component licence, subscribes to deep-link and external
 * app-link messages, and then shows the splash page through the navigation helper. A deep-link
 * message reruns the same initial navigation with its payload options. Start and sleep events
 * reach the current page only when the main page is a NavigationPage whose current page is
 * IAppStateAware. Resume also reaches a main page that is not a NavigationPage.
 */
using Syncfusion.Licensing;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Messages;
using SyreRa.Core.Entities.Platform;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.DataTransfer.AppInit;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Auth;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Interfaces.Platform;

namespace SyreRa;

public partial class App : Application
{
    public App()
    {
        SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
        // The registration uses weak references, so the messenger does not by itself keep this App
        // alive.
        WeakReferenceMessenger.Default.Register<DeepLinkNavigationMessage>(this, (_, message) =>
        {
            PerformInitialNavigation(message.Value);
        });
        WeakReferenceMessenger.Default.Register<ExternalAppLinkMessage>(this, (_, message) =>
        {
            OnExternalAppLinkRequestReceived(message.Value);
        });
        InitializeComponent();
        PerformInitialNavigation();
    }

    protected override async void OnStart()
    {
        if (Application.Current?.MainPage is NavigationPage navigationPage &&
            navigationPage.CurrentPage is IAppStateAware appStateAware)
        {
            await appStateAware.OnStartApplicationAsync();
        }
    }

    protected override async void OnSleep()
    {
        if (Application.Current?.MainPage is NavigationPage navigationPage &&
            navigationPage.CurrentPage is IAppStateAware appStateAware)
        {
            await appStateAware.OnSleepApplicationAsync();
        }
    }

    protected override async void OnResume()
    {
        if (Application.Current.MainPage is NavigationPage navigationPage)
        {
            await PerformPageOnResume(navigationPage.CurrentPage);
        }
        else if (Application.Current.MainPage.IsAssigned())
        {
            await PerformPageOnResume(Application.Current.MainPage);
        }
    }

    private async Task PerformPageOnResume(Page page)
    {
        if (page is IAppStateAware appStateAware)
        {
            await appStateAware.OnResumeApplicationAsync();
        }
    }

    /// <summary>
    /// Routes links that arrive by message through the same override that the platform calls for
    /// app links.
    /// </summary>
    public void OnExternalAppLinkRequestReceived(Uri uri)
    {
        OnAppLinkRequestReceived(uri);
    }

    protected override void OnAppLinkRequestReceived(Uri uri)
    {
    }

    private void PerformInitialNavigation(Dictionary<string, object> options = null)
    {
        var coreContainer = CoreInitializer.Container;
        try
        {
            var navigationHelper = coreContainer.GetService<INavigationHelper>();
            // Without a registered navigation helper, no page is set.
            if (navigationHelper == null) return;
            // Options are stored only when given, so a call without options keeps any payload
            // stored earlier.
            if (options != null)
            {
                navigationHelper.NotificationPayloadOptions = options;
            }
            navigationHelper.SendDataToModel<IForceAppUpdatePageViewModel, IExtendedSplashScreenViewModel>(new SplashScreenDataTransfer()
            {
                IsFromRefresh = false,
                Options = options,
            });
            navigationHelper.SetMainPage<IExtendedSplashScreenViewModel>(this);
        }
        catch (Exception e)
        {
            // Failures are logged to analytics when that service is registered and are not
            // rethrown, so startup continues.
            coreContainer.GetService<IAnalyticsService>()?.LogException(e);
        }
    }
}
