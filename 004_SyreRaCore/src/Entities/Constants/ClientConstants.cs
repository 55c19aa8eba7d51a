/*
 * Chooses the server addresses and environment flags for the app's build, then builds every base
 * URI and the API URL from two roots. One root is for the web site and feeds the four web view
 * URIs; the other is for the mobile API. Init must run first, since it sets everything from the
 * build configuration. ModifyEnvironment can then switch to a named environment: it replaces both
 * roots and rebuilds the same URIs, but changes only some flags and leaves the rest as earlier
 * calls set them. The two Get methods join the stored URIs into web view addresses for a user type
 * or a tab.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Shared;

namespace SyreRa.Core.Entities.Constants;

public static class ClientConstants
{
    public static readonly string AuthTokenHeaderKey = "BelroVikMobileAuthToken";

    public static readonly string IosGoogleMapsStoreID = "585027354";
    public static readonly string IosGoogleMapsUrl = @"comgooglemapsurl://";
    public const string SyncFusionLicenseKey = "YOUR_SYNCFUSION_LICENSE_KEY";

    /// <summary>
    /// Environment variable holding the server address that Debug builds use instead of their own.
    /// </summary>
    public const string ServerAddressVariable = "SYRERA_SERVER";

    /// <summary>
    /// Starts true and Init never touches it. ModifyEnvironment sets it false for ARA, ARA2, Core,
    /// DeltaForce and DeltaForce2, and back to true only for Quality, so every other environment
    /// keeps whatever the previous call left.
    /// </summary>
    public static bool CanRegisterForPushNotifications { get; set; } = true;

    public static Uri SyreRaBaseUri { get; private set; }

    public static Uri SyreRaContractorClientWebViewBaseUri { get; private set; }

    public static Uri SyreRaPartnerWebViewBaseUri { get; private set; }

    public static Uri SyreRaWebViewLandingBaseUri { get; private set; }

    public static string SyreRaApiUrl { get; private set; }

    /// <summary>
    /// Empty until Init or ModifyEnvironment sets the reply address for the chosen environment.
    /// </summary>
    public static string XReplyAddress { get; private set; } = string.Empty;

    /// <summary>
    /// Root of the web site host, always ending in a single slash; the base URI and the three web
    /// view URIs are all built from it.
    /// </summary>
    private static string _oldAddress = string.Empty;

    /// <summary>
    /// Root of the mobile API host for the chosen environment. SyreRaApiUrl is built from it.
    /// </summary>
    private static string _newAddress = string.Empty;

    public static MSBuildConfiguration BuildConfiguration { get; set; }

    /// <summary>
    /// True only for Debug, AppCenterTests and Staging builds; it reads BuildConfiguration, so Init
    /// or a direct set must come first.
    /// </summary>
    public static bool IsEnvironmentSelectorVisible => BuildConfiguration.Configuration == BuildConfigurations.Debug ||
                                                       BuildConfiguration.Configuration == BuildConfigurations.AppCenterTests ||
                                                       BuildConfiguration.Configuration == BuildConfigurations.Staging;

    /// <summary>
    /// Init sets 120 for Debug, Release and AppCenterTests, and keeps 300 for Staging, Production
    /// and any other value; ModifyEnvironment leaves it unchanged.
    /// </summary>
    public static int NeedsToRefreshTimeInSeconds { get; private set; }

    /// <summary>
    /// Init sets it for Release, AppCenterTests, Staging and Production. ModifyEnvironment only
    /// ever sets it true, for Production, and never clears it, so switching from Production to a
    /// test environment keeps it true.
    /// </summary>
    public static bool IsProductionOrStaging { get; private set; }

    /// <summary>
    /// True only after Init with a Debug build; ModifyEnvironment never changes it.
    /// </summary>
    public static bool IsDebugMode { get; private set; }

    public static bool IsDalravexUser { get; set; }

    /// <summary>
    /// Stores the build configuration and chooses the refresh time, flags, reply address and both
    /// roots from it, then derives all URIs. A repeat call resets every one of these, so nothing
    /// from an earlier configuration survives except CanRegisterForPushNotifications.
    /// </summary>
    public static void Init(MSBuildConfiguration buildConfiguration)
    {
        BuildConfiguration = buildConfiguration;
        // Defaults for the cases below: Staging, Production and unknown builds keep 300 seconds,
        // and IsProductionOrStaging stays false unless a case sets it.
        NeedsToRefreshTimeInSeconds = 300;
        IsProductionOrStaging = false;
        IsDebugMode = false;
        switch (buildConfiguration.Configuration)
        {
            case BuildConfigurations.Debug:
                {
                    NeedsToRefreshTimeInSeconds = 120;
                    // SYRERA_SERVER, when set, points both the web site and the API at one server
                    // (the server stand-in); otherwise the test hosts below are used.
                    var server = Environment.GetEnvironmentVariable(ServerAddressVariable);
                    // Trailing slashes are trimmed and exactly one is added back, so a value
                    // ending in two slashes or in none yields a root with a single trailing slash.
                    // A missing, empty or blank variable falls back to the fixed test hosts.
                    _oldAddress = string.IsNullOrWhiteSpace(server) ? "https://mobile.apptest.example/" : server.TrimEnd('/') + "/";
                    _newAddress = string.IsNullOrWhiteSpace(server) ? "https://mobile-mobileapi.apptest.example/" : server.TrimEnd('/') + "/";
                    XReplyAddress = "x@mobile.app-test.example";
                    IsDebugMode = true;
                    break;
                }
            case BuildConfigurations.Release:
            case BuildConfigurations.AppCenterTests:
                {
                    NeedsToRefreshTimeInSeconds = 120;
                    _oldAddress = "https://mobile.apptest.example/";
                    _newAddress = "https://mobile-mobileapi.apptest.example/";
                    XReplyAddress = "x@mobile.apptest.example";
                    IsProductionOrStaging = true;
                    break;
                }
            case BuildConfigurations.Staging:
                {
                    _oldAddress = "https://prodtest.apptest.example/";
                    _newAddress = "https://prodtest-mobileapi.apptest.example/";
                    XReplyAddress = "x@prodtest.apptest.example";
                    IsProductionOrStaging = true;
                    break;
                }
            case BuildConfigurations.Production:
                {
                    _oldAddress = "https://app.example/";
                    _newAddress = "https://mobileapi.app.example/";
                    XReplyAddress = "x@reply.app.example";
                    IsProductionOrStaging = true;
                    break;
                }
            // Any other configuration gets the same hosts as Release, but leaves
            // IsProductionOrStaging false and the refresh time at 300 seconds.
            default:
                {
                    _oldAddress = "https://mobile.apptest.example/";
                    _newAddress = "https://mobile-mobileapi.apptest.example/";
                    XReplyAddress = "x@mobile.apptest.example";
                    break;
                }
        }

        SyreRaBaseUri = new Uri(_oldAddress ?? "");
        SyreRaContractorClientWebViewBaseUri = new Uri(_oldAddress + "/mobile/shared/mainmenu.aspx?showNewDesign=true&redirectTo=");
        SyreRaPartnerWebViewBaseUri = new Uri(_oldAddress + "/mobile/partner/partnermainmenu.aspx?showNewDesign=true&redirectTo=");
        SyreRaWebViewLandingBaseUri = new Uri(_oldAddress + "/mobile/shared/MobileWebViewLandingPage.aspx?redirectTo=");
        // AbsoluteUri gives the root in normalized form, which for a host-only root ends in a
        // slash, so appending api/ yields the root followed directly by api/.
        SyreRaApiUrl = new Uri(_newAddress ?? "").AbsoluteUri + "api/";
    }

    /// <summary>
    /// Switches to a named environment after Init by replacing both roots and the reply address,
    /// then rebuilding every URI the way Init does. The refresh time, IsDebugMode and
    /// BuildConfiguration stay as Init set them, and flags change only in the cases that name them.
    /// </summary>
    public static void ModifyEnvironment(EnvironmentConfigurations config)
    {
        switch (config)
        {
            case EnvironmentConfigurations.ARA:
                _oldAddress = "https://ara.apptest.example/";
                _newAddress = "https://ara-mobileapi.apptest.example/";
                CanRegisterForPushNotifications = false;
                XReplyAddress = "x@ara.apptest.example";
                break;
            case EnvironmentConfigurations.ARA2:
                _oldAddress = "https://ara2.apptest.example/";
                _newAddress = "https://ara2-mobileapi.apptest.example/";
                CanRegisterForPushNotifications = false;
                XReplyAddress = "x@ara2.apptest.example";
                break;
            case EnvironmentConfigurations.Core:
                _oldAddress = "https://core.apptest.example/";
                _newAddress = "https://core-mobileapi.apptest.example/";
                XReplyAddress = "x@core.app-test.example";
                CanRegisterForPushNotifications = false;
                break;
            case EnvironmentConfigurations.Core2:
                _oldAddress = "https://core2.apptest.example/";
                _newAddress = "https://core2-mobileapi.apptest.example/";
                XReplyAddress = "x@core2.apptest.example";
                break;
            case EnvironmentConfigurations.Core3:
                _oldAddress = "https://core3.apptest.example/";
                _newAddress = "https://core3-mobileapi.apptest.example/";
                XReplyAddress = "x@core3.apptest.example";
                break;
            case EnvironmentConfigurations.ProdTest:
                _oldAddress = "https://prodtest.apptest.example/";
                _newAddress = "https://prodtest-mobileapi.apptest.example/";
                XReplyAddress = "x@prodtest.apptest.example";
                break;
            case EnvironmentConfigurations.Quality:
                _oldAddress = "https://quality.apptest.example/";
                _newAddress = "https://quality-mobileapi.apptest.example/";
                CanRegisterForPushNotifications = true;
                XReplyAddress = "x@quality.app.example";
                break;
            case EnvironmentConfigurations.PT:
                _oldAddress = "https://app.example/";
                _newAddress = "https://mobileapi.app.example/";
                XReplyAddress = "x@reply.app.example";
                break;
            case EnvironmentConfigurations.CloudDawgs:
                _oldAddress = "https://clouddawgs.apptest.example/";
                _newAddress = "https://clouddawgsmobileapi.apptest.example/";
                XReplyAddress = "x@clouddawgs.app.example";
                break;
            case EnvironmentConfigurations.Shield:
                _oldAddress = "https://shield.apptest.example/";
                _newAddress = "https://shieldmobileapi.apptest.example/";
                XReplyAddress = "x@shield.app.example";
                break;
            case EnvironmentConfigurations.DeltaForce:
                _oldAddress = "https://deltaforce.apptest.example/";
                _newAddress = "https://deltaforcemobileapi.apptest.example/";
                CanRegisterForPushNotifications = false;
                XReplyAddress = "x@deltaforce.app.example";
                break;
            case EnvironmentConfigurations.DeltaForce2:
                _oldAddress = "https://deltaforce2.apptest.example/";
                _newAddress = "https://deltaforce2mobileapi.apptest.example/";
                CanRegisterForPushNotifications = false;
                XReplyAddress = "x@deltaforce2.app.example";
                break;
            case EnvironmentConfigurations.Production:
                _oldAddress = "https://app.example/";
                _newAddress = "https://mobileapi.app.example/";
                XReplyAddress = "x@reply.app.example";
                IsProductionOrStaging = true;
                break;
            // Unlisted values fall back to the same two hosts as the default case in Init.
            default:
                _oldAddress = "https://mobile.apptest.example/";
                _newAddress = "https://mobile-mobileapi.apptest.example/";
                XReplyAddress = "x@mobile.app-test.example";
                break;

        }

        // Rebuilt here because the URI properties are computed once and do not follow later
        // changes to the roots.
        SyreRaBaseUri = new Uri(_oldAddress ?? "");
        SyreRaContractorClientWebViewBaseUri = new Uri(_oldAddress + "/mobile/shared/mainmenu.aspx?showNewDesign=true&redirectTo=");
        SyreRaPartnerWebViewBaseUri = new Uri(_oldAddress + "/mobile/partner/partnermainmenu.aspx?showNewDesign=true&redirectTo=");
        SyreRaWebViewLandingBaseUri = new Uri(_oldAddress + "/mobile/shared/MobileWebViewLandingPage.aspx?redirectTo=");
        SyreRaApiUrl = new Uri(_newAddress ?? "").AbsoluteUri + "api/";
    }

    public static string GetProjectWebviewBaseUrl(UserType userType)
    {
        // Contractor and Client users get the contractor/client web view base; every other user
        // type, Partner included, gets the partner base.
        return (userType is UserType.Contractor or UserType.Client ? SyreRaContractorClientWebViewBaseUri : SyreRaPartnerWebViewBaseUri).AbsoluteUri;
    }

    /// <summary>
    /// Appends the full target, which is the site root plus mobile/ plus the suffix, URL-encoded so
    /// it fits as the value of the redirectTo parameter that ends the base URI. For the suffix a/b,
    /// the slashes become %2F and the scheme's colon becomes %3A.
    /// </summary>
    public static string GetTabWebviewUrl(string suffix) => SyreRaContractorClientWebViewBaseUri.AbsoluteUri + System.Net.WebUtility.UrlEncode($"{SyreRaBaseUri.AbsoluteUri}mobile/{suffix}");
}
