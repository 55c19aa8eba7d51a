/*
 * Shows a dashboard web view whose URL is the landing base URI followed by an encoded relative
 * path. Loading copies the user's validation token and then shows either the error message (no
 * token) or the content. Load honours the client's minimum refresh interval, while Retry first
 * empties the token and reloads with a one-second interval. Clearing model data empties both the
 * token and the URL.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.Interfaces.MainTabs.CeoDashboard;
using System.Windows.Input;

namespace SyreRa.UI.Entities.PageModels.MainTabs.CeoDashboard;

public class CeoDashboardPageViewModel :
    NavigatingViewModel, ICeoDashboardPageViewModel
{
    #region Private Properties

    string _validationToken;
    string _ceoDashboardUrl;

    #endregion

    #region Public Properties

    public string ValidationToken
    {
        get => _validationToken;
        set => SetProperty(ref _validationToken, value);
    }

    public string CeoDashboardUrl
    {
        get => _ceoDashboardUrl;
        set => SetProperty(ref _ceoDashboardUrl, value);
    }

    public ICommand HandleNavigation { get; }
    #endregion

    #region Methods

    public CeoDashboardPageViewModel(
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper
    ) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        // Load does nothing when the last refresh is more recent than
        // ClientConstants.NeedsToRefreshTimeInSeconds.
        Load = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
        Retry = BaseCommand.FromTask(async () => await RetryLoadDataAsync());
        HandleNavigation = BaseCommand.FromTask(async (_) => await HandleNavigationAsync());

        // The URL is set here so the view has one before the first load runs.
        CeoDashboardUrl = GetCeoDashboardUrl();
    }

    protected override Task ClearModelData()
    {
        return ResetUIAsync();
    }

    /// <summary>
    /// The whole relative path is encoded, including '/', '?' and '=', so
    /// "co/dashboard?appType=mobile" is appended as "co%2Fdashboard%3FappType%3Dmobile".
    /// </summary>
    string GetCeoDashboardUrl() => 
        ClientConstants.SyreRaWebViewLandingBaseUri.AbsoluteUri +
        System.Net.WebUtility.UrlEncode("co/dashboard?appType=mobile");

    async Task LoadDataAsync(int secondsToRefresh)
    {
        await LoadDataInternalAsync(secondsToRefresh);
    }

    async Task RetryLoadDataAsync()
    {
        // The token is emptied before reloading; LoadDataInternalAsync refills it from UserData
        // unless the one-second check skips the reload.
        ValidationToken = string.Empty;
        await LoadDataInternalAsync(1);
    }

    async Task LoadDataInternalAsync(int secondsToRefresh)
    {
        if (!NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh))) return;

        // A missing UserData or token becomes an empty string, which SetPageErrorState treats as
        // the error case.
        ValidationToken = UserData?.ValidationToken ?? string.Empty;
        CeoDashboardUrl = GetCeoDashboardUrl();        

        // The time is recorded even when the token is blank, so a Load within the interval will
        // not try again; Retry's one-second interval does.
        LastRefreshTime = DateTime.UtcNow;

        await SetPageErrorState();
    }

    async Task SetPageErrorState()
    {
        // A blank token leads to the error message; any other token hides the error screen.
        if (ValidationToken.IsBlank())
            ShowErrorMessage("Please check your connection or try again later.");
        else
            ShowErrorScreen = false;

        await Task.CompletedTask;
    }

    async Task HandleNavigationAsync()
    {
        
        await Task.CompletedTask;
    }

    async Task ResetUIAsync()
    {
        ValidationToken = string.Empty;
        CeoDashboardUrl = string.Empty;

        await Task.CompletedTask;
    }

    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    #endregion
}
