/*
 * Shows the purchase orders of the current project. It loads them from the purchase order service,
 * narrows them by an assignee, status and variance filter and then by search text, and publishes
 * the result grouped by item type. Three lists hold the stages in order: all loaded orders, the
 * filtered subset of those, and the search matches within that subset. A load calls the service
 * only when the last refresh is stale or the project changed; otherwise it reuses the cached list
 * and reapplies the filter only if it changed. Other pages report back through ReceiveData, which
 * either replaces the filter or clears LastRefreshTime so the next load fetches again.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.DisplayModels.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Extensions.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.PurchaseOrders
{
	public class PurchaseOrdersPageViewModel : SyreRaSearchViewModel, IPurchaseOrdersPageViewModel
	{
		private string _pageSubTitle;
		/// <summary>
		/// Supplies the project id, name, currency symbol and status that every load reads afresh,
		/// so a project switch is detected by comparing against _projectId.
		/// </summary>
		private readonly ICurrentProjectHelper _currentProjectHelper;
		private readonly IPurchaseOrderService _purchaseOrderService;
		/// <summary>
		/// Id of the project whose orders are in memory; a mismatch with the current project forces
		/// a fetch and a filter reset.
		/// </summary>
		private int _projectId;
		private string _userCurrencySymbol;
		private string _purchaseOrdersFilteredByText;
		/// <summary>
		/// Every order from the last successful fetch, drafts last; the filter and search stages
		/// are rebuilt from it.
		/// </summary>
		private List<PurchaseOrderListItemDisplayModel> _allPurchaseOrders;
		/// <summary>
		/// Output of the selected filter; when no filter is active this is the same list instance
		/// as _allPurchaseOrders.
		/// </summary>
		private List<PurchaseOrderListItemDisplayModel> _allFilteredPurchaseOrders;
		/// <summary>
		/// Orders from _allFilteredPurchaseOrders whose first label contains the search text; this
		/// is what gets grouped for display.
		/// </summary>
		private List<PurchaseOrderListItemDisplayModel> _searchResults;
		private PurchaseOrdersFilterDataTransfer _filterDataTransfer;
		/// <summary>
		/// Set by ReceiveData when the filter page returns different type ids, and consumed by the
		/// next cached load.
		/// </summary>
		private bool _hasFilterChanged;
		private string _noPurchaseOrdersTextByProjectStatus;
		private bool _canAddPurchaseOrder;
		private string _addPurchaseOrderToolbarItemImageSource;
		private string _termsAndConditionsDefaultText;
		/// <summary>
		/// Highest existing order number from the service; a new order is offered this value plus
		/// one.
		/// </summary>
		private long _lastPurchaseOrderNumber;
		private bool _isPurchaseOrderPrefixFeatureEnabled;
		private bool _defaultRequireSignatureToAcceptSetting;
		private bool _canUserEditFinancials;
		private bool _isPONotificationsEnabled;
		private bool _showNoPurchaseOrdersScreen;

		public PurchaseOrdersPageViewModel(IPurchaseOrderService purchaseOrderService,
										   ICurrentProjectHelper currentProjectHelper,
										   IAnalyticsService analyticsService,
										   IMessageDialogService dialogService,
										   IUserDataHelper userDataHelper,
										   INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
		{
			_currentProjectHelper = currentProjectHelper;
			_purchaseOrderService = purchaseOrderService;
			// Load reuses cached data within the standard refresh window, while Retry passes 1
			// second so it refetches almost every time.
			Load = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
			Retry = BaseCommand.FromTask(async () => await LoadDataAsync(1));
			PurchaseOrdersDisplayList = new ObservableRangeCollection<Grouping<string, PurchaseOrderListItemDisplayModel>>();
			// Starting empty keeps the Any() checks in the load's finally block working before the
			// first fetch completes.
			_allPurchaseOrders = [];
			_searchResults = [];
			_allFilteredPurchaseOrders = [];
			RefreshPurchaseOrdersDisplayList = BaseCommand.FromTask(async () => await RefreshPurchaseOrdersDisplayListAsync());
			NavigateToPurchaseOrderDetails = BaseCommand.FromTask<PurchaseOrderListItemDisplayModel>(async x => await NavigateToPurchaseOrderDetailsAsync(x));
			NavigateToAddPurchaseOrder = BaseCommand.FromTask(async () => await NavigateToAddPurchaseOrderAsync());
		}

		public string AddPurchaseOrderToolbarItemImageSource
		{
			get => _addPurchaseOrderToolbarItemImageSource;
			set => SetProperty(ref _addPurchaseOrderToolbarItemImageSource, value);
		}

		protected override Task ClearModelData() => ResetUIAsync();

		public ICommand RefreshPurchaseOrdersDisplayList { get; }

		public string PageTitle => NavigatingViewModel.GetTranslation("PurchaseOrders");

		public string PageSubTitle
		{
			get => _pageSubTitle;
			set => SetProperty(ref _pageSubTitle, value);
		}

		public string PurchaseOrdersFilteredByText
		{
			get => _purchaseOrdersFilteredByText;
			set => SetProperty(ref _purchaseOrdersFilteredByText, value);
		}

		public ObservableRangeCollection<Grouping<string, PurchaseOrderListItemDisplayModel>> PurchaseOrdersDisplayList { get; set; }

		public string UserCurrencySymbol
		{
			get => _userCurrencySymbol;
			set => SetProperty(ref _userCurrencySymbol, value);
		}

		public ICommand NavigateToPurchaseOrderDetails { get; }

		public ICommand NavigateToAddPurchaseOrder { get; }

		public bool ShowNoPurchaseOrdersScreen
		{
			get => _showNoPurchaseOrdersScreen;
			set => SetProperty(ref _showNoPurchaseOrdersScreen, value);
		}

		public string NoPurchaseOrdersTextByProjectStatus
		{
			get => _noPurchaseOrdersTextByProjectStatus;
			set => SetProperty(ref _noPurchaseOrdersTextByProjectStatus, value);
		}

		public bool CanAddPurchaseOrder
		{
			get => _canAddPurchaseOrder;
			set => SetProperty(ref _canAddPurchaseOrder, value);
		}

		/// <summary>
		/// Wraps the load in IsBusy, and the finally block clears the flag even if the load throws.
		/// </summary>
		private async Task LoadDataAsync(int secondsToRefresh)
		{
			IsBusy = true;
			try
			{
				await LoadDataInternalAsync(secondsToRefresh);
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Pull-to-refresh passes a 1-second threshold so it nearly always refetches, then tells
		/// the details page to refresh as well.
		/// </summary>
		private async Task RefreshPurchaseOrdersDisplayListAsync()
		{
			IsRefreshing = true;

			await LoadDataInternalAsync(1);
			await SendRefreshSignalsAsync();

			IsRefreshing = false;
		}

		/// <summary>
		/// Does all the loading; the page-level exception handler catches every failure, so callers
		/// are never interrupted.
		/// </summary>
		private async Task LoadDataInternalAsync(int secondsToRefresh)
		{
			try
			{
				PageSubTitle = _currentProjectHelper.ProjectName;
				UserCurrencySymbol = _currentProjectHelper.ProjectCurrencySymbol;

				var isProjectIdInMemory = _projectId == _currentProjectHelper.ProjectId;

				// only load data from API if 'LastRefreshTime' is not initialized (min value), more than secondsToRefresh seconds old, or the project changed
				if (!NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh)) && isProjectIdInMemory)
				{
					// In the cached path, only a filter change made on the filter page needs work;
					// the search text is reapplied inside the filter step.
					if (_hasFilterChanged)
					{
						await FilterPurchaseOrdersBySelectedFilterAsync();
						_hasFilterChanged = false;
					}
					await SetupBlankStateAsync();
					return;
				}

				// The filter is rebuilt on first use or after a project switch, because assignee
				// ids from one project would not apply to another.
				if (_filterDataTransfer is null || !isProjectIdInMemory)
				{
					ResetFilters();
				}

				_projectId = _currentProjectHelper.ProjectId;
				var purchaseOrdersResponse = await _purchaseOrderService.GetPurchaseOrderListAsync(_projectId, PurchaseOrderStatusType.AnyOrNone, PurchaseOrderVarianceType.Any, assigneeId: -1);
				// Computed before the financials check so the toolbar image in the finally block
				// reflects it even when the page closes. Prospecting projects can view orders but
				// not add them.
				CanAddPurchaseOrder = purchaseOrdersResponse.CanUserViewFinancials && _currentProjectHelper.ProjectStatus != ProjectStatus.Prospecting;
				_termsAndConditionsDefaultText = purchaseOrdersResponse.DefaultTermsAndConditionsByProject;

				// Without financial rights the page tells the project overview and closes itself
				// without animation; the finally block still runs.
				if (!purchaseOrdersResponse.CanUserViewFinancials)
				{
					NavigationHelper.SendDataToModel<IPurchaseOrdersPageViewModel, IProjectOverviewPageViewModel>(true);
					await NavigationHelper.PopAsync(Navigation, false);
					return;
				}

				_isPONotificationsEnabled = purchaseOrdersResponse.IsPONotificationsEnabled;

				// Prepopulate the list with values sorted by display name, followed by Drafts at the end
				purchaseOrdersResponse.PurchaseOrderList = [.. purchaseOrdersResponse.PurchaseOrderList.OrderBy(x => x.DisplayName)];
				// Where keeps the name order among drafts, so after the move the result reads, for
				// example, "A, C" then drafts "B, D".
				var draftPurchaseOrders = purchaseOrdersResponse.PurchaseOrderList.Where(x => x.PurchaseOrderStatusType == PurchaseOrderStatusType.Draft).ToList();
				purchaseOrdersResponse.PurchaseOrderList.RemoveAll(x => x.PurchaseOrderStatusType == PurchaseOrderStatusType.Draft);
				purchaseOrdersResponse.PurchaseOrderList.AddRange(draftPurchaseOrders);

				_canUserEditFinancials = purchaseOrdersResponse.CanUserEditFinancials;
				// Only fields of the sorted response list are mapped to display models; this list
				// replaces the previous one.
				_allPurchaseOrders = [.. purchaseOrdersResponse.PurchaseOrderList.Select(x => x.GetPurchaseOrderListItemDisplayModel())];
				_lastPurchaseOrderNumber = purchaseOrdersResponse.LastPurchaseOrderNumber;
				_isPurchaseOrderPrefixFeatureEnabled = purchaseOrdersResponse.IsPurchaseOrderPrefixFeatureEnabled;
				_defaultRequireSignatureToAcceptSetting = purchaseOrdersResponse.DefaultRequireSignatureToAcceptSetting;
				// Filtering runs before the blank-state setup so the display list is populated
				// when the empty-state flags are decided.
				await FilterPurchaseOrdersBySelectedFilterAsync();
				await SetupBlankStateAsync();
				ShowErrorScreen = false;
				LoadCompleted = true;
				// Stamped only on success, so a failed load leaves the previous time and the next
				// Load retries according to it.
				LastRefreshTime = DateTime.UtcNow;
			}
			catch (Exception e)
			{
				// Hides the add button after any failure, because the permission data may not have
				// arrived.
				CanAddPurchaseOrder = false;
				ErrorHappened(e);
			}
			finally
			{
				AddPurchaseOrderToolbarItemImageSource = CanAddPurchaseOrder ? "ic_plus.png" : string.Empty;
				// Runs on success and on error. "No matches" needs orders and an empty list (a
				// search or a filter left none). "No orders" needs no orders and no search text.
				// If the load failed before the list was replaced, these use the previous load's.
				ShowNoMatchesFoundScreen = _allPurchaseOrders.Any() && !PurchaseOrdersDisplayList.Any();
				ShowNoPurchaseOrdersScreen = !_allPurchaseOrders.Any() && string.IsNullOrEmpty(SearchBarText);
			}
		}

		/// <summary>
		/// Clears the page when its model data is dropped. Setting _projectId to -1 makes the next
		/// load treat the project as changed unless the current id is also -1, which forces a fetch
		/// and resets the filters.
		/// </summary>
		private async Task ResetUIAsync()
		{
			_projectId = -1;
			_isPurchaseOrderPrefixFeatureEnabled = false;
			PageSubTitle = string.Empty;
			PurchaseOrdersFilteredByText = string.Empty;
			PurchaseOrdersDisplayList.Clear();
			_allPurchaseOrders.Clear();
			UserCurrencySymbol = string.Empty;
			SearchBarText = string.Empty;
			CanAddPurchaseOrder = false;
			NoPurchaseOrdersTextByProjectStatus = string.Empty;
			_isPONotificationsEnabled = false;
			await Task.CompletedTask;
		}

		/// <summary>
		/// Type id -1 for status and assignee and 0 for variance are the "no filter" values that
		/// FilterPurchaseOrdersBySelectedFilterAsync skips. Only the assignee gets a description
		/// here.
		/// </summary>
		private void ResetFilters()
		{
			_filterDataTransfer = new PurchaseOrdersFilterDataTransfer
			{
				Status = new SelectableItemDisplayModel
				{
					TypeId = -1
				},
				Variance = new SelectableItemDisplayModel
				{
					TypeId = 0
				},
				Assignee = new SelectableItemDisplayModel
				{
					TypeId = -1,
					Description = NavigatingViewModel.GetTranslation("Anyone")
				}
			};
		}

		/// <summary>
		/// Search works on the already filtered list, so a search never brings back orders the
		/// filter excluded.
		/// </summary>
		protected override async Task PerformSearchAsync(string searchBarText)
		{
			await FilterPurchaseOrdersBySearchStringAsync(searchBarText);
			await SetupPurchaseOrdersForDisplay();
		}

		/// <summary>
		/// Searching for an empty string matches every filtered order, because Contains("") is
		/// true.
		/// </summary>
		protected override async Task CancelSearchAsync()
		{
			await FilterPurchaseOrdersBySearchStringAsync(string.Empty);
			await SetupPurchaseOrdersForDisplay();
		}

		protected override async Task NavigateToFilterPageAsync() => await NavigationHelper.NavigateAsync<IPurchaseOrdersFilterPageViewModel>(Navigation, _filterDataTransfer);

		/// <summary>
		/// The match is a case-insensitive substring test on FirstLabelText only; for example,
		/// "po-1" matches "PO-12".
		/// </summary>
		private async Task FilterPurchaseOrdersBySearchStringAsync(string searchText)
		{
			_searchResults = [.. _allFilteredPurchaseOrders.Where(i => i.FirstLabelText.ToLowerInvariant()
																		.Contains(searchText.ToLowerInvariant()))];
			await Task.CompletedTask;
		}

		private async Task SendRefreshSignalsAsync()
		{
			// Tells the details page to refresh after a pull-to-refresh.
			NavigationHelper.SendDataToModel<IPurchaseOrdersPageViewModel, IPurchaseOrderDetailsPageViewModel>(true);
			await Task.CompletedTask;
		}

		/// <summary>
		/// Acts only when no orders were loaded at all. Active and Completed projects share one
		/// message, Prospecting gets another, and any other status leaves the previous text in
		/// place.
		/// </summary>
		private async Task SetupBlankStateAsync()
		{
			if (!_allPurchaseOrders.Any())
			{
				ShowNoMatchesFoundScreen = false;
				ShowNoPurchaseOrdersScreen = true;
				switch (_currentProjectHelper.ProjectStatus)
				{
					case ProjectStatus.Active:
					case ProjectStatus.Completed:
						NoPurchaseOrdersTextByProjectStatus = NavigatingViewModel.GetTranslation("NoPurchaseOrdersOnThisProject");
						break;
					case ProjectStatus.Prospecting:
						NoPurchaseOrdersTextByProjectStatus = NavigatingViewModel.GetTranslation("NoPurchaseOrdersProspectStage");
						break;
				}
			}

			await Task.CompletedTask;
		}

		private async Task SetupPurchaseOrdersForDisplay()
		{
			// When there are no results, the grouped list is emptied. The empty-state flags are
			// set from whether search text is present.
			if (!_searchResults.Any())
			{
				PurchaseOrdersDisplayList.Clear();
				ShowNoMatchesFoundScreen = !string.IsNullOrEmpty(SearchBarText);
				ShowNoPurchaseOrdersScreen = string.IsNullOrEmpty(SearchBarText);
				OnPropertyChanged(nameof(PurchaseOrdersDisplayList));
				return;
			}

			// Groups are keyed by ItemType and sorted by that key. Within a group, items keep the
			// name-then-drafts order from the load.
			PurchaseOrdersDisplayList.ReplaceRange(_searchResults.GroupBy(i => i.ItemType)
																 .OrderBy(x => x.Key)
																 .Select(i => new Grouping<string, PurchaseOrderListItemDisplayModel>(i.Key, i)));
			OnPropertyChanged(nameof(PurchaseOrdersDisplayList));
			ShowNoMatchesFoundScreen = false;
			await Task.CompletedTask;
		}

		/// <summary>
		/// Applies assignee, then status, then variance, each narrowing the previous result. It
		/// then reapplies the current search text and redisplays, so both the cached and fresh
		/// paths end with an up-to-date list.
		/// </summary>
		private async Task FilterPurchaseOrdersBySelectedFilterAsync()
		{
			_allFilteredPurchaseOrders = _allPurchaseOrders;
			var shouldShowDefaultFilterText = true;

			if (_filterDataTransfer.Assignee.TypeId != -1)
			{
				shouldShowDefaultFilterText = false;
				// filter purchase orders issued to selected person
				_allFilteredPurchaseOrders = [.. _allFilteredPurchaseOrders.Where(po => po.IssuedTo == _filterDataTransfer.Assignee.TypeId)];
			}

			if (_filterDataTransfer.Status.TypeId != -1)
			{
				shouldShowDefaultFilterText = false;
				// filter purchase orders based on their status
				_allFilteredPurchaseOrders = [.. _allFilteredPurchaseOrders.Where(po => (int)po.PurchaseOrderStatusType == _filterDataTransfer.Status.TypeId)];
			}

			// Variance uses 0 rather than -1 as its "any" value, matching ResetFilters and the Any
			// variance requested from the service.
			if (_filterDataTransfer.Variance.TypeId != 0)
			{
				shouldShowDefaultFilterText = false;
				// filter purchase orders based on their variance
				_allFilteredPurchaseOrders = [.. _allFilteredPurchaseOrders.Where(po => (int)po.PurchaseOrderVarianceType == _filterDataTransfer.Variance.TypeId)];
			}

			// If any filter is active, the text names all three descriptions, including inactive
			// ones. With only a status filter set it reads "Showing: <status> + Issued To Anyone +
			// <variance description>".
			PurchaseOrdersFilteredByText = shouldShowDefaultFilterText
												? $"{NavigatingViewModel.GetTranslation("Showing")}: {NavigatingViewModel.GetTranslation("All")} {NavigatingViewModel.GetTranslation("PurchaseOrders")}"
												: $"{NavigatingViewModel.GetTranslation("Showing")}: {_filterDataTransfer.Status.Description} + {NavigatingViewModel.GetTranslation("Issued")} {NavigatingViewModel.GetTranslation("To", false, true)} {_filterDataTransfer.Assignee.Description} + {_filterDataTransfer.Variance.Description}";
			await FilterPurchaseOrdersBySearchStringAsync(SearchBarText);
			await SetupPurchaseOrdersForDisplay();
		}

		private async Task NavigateToPurchaseOrderDetailsAsync(PurchaseOrderListItemDisplayModel selectedPurchaseOrder)
		{
			// Drafts open in the editor with their existing number; other orders open read-only
			// details by id. Unlike a new order, the draft transfer does not pass the
			// financial-edit or notification settings.
			if (selectedPurchaseOrder.PurchaseOrderStatusType == PurchaseOrderStatusType.Draft)
			{
				var dataTransfer = new AddEditPurchaseOrderDataTransfer
				{
					IsFromAddNewPurchaseOrder = false,
					PurchaseOrderId = selectedPurchaseOrder.ItemId,
					DefaultTermsAndConditions = _termsAndConditionsDefaultText,
					PurchaseOrderNumber = selectedPurchaseOrder.Number,
					DefaultRequireSignatureToAcceptSetting = _defaultRequireSignatureToAcceptSetting,
					IsPurchaseOrderPrefixFeatureEnabled = _isPurchaseOrderPrefixFeatureEnabled
				};
				await NavigationHelper.NavigateAsync<IAddEditPurchaseOrderPageViewModel>(Navigation, dataTransfer);
			}
			else
			{
				await NavigationHelper.NavigateAsync<IPurchaseOrderDetailsPageViewModel>(Navigation, selectedPurchaseOrder.ItemId);
			}
		}

		private async Task NavigateToAddPurchaseOrderAsync()
		{
			// Guards the command even if the toolbar item is tapped while adding is not allowed,
			// for example after a failed load.
			if(!CanAddPurchaseOrder) return;

			// PurchaseOrderId -1 together with IsFromAddNewPurchaseOrder marks a new order; if the
			// last number was 41, the editor is offered 42.
			var dataTransfer = new AddEditPurchaseOrderDataTransfer
			{
				IsFromAddNewPurchaseOrder = true,
				PurchaseOrderId = -1,
				DefaultTermsAndConditions = _termsAndConditionsDefaultText,
				PurchaseOrderNumber = _lastPurchaseOrderNumber + 1,
				DefaultRequireSignatureToAcceptSetting = _defaultRequireSignatureToAcceptSetting,
				IsPurchaseOrderPrefixFeatureEnabled = _isPurchaseOrderPrefixFeatureEnabled,
				CanUserEditFinancials = _canUserEditFinancials,
				IsPONotificationsEnabled = _isPONotificationsEnabled
			};
			await NavigationHelper.NavigateAsync<IAddEditPurchaseOrderPageViewModel>(Navigation, dataTransfer);
		}

		/// <summary>
		/// The filter and refresh branches are independent if statements, so one call could in
		/// principle affect both.
		/// </summary>
		public override void ReceiveData<T>(object dataToReceive)
		{
			if (typeof(T) == typeof(IPurchaseOrdersFilterPageViewModel))
			{
				if (dataToReceive is PurchaseOrdersFilterDataTransfer filterDataTransfer)
				{
					// Only type ids are compared, so returning the same choices does not trigger
					// refiltering even if descriptions differ.
					_hasFilterChanged = filterDataTransfer.Assignee.TypeId != _filterDataTransfer.Assignee.TypeId ||
										filterDataTransfer.Status.TypeId != _filterDataTransfer.Status.TypeId ||
										filterDataTransfer.Variance.TypeId != _filterDataTransfer.Variance.TypeId;
					_filterDataTransfer = filterDataTransfer;
				}
			}

			// Because && binds tighter than ||, any data from the details page forces a refetch,
			// while the add/edit page forces one only when it sends true. Setting MinValue makes
			// NeedsToRefresh report stale on the next load.
			if (typeof(T) == typeof(IPurchaseOrderDetailsPageViewModel) ||
				typeof(T) == typeof(IAddEditPurchaseOrderPageViewModel) && dataToReceive is bool b && b)
				LastRefreshTime = DateTime.MinValue;
		}
	}
}
