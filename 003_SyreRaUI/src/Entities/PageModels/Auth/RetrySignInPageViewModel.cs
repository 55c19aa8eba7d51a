/*
 * Drives the pop-up shown after a start-up communication error, so the user can run the start-up
 * sequence again. Load only marks the page as loaded and idle. Retry runs the checks in order
 * (offline usage, user validation, breaking version), then refreshes the user data and picks the
 * main page. A breaking version replaces the main page with the forced update page, and exceptions
 * are logged rather than rethrown.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.Interfaces.Auth;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.Navigation;

namespace SyreRa.UI.Entities.PageModels.Auth;

/// <inheritdoc cref="IRetrySignInPageViewModel" />
/// <summary>
/// Model that drives the retry sign in to authenticate the user; pop up displayed when a communication error happened at app startup
/// </summary>
public class RetrySignInPageViewModel : BaseAuthViewModel, IRetrySignInPageViewModel
{
    private readonly IAuthService _authService;
    private readonly IFeatureHelper _featureHelper;
    private readonly IPermissionsHelper _permissionsHelper;
    private readonly IUserDataHelper _userDataHelper;
    private readonly IVersionHelper _versionHelper;
    private readonly IProjectServiceRepository _projectService;
    private readonly IPersistedDataWrapper _persistedDataWrapper;

    #region Constructors and Destructors

    /// <inheritdoc />
    /// <summary>
    /// Default constructor
    /// </summary>
    public RetrySignInPageViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper,
        IVersionHelper versionHelper, IAuthService authService, IFeatureHelper featureHelper, 
        IPermissionsHelper permissionsHelper, INavigationHelper navigationHelper, IProjectServiceRepository projectService,
        IPersistedDataWrapper persistedDataWrapper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _authService = authService;
        _featureHelper = featureHelper;
        _permissionsHelper = permissionsHelper;
        _userDataHelper = userDataHelper;
        _versionHelper = versionHelper;
        _projectService = projectService;
        _persistedDataWrapper = persistedDataWrapper;
        
        // Load has no data to fetch; it only sets the state flags.
        Load = BaseCommand.FromTask(async _ => await LoadDataAsync());
        Retry = BaseCommand.FromTask(async _ => await RetrySignInAsync());
    }
    #endregion
    #region Methods to implement

    /// <inheritdoc />
    /// <summary>
    /// Clears bindable properties ands various objects to prevent memory leak once page has disappeared
    /// </summary>
    protected override Task ClearModelData()
    {
        return Task.CompletedTask;
    }

    #endregion
    #region Methods

    /// <summary>
    /// Loads the page
    /// </summary>
    private async Task LoadDataAsync()
    {
        LoadCompleted = true;
        IsBusy = false;

        // Awaiting a completed task keeps the method async although it does no asynchronous work.
        await Task.CompletedTask;
    }
    
    /// <summary>
    /// Performs the sign in login in again once app failed to authenticate the user the first time around
    /// </summary>
    private async Task RetrySignInAsync()
    {
        try
        {
            // The page stays busy and not loaded for the whole retry, and the finally block
            // reverts both flags.
            IsBusy = true;
            LoadCompleted = false;

            // Each guard returns early when it yields false, and the finally block still resets
            // the busy flags.
            if (!await PerformInitialCheckForOfflineUsageAsync()) return;
            
            if (!await IsUserValidatedAsync(true)) return;

            // This check runs only once the user is validated. A breaking version goes to the
            // forced update page and skips the user data update.
            if (await _versionHelper.IsLatestVersionBreaking())
            {
                NavigationHelper.SetMainPage<IForceAppUpdatePageViewModel>(Application.Current);
                return;
            }

            var authData = _userDataHelper.GetUserData();

            // The user data is refreshed from the auth data read just above before
            // SetApplicationMainPage chooses where to go.
            await UpdateUserData(_authService, _featureHelper, _permissionsHelper, authData, _persistedDataWrapper);
            await SetApplicationMainPage(_authService, _persistedDataWrapper, _projectService);
        }
        catch (Exception ex)
        {
            // Failures are only logged, and this handler does not navigate, so Retry can be
            // pressed again.
            LogException(ex);
        }
        finally
        {
            // Restores the idle state on every exit path, including early returns and exceptions.
            LoadCompleted = true;
            IsBusy = false;
        }
    }
    #endregion

}
