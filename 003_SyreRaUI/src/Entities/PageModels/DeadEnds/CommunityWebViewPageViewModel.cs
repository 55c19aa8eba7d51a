/*
 * View model for an in-app web page that shows a community section of the main site, signed in
 * with the current user's validation token. The page that navigates here can pass a child path
 * string through TransferredData. The Load and Retry commands both use LoadDataInternalAsync,
 * which builds the URL under the site's "mobile/" path, reads the token from the user data and
 * switches to the error screen when no token is available. The close command pops back to the
 * settings page view model.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.DeadEnds;

public class CommunityWebViewPageViewModel : NavigatingViewModel, ICommunityWebViewPageViewModel
{
    private string _authenticationToken;
    private string _pageTitle;
    private string _communityPageUrl;
    private string _closeButtonText;
    private string _childUrl;

    public CommunityWebViewPageViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        // Load passes the shared refresh interval, so NeedsToRefresh can skip the reload if the
        // last successful load was recent enough.
        Load = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
        Retry = BaseCommand.FromTask(async () => await RetryAsync());
        // Starting empty means the page still gets a valid URL (the bare "mobile/" path) when no
        // child path is ever passed in.
        _childUrl = string.Empty;
        PopReadOnlyWebViewPage = BaseCommand.FromTask(PopReadOnlyWebViewPageAsync);
    }

    public override object TransferredData
    {
        set
        {
            // Any value that is not a string, including null, is ignored and the previous child
            // path is kept.
            if (value is not string childUrl)
                return;
            _childUrl = childUrl;
        }
    }

    public string CommunityPageUrl
    {
        get => _communityPageUrl;
        set => SetProperty(ref _communityPageUrl, value);
    }

    public string ValidationToken
    {
        get => _authenticationToken;
        set => SetProperty(ref _authenticationToken, value);
    }

    public string CloseButtonText
    {
        get => _closeButtonText;
        set => SetProperty(ref _closeButtonText, value);
    }

    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }

    public ICommand PopReadOnlyWebViewPage { get; }

    private async Task LoadDataAsync(int secondsToRefresh)
    {
        LoadCompleted = true;
        await LoadDataInternalAsync(secondsToRefresh);
    }

    private async Task RetryAsync()
    {
        // Retry clears the token first and asks for a 1-second refresh window, so a recent earlier
        // load holds it back far less than Load's interval would.
        LoadCompleted = true;
        ValidationToken = string.Empty;
        await LoadDataInternalAsync(1);
    }

    private async Task LoadDataInternalAsync(int secondsToRefresh)
    {
        if (!NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh)))
            return;

        IsBusy = true;

        // The URL is rebuilt on every load, so a child path passed in after the first load takes
        // effect the next time the page loads.
        CommunityPageUrl = GetCommunityWebPageUrl();
        ValidationToken = UserData?.ValidationToken ?? string.Empty;
        CloseButtonText = ClientConstants.BuildConfiguration.Platform == Core.Entities.Enums.BuildPlatforms.iOS ? TranslateExtension.GetValue("Close", true, false) : TranslateExtension.GetValue("Close", false, false);

        // A missing or blank token returns here with the error screen shown, before
        // LastRefreshTime is stamped and before IsBusy and LoadCompleted are set back.
        if (ValidationToken.IsBlank())
        {
            ShowErrorMessage("Please check your connection or try again later.");
            ShowErrorScreen = true;
            return;
        }

        ShowErrorScreen = false;
        // The refresh time is only recorded after a load that found a token, so NeedsToRefresh
        // measures from the last good load.
        LastRefreshTime = DateTime.UtcNow;
        LoadCompleted = false;

        IsBusy = false;

        await Task.CompletedTask;
    }

    private async Task PopReadOnlyWebViewPageAsync()
    {
        await NavigationHelper.PopAsync<IAppSettingsPageViewModel>(Navigation);
    }

    protected override async Task ClearModelData()
    {
        ValidationToken = string.Empty;
        await Task.CompletedTask;
    }

    /// <summary>
    /// AbsoluteUri is used as given, so the result depends on it ending in a slash; a child path of
    /// "forum" gives the base URI followed by "mobile/forum".
    /// </summary>
    private string GetCommunityWebPageUrl() => $"{ClientConstants.SyreRaBaseUri.AbsoluteUri}mobile/{_childUrl}";
}
