/*
 * Backs the project financials landing page, which hosts a summary tab and, in some cases, a
 * budget tab. The overview page sends the selected project's basic info, which sets the title and
 * stores the project and contractor ids in the shared financials helper. Loads fetch combined
 * summary and budget data through the financials service. The busy state and the load result are
 * each sent through the navigation helper to both tab models. Tabs are built only when a load
 * starts with an empty tab list. Load refetches only when the data is stale, a new project was
 * picked, or no tabs exist.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Projects.Financials;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.ViewModels;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Financials;

public sealed class ProjectFinancialsLandingPageViewModel : NavigatingViewModel, IProjectFinancialsLandingPageViewModel, INavigatingViewModel
{
    public ProjectFinancialsLandingPageViewModel(
        IProjectFinancialsHelper projectFinancialsHelper,
        IProjectFinancialsService projectFinancialsService,
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        // Marks that no project has been received yet, so the first project info is treated as a
        // new selection; ClearModelData restores this value.
        _previousProjectId = -9999;
        _projectFinancialsHelper = projectFinancialsHelper;
        _projectFinancialsService = projectFinancialsService;
        _projectName = string.Empty;
        _tabsToAdd = new ObservableCollection<CustomTabViewModel>();

        IsBusy = false;

        // Load uses the 300-second window, so reopening the page within that time with tabs
        // present and the same project does not refetch.
        Load = BaseCommand.FromTask<LoadDataRequest>(async e =>
        {
            await LoadCommonTabDataAsync(SecondsToInitialLoad, e);
        });

        PopOutWhenViewFinancialsPermissionDenied = BaseCommand.FromTask(async () =>
        {
            await PopOutWhenViewFinancialsPermissionDeniedAsync();
        });
        
        // Retry passes a one-second window and RetryLoadData, so the tabs get the IsBusy state
        // rather than IsRefreshing.
        Retry = BaseCommand.FromTask(async () => { await LoadCommonTabDataAsync(1, LoadDataRequest.RetryLoadData); });
        
        TabsList = new MvvmHelpers.ObservableRangeCollection<CustomTabViewModel>();
    }

    /// <summary>
    /// Incoming transfer values are ignored; project info arrives through ReceiveData instead.
    /// </summary>
    public override object TransferredData
    {
        set
        {
            // does not transfer anything
        }
    }

    private readonly IProjectFinancialsHelper _projectFinancialsHelper;
    private readonly IProjectFinancialsService _projectFinancialsService;
    /// <summary>
    /// Staging list that is filled completely and then appended to TabsList in one AddRange call.
    /// </summary>
    private readonly ObservableCollection<CustomTabViewModel> _tabsToAdd;

    private const int SecondsToInitialLoad = 300;

    private bool _areTabsConstructed;
    private int _previousProjectId;
    private string _pageSubTitle;
    private string _pageTitle;
    private bool _isLandscapeMode;
    private string _projectName;

    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }

    public string PageSubTitle
    {
        get => _pageSubTitle;
        set => SetProperty(ref _pageSubTitle, value);
    }

    public bool IsLandscapeMode
    {
        get => _isLandscapeMode;
        set
        {
            SetProperty(ref _isLandscapeMode, value);
            // Landscape hides the subtitle, and portrait restores the project name kept in
            // _projectName, because PageSubTitle itself may have been blanked.
            PageSubTitle = _isLandscapeMode ? string.Empty : _projectName;
        }
    }

    public ICommand PopOutWhenViewFinancialsPermissionDenied { get; set; }

    public MvvmHelpers.ObservableRangeCollection<CustomTabViewModel> TabsList { get; set; }

    /// <summary>
    /// Dispatches on the sender type T. Project info from the overview page updates the page, and a
    /// LoadDataRequest from either tab starts a load. Both of these are skipped while IsBusy.
    /// </summary>
    public override void ReceiveData<T>(object dataToReceive)
    {
        if (typeof(T) == typeof(IProjectOverviewPageViewModel) && dataToReceive is ProjectBasicInfo projectInfo && !IsBusy)
            UpdateTabsAndLandingPageElements(projectInfo).ConfigureAwait(false);
        
        if ((typeof(T) == typeof(IProjectFinancialsSummaryViewModel) || typeof(T) == typeof(IProjectFinancialsBudgetViewModel))
                                                                        && dataToReceive is LoadDataRequest dataRequest && !IsBusy)
            LoadDataInternalAsync(dataRequest).ConfigureAwait(false);
        
        // Only a true payload from the budget details page triggers a refresh here, and only while
        // the data is younger than SecondsToInitialLoad; older data is not refreshed here.
        if (typeof(T) != typeof(IBudgetDetailsPageViewModel) || dataToReceive is not true) return;
        if (NeedsToRefresh(TimeSpan.FromSeconds(SecondsToInitialLoad))) return;
        LoadDataInternalAsync(LoadDataRequest.RefreshData).ConfigureAwait(false);
    }

    /// <summary>
    /// Helper ids go to -1 and the previous id goes back to the sentinel, so the next project info
    /// received resets the tabs.
    /// </summary>
    protected override Task ClearModelData()
    {
        _projectFinancialsHelper.CurrentContractorId = -1;
        _projectFinancialsHelper.CurrentProjectId = -1;
        _previousProjectId = -9999;

        PageTitle = string.Empty;
        PageSubTitle = string.Empty;
        TabsList.Clear();

        return Task.CompletedTask;
    }

    /// <summary>
    /// The summary tab is always added at position 0 and gets the whole response. The budget tab is
    /// created with null data and relies on the SendDataToModel broadcasts from later loads.
    /// </summary>
    private async Task ConstructTabsAsync(ProjectFinancialsDataTransfer response)
    {
        var shouldAddBudgetTab = false;
        
        _tabsToAdd.Clear();
        
        _tabsToAdd.Add(new CustomTabViewModel
        {   
            TabHeader = GetTranslation("ProjectFinancialsTabs_Summary"),
            TabPosition = 0,
            TemplatedView = NavigationHelper.SetupModelAndGetView<IProjectFinancialsSummaryViewModel>(response)
        });

        if (response.FinancialData.UsesCostCodes)
        {
            switch (UserData.CurrentUserType)
            {
                case UserType.Contractor:
                    shouldAddBudgetTab = true;
                    break;
                // A client reaches the contractor case only when the budget is visible to clients.
                // For example, a client with UsesCostCodes true and IsBudgetVisibleToClients false
                // sees only the summary tab, and any other user type falls to default.
                case UserType.Client when response.FinancialData.IsBudgetVisibleToClients:
                    goto case UserType.Contractor;
                default:
                    break;
            }
        }

        if (shouldAddBudgetTab)
        {
            _tabsToAdd.Add(new CustomTabViewModel
            {   
                TabHeader = GetTranslation("Budget"),
                TabPosition = 1,
                TemplatedView = NavigationHelper.SetupModelAndGetView<IProjectFinancialsBudgetViewModel>(null)
            });
        }
        
        TabsList.AddRange(_tabsToAdd);
        // Clearing the flag stops later Load calls from refetching just because a project was
        // selected.
        _projectFinancialsHelper.IsNewProjectSelected = false;
        await Task.CompletedTask;
    }

    /// <summary>
    /// InitialLoad and RetryLoadData map to IsBusy; any other request, such as RefreshData, maps to
    /// IsRefreshing.
    /// </summary>
    private LoadDataResponse GetResponseType(LoadDataRequest request) 
        => request == LoadDataRequest.InitialLoad || request == LoadDataRequest.RetryLoadData
            ? LoadDataResponse.IsBusy
            : LoadDataResponse.IsRefreshing;

    bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }

    /// <summary>
    /// When none of the three conditions hold, the existing tabs and data are kept and only the
    /// busy flags are reset.
    /// </summary>
    private async Task LoadCommonTabDataAsync(int secondsToRefresh,
        LoadDataRequest request = LoadDataRequest.InitialLoad)
    {
        if (NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh)) ||
            _projectFinancialsHelper.IsNewProjectSelected ||
            TabsList.IsEmpty())
        {
            IsBusy = true;
            LoadCompleted = false;
            
            // Emptying TabsList here makes LoadDataInternalAsync see no tabs and build them again
            // after the fetch.
            if (TabsList.Any()) TabsList.Clear();

            await LoadDataInternalAsync(request);
        }

        IsBusy = false;
        LoadCompleted = true;
    }

    private async Task LoadDataInternalAsync(LoadDataRequest request)
    {
        // Snapshot taken before the fetch. It decides whether a failure shows the page error and
        // whether tabs are built afterwards.
        _areTabsConstructed = TabsList.Any();

        var dataTransfer = new ProjectFinancialsDataTransfer
        {
            RequestType = request,
            ResponseType = GetResponseType(request)
        };
        
        try
        {
            // Both tab models receive the busy or refreshing state before the service call starts.
            await SetBusyStateAsync(dataTransfer.ResponseType);
            dataTransfer.FinancialData = await _projectFinancialsService.GetProjectFinancialsSummaryBudgetData(_projectFinancialsHelper.CurrentProjectId);
            _projectFinancialsHelper.UserCurrencySymbol = dataTransfer.FinancialData.UserCurrencySymbol;
            
            dataTransfer.ResponseType = LoadDataResponse.Success;
            // The timestamp is only updated on success, so a failed fetch leaves the previous
            // refresh time in place.
            LastRefreshTime = DateTime.UtcNow;
        }
        catch (Exception ex)
        {
            dataTransfer.Exception = ex;
            dataTransfer.ResponseType = LoadDataResponse.Fail;
        }

        // Success and failure results are both sent to both tabs, so tabs that already exist
        // handle their own error display.
        NavigationHelper.SendDataToModel<IProjectFinancialsLandingPageViewModel, IProjectFinancialsSummaryViewModel>(dataTransfer);
        NavigationHelper.SendDataToModel<IProjectFinancialsLandingPageViewModel, IProjectFinancialsBudgetViewModel>(dataTransfer);
        
        // A failure only becomes a page-level error when no tabs existed. With tabs present, the
        // error screen is hidden and the tabs are left as they are.
        if (dataTransfer.ResponseType == LoadDataResponse.Fail && !_areTabsConstructed)
        {
            ErrorHappened(dataTransfer.Exception);
            return;
        }
        
        ShowErrorScreen = false;
        if (!_areTabsConstructed) await ConstructTabsAsync(dataTransfer);
    }

    private async Task PopOutWhenViewFinancialsPermissionDeniedAsync()
    {
        // Notifies the overview page model with true before leaving this page.
        NavigationHelper.SendDataToModel<IProjectFinancialsLandingPageViewModel, IProjectOverviewPageViewModel>(true);
        await NavigationHelper.PopAsync(Navigation, false);
    }

    private async Task SetBusyStateAsync(LoadDataResponse response)
    {
        NavigationHelper.SendDataToModel<IProjectFinancialsLandingPageViewModel, IProjectFinancialsSummaryViewModel>(response);
        NavigationHelper.SendDataToModel<IProjectFinancialsLandingPageViewModel, IProjectFinancialsBudgetViewModel>(response);
        await Task.CompletedTask;
    }

    /// <summary>
    /// Sets the title and subtitle on every call, but resets the tabs, the helper ids and
    /// IsNewProjectSelected only when the project id changes. This method does not fetch anything.
    /// The IsNewProjectSelected flag makes the next Load refetch.
    /// </summary>
    private async Task UpdateTabsAndLandingPageElements(ProjectBasicInfo projectInfo)
    {
        var titlePrefix = GetTranslation("Financials");
        PageTitle = $"{titlePrefix}";
        PageSubTitle = projectInfo.Name;
        _projectName = projectInfo.Name;

        if (_previousProjectId != projectInfo.ProjectId)
        {
            TabsList.Clear();
            _tabsToAdd.Clear();
            
            _previousProjectId = projectInfo.ProjectId;

            _projectFinancialsHelper.CurrentContractorId = projectInfo.ContractorId;
            _projectFinancialsHelper.CurrentProjectId = projectInfo.ProjectId;
            
            _projectFinancialsHelper.IsNewProjectSelected = true;
        }
        else
        {
            // Same project as before: the existing tabs stay, and the page is marked loaded and
            // not busy.
            _projectFinancialsHelper.IsNewProjectSelected = false;
            LoadCompleted = true;
            IsBusy = false;
            return;
        }

        // A new project leaves the page busy and unloaded until a Load command runs.
        LoadCompleted = false;
        IsBusy = true;
        ShowErrorScreen = false;
        await Task.CompletedTask;
    }

    /// <summary>
    /// Lets callers set the timestamp that NeedsToRefresh compares against, which controls whether
    /// the next Load or budget-details refresh runs.
    /// </summary>
    public void SetLastRefreshTime(DateTime dateTime) => LastRefreshTime = dateTime;
}
