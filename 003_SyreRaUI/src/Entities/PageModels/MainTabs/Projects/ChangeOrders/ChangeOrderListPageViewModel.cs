using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.ChangeOrderServices;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;
using SyreRa.UI.Entities.Extensions.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;

/// <summary>
/// A project's change orders grouped by status, searchable by name; a row opens the order's
/// details (a draft opens for editing), and the toolbar adds a new one.
/// </summary>
public class ChangeOrderListPageViewModel : SyreRaSearchViewModel, IChangeOrderListPageViewModel
{
    private readonly IChangeOrderRepository _changeOrderRepository;
    private readonly ICurrentProjectHelper _currentProjectHelper;
    private readonly IPermissionsHelper _permissionsHelper;

    private int _projectId;
    private List<ChangeOrder> _changeOrders = new();
    private string? _pageTitle;
    private string? _pageSubTitle;
    private ObservableRangeCollection<Grouping<string, ChangeOrderItemDisplayModel>> _changeOrderList;
    private bool _showNoChangeOrdersScreen;
    private bool _isChangeOrderListEmpty;
    private string? _noChangeOrdersForProjectText;
    private string? _projectCurrencySymbol;
    private string? _createChangeOrderButtonText;
    private bool _canUserEditFinancials;
    private string? _createChangeOrderToolbarIconSource;
    private bool _canUsersAddEditChangeOrders;

    public ChangeOrderListPageViewModel(IChangeOrderRepository changeOrderRepository, ICurrentProjectHelper currentProjectHelper,
        IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper, IPermissionsHelper permissionsHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _changeOrderRepository = changeOrderRepository;
        _currentProjectHelper = currentProjectHelper;
        _permissionsHelper = permissionsHelper;

        ChangeOrderList = new ObservableRangeCollection<Grouping<string, ChangeOrderItemDisplayModel>>();
        CreateChangeOrderToolbarIconSource = "ic_add.png";

        Load = BaseCommand.FromTask(() => LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
        Retry = BaseCommand.FromTask(() => LoadDataAsync(0));
        RefreshChangeOrders = BaseCommand.FromTask(RefreshChangeOrdersAsync);
        NavigateToChangeOrderDetails = BaseCommand.FromTask<ChangeOrderItemDisplayModel>(NavigateToChangeOrderDetailsAsync);
        AddChangeOrder = BaseCommand.FromTask(AddChangeOrderAsync);
        // Change orders have no filter page: without a command the search bar shows no filter button.
        NavigateToFilterPage = null;
    }

    /// <summary>
    /// The project's id; another project always loads afresh.
    /// </summary>
    public override object TransferredData
    {
        set
        {
            if (value is not int projectId)
                return;

            if (_projectId != projectId)
            {
                LastRefreshTime = DateTime.MinValue;
                SearchBarText = string.Empty;
                ChangeOrderList.Clear();
            }
            _projectId = projectId;
        }
    }

    public string? PageTitle { get => _pageTitle; set => SetProperty(ref _pageTitle, value); }

    public string? PageSubTitle { get => _pageSubTitle; set => SetProperty(ref _pageSubTitle, value); }

    public ObservableRangeCollection<Grouping<string, ChangeOrderItemDisplayModel>> ChangeOrderList
    {
        get => _changeOrderList;
        set => SetProperty(ref _changeOrderList, value);
    }

    public bool ShowNoChangeOrdersScreen { get => _showNoChangeOrdersScreen; set => SetProperty(ref _showNoChangeOrdersScreen, value); }

    /// <summary>
    /// The page hides its search bar while the project has no change orders at all.
    /// </summary>
    public bool IsChangeOrderListEmpty { get => _isChangeOrderListEmpty; set => SetProperty(ref _isChangeOrderListEmpty, value); }

    public ICommand RefreshChangeOrders { get; }

    public ICommand NavigateToChangeOrderDetails { get; }

    public string? NoChangeOrdersForProjectText { get => _noChangeOrdersForProjectText; set => SetProperty(ref _noChangeOrdersForProjectText, value); }

    public string? ProjectCurrencySymbol { get => _projectCurrencySymbol; set => SetProperty(ref _projectCurrencySymbol, value); }

    public string? CreateChangeOrderButtonText { get => _createChangeOrderButtonText; set => SetProperty(ref _createChangeOrderButtonText, value); }

    public bool CanUserEditFinancials { get => _canUserEditFinancials; set => SetProperty(ref _canUserEditFinancials, value); }

    public string? CreateChangeOrderToolbarIconSource { get => _createChangeOrderToolbarIconSource; set => SetProperty(ref _createChangeOrderToolbarIconSource, value); }

    public ICommand AddChangeOrder { get; }

    public bool CanUsersAddEditChangeOrders { get => _canUsersAddEditChangeOrders; set => SetProperty(ref _canUsersAddEditChangeOrders, value); }

    /// <summary>
    /// A saved, approved, declined or deleted change order makes the next load read the list again.
    /// </summary>
    public override void ReceiveData<T>(object dataToReceive)
    {
        if (dataToReceive is true)
            LastRefreshTime = DateTime.MinValue;
    }

    protected override async Task ClearModelData()
    {
        await base.ClearModelData();
        _changeOrders.Clear();
        ChangeOrderList.Clear();
    }

    private async Task LoadDataAsync(int secondsBeforeRefresh)
    {
        ShowErrorScreen = false;
        IsBusy = true;
        LoadCompleted = false;

        await LoadDataInternalAsync(secondsBeforeRefresh);

        IsBusy = false;
        LoadCompleted = true;
    }

    private async Task RefreshChangeOrdersAsync()
    {
        IsRefreshing = true;
        await LoadDataInternalAsync(0);
        IsRefreshing = false;
    }

    private async Task LoadDataInternalAsync(int secondsBeforeRefresh)
    {
        try
        {
            if (!NeedsToRefresh(TimeSpan.FromSeconds(secondsBeforeRefresh)))
                return;

            PageTitle = _currentProjectHelper.ProjectChangeOrdersPluralName;
            PageSubTitle = _currentProjectHelper.ProjectName;
            ProjectCurrencySymbol = _currentProjectHelper.ProjectCurrencySymbol;
            CreateChangeOrderButtonText = string.Format(GetTranslation("CreateChangeOrder"), _currentProjectHelper.ProjectChangeOrderSingularName);
            NoChangeOrdersForProjectText = GetTranslation("NoResultsFound");

            var response = await _changeOrderRepository.GetChangeOrderList(_projectId);
            _changeOrders = response?.ChangeOrderList ?? new List<ChangeOrder>();
            CanUsersAddEditChangeOrders = response?.CanUserAddEditChangeOrders ?? false;
            CanUserEditFinancials = response?.CanUserEditFinancials ?? false;

            IsChangeOrderListEmpty = ShowNoChangeOrdersScreen = !_changeOrders.Any();
            await PerformSearchAsync(SearchBarText);

            ShowErrorScreen = false;
            LastRefreshTime = DateTime.UtcNow;
        }
        catch (Exception ex)
        {
            ErrorHappened(ex);
        }
    }

    /// <summary>
    /// Groups the matching change orders by status (drafts, awaiting approval, approved,
    /// declined, ...), newest first within a group.
    /// </summary>
    protected override Task PerformSearchAsync(string searchBarText)
    {
        var matches = _changeOrders.Where(x => searchBarText.IsBlank() || (x.Name ?? string.Empty).Contains(searchBarText, StringComparison.OrdinalIgnoreCase));

        ChangeOrderList.ReplaceRange(matches
            .GroupBy(x => x.Status)
            .OrderBy(group => group.Key)
            .Select(group => new Grouping<string, ChangeOrderItemDisplayModel>(group.Key.GetChangeOrderStatusStringFromEnum(),
                group.OrderByDescending(x => x.CreatedDate).Select(GetChangeOrderItemDisplayModel))));

        ShowNoMatchesFoundScreen = _changeOrders.Any() && !ChangeOrderList.Any();
        return Task.CompletedTask;
    }

    protected override async Task CancelSearchAsync() => await PerformSearchAsync(string.Empty);

    protected override Task NavigateToFilterPageAsync() => Task.CompletedTask;

    private ChangeOrderItemDisplayModel GetChangeOrderItemDisplayModel(ChangeOrder changeOrder) => new()
    {
        ItemId = changeOrder.ChangeOrderId,
        FirstLabelText = changeOrder.Name,
        SecondLabelText = changeOrder.Status.GetChangeOrderStatusStringFromEnum(),
        ThirdLabelText = changeOrder.CreatedDate.ToString(_currentProjectHelper.ProjectDateFormat, true),
        ChangeOrderStatus = changeOrder.Status,
        TotalAmount = changeOrder.TotalAmount,
        GroupHeader = changeOrder.Status.GetChangeOrderStatusStringFromEnum()
    };

    private async Task NavigateToChangeOrderDetailsAsync(ChangeOrderItemDisplayModel changeOrder)
    {
        if (changeOrder == null)
            return;

        // A draft is still being written: whoever may edit change orders opens it for editing.
        if (changeOrder.ChangeOrderStatus == ChangeOrderStatusType.Draft && CanUsersAddEditChangeOrders)
        {
            await NavigationHelper.NavigateAsync<IAddEditChangeOrderPageViewModel>(Navigation,
                new AddEditChangeOrderPageDataTransfer { ChangeOrderId = changeOrder.ItemId, IsDraftChangeOrder = true });
            return;
        }

        // A contractor user without financial access opens the details without figures.
        if (UserData.CurrentUserType == UserType.Builder && !_permissionsHelper.Permissions.CanViewFinancials)
        {
            await NavigationHelper.NavigateAsync<INoViewFinancialUserChangeOrderDetailsPageViewModel>(Navigation,
                new ChangeOrderDetailsPageDataTransfer { ChangeOrderId = changeOrder.ItemId });
            return;
        }

        await NavigationHelper.NavigateAsync<IChangeOrderDetailsPageViewModel>(Navigation,
            new ChangeOrderDetailsPageDataTransfer { ChangeOrderId = changeOrder.ItemId });
    }

    private async Task AddChangeOrderAsync()
    {
        await NavigationHelper.NavigateAsync<IAddEditChangeOrderPageViewModel>(Navigation,
            new AddEditChangeOrderPageDataTransfer { ChangeOrderId = 0, IsDraftChangeOrder = false });
    }
}
