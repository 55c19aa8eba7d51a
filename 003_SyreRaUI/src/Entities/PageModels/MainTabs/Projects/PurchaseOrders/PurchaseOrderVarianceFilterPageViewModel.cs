/*
 * Presents the open purchase orders of the current project as a selectable, searchable list and
 * hands the chosen one back to the add/edit purchase order page. The Load command fetches orders
 * from the purchase order service, drops closed, received and submitted ones, and caches the rest
 * until the project changes or the refresh interval passes. Search text narrows the cached list by
 * display name, and the display list is rebuilt from that subset, marking the order whose id
 * arrived through TransferredData. Tapping an order sends its id and name to the add/edit page
 * model and pops this page. ClearModelData resets the cached ids so that a later load does not
 * reuse stale state.
 */
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Extensions.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.PurchaseOrders;

public class PurchaseOrderVarianceFilterPageViewModel :
    SyreRaSearchViewModel, IPurchaseOrderVarianceFilterPageViewModel
{
    private readonly IPurchaseOrderService _purchaseOrderService;
    private readonly ICurrentProjectHelper _currentProjectHelper;

    /// <summary>
    /// Holds the fetched orders after status filtering; _searchedResults is the subset shown and is
    /// the same list instance when the search is blank.
    /// </summary>
    private List<PurchaseOrderBasicInfo> _allPurchaseOrders;
    private List<PurchaseOrderBasicInfo> _searchedResults;

    /// <summary>
    /// Id of the order shown as selected; -1 after a reset.
    /// </summary>
    private int _selectedVariancePoId;
    /// <summary>
    /// Project whose orders are cached; -1 after a reset, so the next load refetches unless the
    /// current project id is also -1.
    /// </summary>
    private int _projectId;

    private bool _showNoPurchaseOrdersScreen;

    public ObservableRangeCollection<SelectableItemDisplayModel> PurchaseOrdersDisplayList { get; set; } = [];

    public PurchaseOrderVarianceFilterPageViewModel(ICurrentProjectHelper currentProjectHelper,
        IPurchaseOrderService purchaseOrderService,
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper,
        navigationHelper)
    {
        _purchaseOrderService = purchaseOrderService;
        _currentProjectHelper = currentProjectHelper;

        // The constant passed here is the cache age in seconds beyond which a load fetches again.
        Load = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));

        _allPurchaseOrders = [];
        _searchedResults = [];

        // The command parameter is the tapped order's PurchaseOrderId.
        PopoutToAddEditPurchaseOrder =
            BaseCommand.FromTask<int>(async y => await PopoutToAddEditPurchaseOrderAsync(y));
    }

    public override object TransferredData
    {
        set
        {
            // Values that are not an int are ignored and the previous selection stays.
            if (value is not int selectedPoId) return;
            _selectedVariancePoId = selectedPoId;
        }
    }

    public ICommand PopoutToAddEditPurchaseOrder { get; }

    public bool ShowNoPurchaseOrdersScreen
    {
        get => _showNoPurchaseOrdersScreen;
        set => SetProperty(ref _showNoPurchaseOrdersScreen, value);
    }

    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    #region Functions
    private async Task LoadDataAsync(int secondsToRefresh)
    {
        // Empty-state screens are hidden while busy; the flags after the await are always reached
        // because the internal load catches its own exceptions.
        LoadCompleted = false;
        ShowNoMatchesFoundScreen = false;
        ShowNoPurchaseOrdersScreen = false;
        IsBusy = true;
        await LoadDataInternalAsync(secondsToRefresh);
        LoadCompleted = true;
        IsBusy = false;
    }

    private async Task LoadDataInternalAsync(int secondsToRefresh)
    {
        try
        {
            var isProjectIdInMemory = _projectId == _currentProjectHelper.ProjectId;
            var timespanToCheckFor = TimeSpan.FromSeconds(secondsToRefresh);

            // Skips the fetch for the same project refreshed recently, e.g. a 60 s interval with
            // the last refresh 30 s ago returns early and leaves the list unchanged.
            if (isProjectIdInMemory && !NeedsToRefresh(timespanToCheckFor))
                return;

            _projectId = _currentProjectHelper.ProjectId;

            // All statuses are requested and the unwanted ones are removed client-side below.
            var purchaseOrdersResponse =
                await _purchaseOrderService.GetPurchaseOrderListAsync(_currentProjectHelper.ProjectId,
                    PurchaseOrderStatusType.Any, PurchaseOrderVarianceType.None, -1);

            purchaseOrdersResponse.PurchaseOrderList.RemoveAll(c =>
                c.PurchaseOrderStatusType == PurchaseOrderStatusType.Closed);
            purchaseOrdersResponse.PurchaseOrderList.RemoveAll(c =>
                c.PurchaseOrderStatusType == PurchaseOrderStatusType.Received);
            purchaseOrdersResponse.PurchaseOrderList.RemoveAll(c =>
                c.PurchaseOrderStatusType == PurchaseOrderStatusType.Submitted);

            _allPurchaseOrders = purchaseOrdersResponse.PurchaseOrderList.ToList();

            await PerformSearchAsync(SearchBarText);
            await SetupPurchaseOrdersForDisplay();

            ShowErrorScreen = false;
            // Set only after a successful load, so a failure leaves the previous refresh time in
            // place.
            LastRefreshTime = DateTime.UtcNow;
        }
        catch (Exception e)
        {
            // The display list keeps its earlier contents when the fetch throws.
            ErrorHappened(e);
        }

        await Task.CompletedTask;
    }

    protected override async Task PerformSearchAsync(string searchBarText)
    {
        await FilterAssigneesBySearchStringAsync(searchBarText);
        await SetupPurchaseOrdersForDisplay();
        await Task.CompletedTask;
    }

    protected override async Task CancelSearchAsync()
    {
        await FilterAssigneesBySearchStringAsync(string.Empty);
        await SetupPurchaseOrdersForDisplay();
        await Task.CompletedTask;
    }

    protected override async Task NavigateToFilterPageAsync()
    {
        await Task.CompletedTask;
    }

    private async Task FilterAssigneesBySearchStringAsync(string searchText)
    {
        // A blank search shows every cached order.
        if (searchText.IsBlank())
        {
            _searchedResults = _allPurchaseOrders;
            return;
        }

        searchText = searchText.ToLowerInvariant();
        // Case-insensitive substring match, e.g. "abc" matches "PO-ABC-12".
        _searchedResults = _allPurchaseOrders
            .Where(po => po.DisplayName.Contains(searchText, StringComparison.OrdinalIgnoreCase))
            .ToList();

        await Task.CompletedTask;
    }

    protected override Task ClearModelData()
    {
        return ResetUIAsync();
    }

    private async Task ResetUIAsync()
    {
        PurchaseOrdersDisplayList.Clear();
        _selectedVariancePoId = -1;
        _projectId = -1;
        await Task.CompletedTask;
    }

    private async Task SetupPurchaseOrdersForDisplay()
    {
        // Items are ordered by display name, and only the one whose id equals
        // _selectedVariancePoId is marked selected.
        PurchaseOrdersDisplayList.ReplaceRange(_searchedResults.OrderBy(y => y.DisplayName)
            .Select(x => x.ConvertToDisplayModel(isSelected: x.PurchaseOrderId == _selectedVariancePoId)));

        // At most one empty-state screen shows: "no matches" when search text exists, "no purchase
        // orders" when it is empty.
        ShowNoMatchesFoundScreen = !PurchaseOrdersDisplayList.Any() && !string.IsNullOrEmpty(SearchBarText);
        ShowNoPurchaseOrdersScreen = !PurchaseOrdersDisplayList.Any() && string.IsNullOrEmpty(SearchBarText);

        await Task.CompletedTask;
    }

    private async Task PopoutToAddEditPurchaseOrderAsync(int selectedItemId)
    {
        BlockExecutingAppearingCommand = false;

        // Searches the full cached list; an unknown id does nothing and the page stays open.
        var selectedItem = _allPurchaseOrders.FirstOrDefault(c => c.PurchaseOrderId == selectedItemId);
        if (selectedItem != null)
        {
            var transferDataToSend = new SelectableItemDisplayModel
                { TypeId = selectedItem.PurchaseOrderId, Description = selectedItem.DisplayName };
            // The receiver gets the order id as TypeId and its display name as Description before
            // this page is popped.
            NavigationHelper.SendDataToModel<IPurchaseOrderVarianceFilterPageViewModel,
                IAddEditPurchaseOrderPageViewModel>(transferDataToSend);

            await NavigationHelper.PopAsync(Navigation);
        }
    }

    #endregion

    /// <summary>
    /// Lets callers set the time that the next NeedsToRefresh check measures from.
    /// </summary>
    public void SetLastRefreshTime(DateTime dateTime)
    {
        LastRefreshTime = dateTime;
    }
}
