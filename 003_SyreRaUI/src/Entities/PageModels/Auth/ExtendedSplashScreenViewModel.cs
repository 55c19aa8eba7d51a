using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.DataTransfer.AppInit;
using SyreRa.UI.Entities.Interfaces.Auth;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.Navigation;

namespace SyreRa.UI.Entities.PageModels.Auth;

/// <summary>
/// View model that serves as the splash screen then navigates the user towards the appropriate place based on their Sign In status
/// </summary>
public class ExtendedSplashScreenViewModel : BaseAuthViewModel, IExtendedSplashScreenViewModel
{
    private readonly IAuthService _authService;
    private readonly IUserDataHelper _userDataHelper;
    private readonly IFeatureHelper _featureHelper;
    private readonly IPermissionsHelper _permissionsHelper;
    private readonly IPersistedDataWrapper _persistedDataWrapper;
    private readonly IVersionHelper _versionHelper;

    private bool _isRefreshing;
    private Dictionary<string, object> _options;
    
    private readonly IHttpHelper _httpHelper;
    private readonly IProjectServiceRepository _projectService;

    #region Constructors and Destructors

    /// <inheritdoc />
    /// <summary>
    /// Creates a new instance of <see cref="ExtendedSplashScreenViewModel"/>
    /// </summary>
    public ExtendedSplashScreenViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, 
        IAuthService authService, IFeatureHelper featureHelper, IPermissionsHelper permissionsHelper, IVersionHelper versionHelper,
        INavigationHelper navigationHelper, IPersistedDataWrapper persistedDataWrapper, IHttpHelper httpHelper, IProjectServiceRepository projectServiceRepository)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _authService = authService;
        _userDataHelper = userDataHelper;
        _featureHelper = featureHelper;
        _permissionsHelper = permissionsHelper;
        _persistedDataWrapper = persistedDataWrapper;
        _versionHelper = versionHelper;
        _httpHelper = httpHelper;
        _projectService = projectServiceRepository;
        
        // Wraps LoadAsync so the page's load trigger runs the whole startup sequence; every step
        // below is awaited in order inside one try block.
        Load = BaseCommand.FromTask(_ => LoadAsync());
        // A single empty document id: the start-up checks run offline and under maintenance too
        // (the maintenance page's Retry comes back here), never behind the offline-not-supported
        // screen.
        LocalStorageDocuments = [string.Empty];
    }
    #endregion
    #region Properties

    /// <inheritdoc />
    public override object TransferredData
    {
        set
        {
            // Anything other than a SplashScreenDataTransfer, including null, resets both fields,
            // so stale options from an earlier navigation never leak into this load.
            if (value is SplashScreenDataTransfer data)
            {
                _options = data.Options;
                _isRefreshing = data.IsFromRefresh;
                return;
            }

            _options = null;
            _isRefreshing = false;
        }
    }

    /// <inheritdoc />
    /// <summary>
    /// Used to send data to this Model via <see cref="P:SyreRa.UI.Entities.PageModels.Base.BaseModel.TransferredData" /> (see <see cref="INavigationHelper.SendDataToModel{TSource,TDestination}(object)" />
    /// </summary>
    /// <param name="dataToReceive">The data to receive, sent by another Model</param>
    public override void ReceiveData<T>(object dataToReceive)
    {
        TransferredData = dataToReceive;
    }

    #endregion
    #region Methods to implement

    /// <inheritdoc />
    /// <summary>
    /// Clears some properties to prevent memory leaks when the page is removed from memory
    /// </summary>
    protected override Task ClearModelData()
    {
        _options = null;
        _isRefreshing = false;

        return Task.CompletedTask;
    }

    #endregion
    #region Methods

    /// <summary>
    /// Performs pre-requirement check and navigates the application towards the appropriate place
    /// </summary>
    private async Task LoadAsync()
    {
        // Busy and error flags are reset before any check runs, so a repeated load starts from a
        // clean screen state.
        LoadCompleted = true;
        IsBusy = false;
        
        ShowErrorScreen = false;
        ShowOfflineNotSupportedScreen = false;
        HideBanner();

        try
        {
            // Each gate returns early when it has already handled navigation or messaging itself;
            // later steps run only when it reports true.
            if (!await PerformInitialCheckForOfflineUsageAsync()) return;

            // Must run before user validation so the sign-in request goes to the saved environment
            // rather than the default one.
            SetEnvironmentParameter();

            if (!await IsUserValidatedAsync()) return;
            
            // A breaking version stops startup here, before user data is refreshed, so no calls
            // are made against an incompatible server contract.
            if (await _versionHelper.IsLatestVersionBreaking())
            {
                NavigationHelper.SetMainPage<IForceAppUpdatePageViewModel>(Application.Current);
                return;
            }

            var authData = _userDataHelper.GetUserData();

            // User data, features and permissions are refreshed before the main page is chosen,
            // because that choice reads the refreshed state.
            await UpdateUserData(_authService, _featureHelper, _permissionsHelper, authData, _persistedDataWrapper);
            await SetApplicationMainPage(_authService, _persistedDataWrapper, _projectService);
        }
        catch (Exception ex)
        {
            ErrorHappened(ex);
            // The splash page is replaced by the maintenance page on any exception, so its own
            // error screen stays hidden.
            ShowErrorScreen = false;

            // Sent before SetMainPage so the maintenance model already holds the translated
            // message when it is created.
            NavigationHelper.SendDataToModel<IExtendedSplashScreenViewModel, IMaintenancePageViewModel>(
                GetTranslation("AppOffline"));
            NavigationHelper.SetMainPage<IMaintenancePageViewModel>(Application.Current);
        }
    }

    private void SetEnvironmentParameter()
    {
        // Without the environment selector, the saved value is ignored and the built-in
        // environment is kept.
        if (!ClientConstants.IsEnvironmentSelectorVisible) return;

        var definedEnvironment = _persistedDataWrapper.GetObject<string>("EnvironmentConfig", string.Empty);

        // An empty or missing saved value means no environment was chosen, so nothing changes.
        if (string.IsNullOrEmpty(definedEnvironment)) return;

        // Enum.Parse throws on a name that is not a member; that exception is caught in LoadAsync
        // and ends on the maintenance page.
        var environmentConfig = (EnvironmentConfigurations)Enum.Parse(typeof(EnvironmentConfigurations), definedEnvironment);
        ClientConstants.ModifyEnvironment(environmentConfig);
        // Refreshes the HTTP client's base URL after ModifyEnvironment has changed the
        // environment; skipped when no helper is injected.
        _httpHelper?.ModifyClientUrl();
    }

    #endregion
}
