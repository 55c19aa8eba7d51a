/*
 * Tracks whether the device is offline and whether the site reports maintenance, and announces the
 * resulting status. Connectivity changes reach the handler subscribed in the constructor. It
 * refreshes IsOffline and, for an "Online" message, swaps in "SiteUnderMaintenance" when the last
 * check set that flag. It then sends the message through both MessagingCenter and
 * AppStatusChanged. UpdateAppStatusAsync re-reads connectivity, asks the auth service about
 * maintenance and raises only the event.
 */
using SyreRa.Core.Entities.Events;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using MessagingCenter = Microsoft.Maui.Controls.MessagingCenter;

namespace SyreRa.Core.Repositories;

public class AppStatusHelper : IAppStatusHelper
{
    private readonly IConnectivity _connectivity;
    private readonly IAnalyticsService _analyticsService;

    public AppStatusHelper(IConnectivity connectivity, IAnalyticsService analyticsService)
    {
        _connectivity = connectivity;
        _analyticsService = analyticsService;
        _connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
    }

    public event EventHandler<MessageEventArgs> AppStatusChanged;

    private void Connectivity_ConnectivityChanged(object sender, MessageEventArgs args)
    {
        if (args.IsNull()) return;

        IsOffline = !_connectivity.IsConnected;
        if (args.Message == "Online")
        {
            // This uses the stored flag and runs no fresh check: Online plus a true flag is sent
            // as "SiteUnderMaintenance".
            args = IsSiteUnderMaintenance ? new MessageEventArgs("SiteUnderMaintenance") : args;
        }

        MessagingCenter.Instance.Send<object, MessageEventArgs>(this, "AppStatusChanged", args);
        AppStatusChanged?.Invoke(this, args);
    }

    public bool IsOffline { get; private set; }

    public bool IsSiteUnderMaintenance { get; private set; }

    public async Task UpdateAppStatusAsync(IAuthService authService, bool raiseEvent = true)
    {
        IsOffline = !_connectivity.IsConnected;

        // This must follow the IsOffline update, because the check is skipped while offline.
        await CheckIfSiteIsUnderMaintenance(authService);

        if (!raiseEvent)
            return;

        var connectivityStatus = _connectivity.IsConnected ? "Online" : "Offline";

        // Maintenance takes priority over connectivity, so an online, maintained site reports
        // "SiteUnderMaintenance".
        AppStatusChanged?.Invoke(this, IsSiteUnderMaintenance ? new MessageEventArgs("SiteUnderMaintenance") : new MessageEventArgs(connectivityStatus));
    }

    private async Task CheckIfSiteIsUnderMaintenance(IAuthService authService)
    {
        // With no auth service, or while offline, the flag keeps its previous value.
        if (authService == null || IsOffline)
            return;

        try
        {
            IsSiteUnderMaintenance = await authService.IsSiteUnderMaintenanceMode();
        }
        catch (Exception e)
        {
            // A failed check is logged and leaves the previous maintenance value in place.
            _analyticsService.LogException(e);
        }
    }
}
