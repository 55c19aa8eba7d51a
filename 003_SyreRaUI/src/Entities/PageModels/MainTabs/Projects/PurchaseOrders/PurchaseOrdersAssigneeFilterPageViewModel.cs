/*
 * Lets the user pick a partner for a purchase order, either as the list filter's assignee or as
 * the recipient on the add/edit purchase order page. The IsFromAddEditPurchaseOrderPage flag in
 * the transferred data decides which it is. TransferredData must be set before Load, because the
 * fetch, the title and the "Anyone" row all read that flag and the current assignee id. Loading
 * fetches assignable users, keeps the partners sorted by display name and applies the current
 * search text. It then builds rows that mark the current assignee. Picking a row sends it back to
 * the page that matches the flag and closes this one.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.ContractorListServices;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.PurchaseOrders;

public class PurchaseOrdersAssigneeFilterPageViewModel : SyreRaSearchViewModel, IPurchaseOrdersAssigneeFilterPageViewModel
{
	private readonly IContractorListServiceRepository _contractorListServiceRepository;
	private List<AssignableUser> _searchedResults;
	private List<AssignableUser> _allAssignableUsers;
	private SelectableUserDisplayModel _assignedToAnyoneDisplayModel;
	private int _selectedAssigneeId;
	private PurchaseOrdersFilterDataTransfer _selectedAssigneeDataTransfer;

	public PurchaseOrdersAssigneeFilterPageViewModel(
		IContractorListServiceRepository contractorListServiceRepository,
		IAnalyticsService analyticsService,
		IMessageDialogService dialogService,
		IUserDataHelper userDataHelper,
		INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
	{
		_contractorListServiceRepository = contractorListServiceRepository;

		// Load passes the client refresh constant and wraps the work in the busy flags, while
		// Retry passes 1 and calls the inner load directly, without touching LoadCompleted or
		// IsBusy.
		Load = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
		Retry = BaseCommand.FromTask(async () => await LoadDataInternalAsync(1));

		AssignableUsersDisplayList = new ObservableRangeCollection<SelectableUserDisplayModel>();
		PopoutToPurchaseOrdersFilterPage = BaseCommand.FromTask<SelectableUserDisplayModel>(PopoutToPurchaseOrdersFilterPageAsync);

		// Both lists start empty, so a search before the first load filters an empty list instead
		// of a null one.
		_allAssignableUsers = [];
		_searchedResults = [];
	}

	private string _pageTitle;
	public string PageTitle
	{
		get => _pageTitle;
		set => SetProperty(ref _pageTitle, value);
	}

	public override object TransferredData
	{
		set
		{
			if (value is not PurchaseOrdersFilterDataTransfer selectedAssignee) return;

			_selectedAssigneeDataTransfer = selectedAssignee;
			// The incoming assignee's TypeId seeds the id used to mark the matching row as
			// selected.
			_selectedAssigneeId = selectedAssignee.Assignee.TypeId;
			PageTitle = NavigatingViewModel.GetTranslation(_selectedAssigneeDataTransfer.IsFromAddEditPurchaseOrderPage ? "IssuePurchaseOrderTo" : "IssuedTo");
		}
	}

	public SelectableUserDisplayModel AssignedToAnyoneFilterRow
	{
		get => _assignedToAnyoneDisplayModel;
		set => SetProperty(ref _assignedToAnyoneDisplayModel, value);
	}
	public ObservableRangeCollection<SelectableUserDisplayModel> AssignableUsersDisplayList { get; set; }
	public ICommand PopoutToPurchaseOrdersFilterPage { get; }

	private async Task LoadDataAsync(int secondsToRefresh)
	{
		LoadCompleted = false;
		IsBusy = true;
		// Errors are caught inside LoadDataInternalAsync, so LoadCompleted and IsBusy are reset
		// even when the fetch fails.
		await LoadDataInternalAsync(secondsToRefresh);

		LoadCompleted = true;
		IsBusy = false;
	}

	private async Task LoadDataInternalAsync(int secondsToRefresh)
	{
		try
		{
			_allAssignableUsers = await _contractorListServiceRepository.GetAssignableUsersList(secondsToRefresh, _selectedAssigneeDataTransfer.IsFromAddEditPurchaseOrderPage);
			// Only trade partners (Partner, the type the server and the other screens give them)
			// are kept, ordered by display name, so both the full list and the search results
			// follow that order.
			_allAssignableUsers = _allAssignableUsers.Where(user => user.CoConUserType == UserType.Partner).OrderBy(x => x.DisplayName).ToList();
			// Applying the current search text here keeps an existing query in force after a
			// reload; PerformSearchAsync already rebuilds the rows, so the next line builds them a
			// second time.
			await PerformSearchAsync(SearchBarText);

			await SetupAssigneesForDisplay();
			BuildAssignedToAnyoneFilter();
			ShowErrorScreen = false;
			// LastRefreshTime and the hidden error screen are only set when every step above
			// succeeded.
			LastRefreshTime = DateTime.UtcNow;
		}
		catch (Exception e)
		{
			ErrorHappened(e);
		}

		await Task.CompletedTask;
	}

	protected override async Task PerformSearchAsync(string searchBarText)
	{
		await FilterAssigneesBySearchStringAsync(searchBarText);
		await SetupAssigneesForDisplay();
		await Task.CompletedTask;
	}

	protected override async Task CancelSearchAsync()
	{
		await FilterAssigneesBySearchStringAsync(string.Empty);
		await SetupAssigneesForDisplay();
		await Task.CompletedTask;
	}

	/// <summary>
	/// This picker has no filter page of its own, so the override does nothing.
	/// </summary>
	protected override async Task NavigateToFilterPageAsync()
	{
		await Task.CompletedTask;
	}

	private async Task FilterAssigneesBySearchStringAsync(string searchText)
	{
		// Blank text makes the results the same list object as the full list, and the no-matches
		// screen shows only when there are no partners at all.
		if (searchText.IsBlank())
		{
			_searchedResults = _allAssignableUsers;
			ShowNoMatchesFoundScreen = !_searchedResults.Any();
			return;
		}

		searchText = searchText.ToLowerInvariant();
		// A user matches when the text appears anywhere in the first, last or display name,
		// ignoring case; for example "son" matches a last name that contains "Son".
		_searchedResults = _allAssignableUsers.Where(assignee => assignee.FirstName.Contains(searchText, StringComparison.InvariantCultureIgnoreCase) ||
																  assignee.LastName.Contains(searchText, StringComparison.InvariantCultureIgnoreCase) ||
																  assignee.DisplayName.Contains(searchText, StringComparison.InvariantCultureIgnoreCase)).ToList();
		ShowNoMatchesFoundScreen = !_searchedResults.Any();
		await Task.CompletedTask;
	}

	private async Task SetupAssigneesForDisplay()
	{
		// A row is marked selected when its AssigneeOId equals the current selected id, so at most
		// the matching users are checked.
		AssignableUsersDisplayList.ReplaceRange(_searchedResults.Select(x => x.GetSelectableUserDisplayModel(x.AssigneeOId == _selectedAssigneeId)));
		await Task.CompletedTask;
	}

	private void BuildAssignedToAnyoneFilter()
	{
		if (_selectedAssigneeDataTransfer.IsFromAddEditPurchaseOrderPage)
		{
			// On the add/edit path the row is an empty model, with no description and default
			// values.
			AssignedToAnyoneFilterRow = new SelectableUserDisplayModel();
		}
		else
		{
			// On the filter path -1 stands for "Anyone", and this row is selected when no specific
			// assignee was chosen.
			AssignedToAnyoneFilterRow = new SelectableUserDisplayModel
			{
				Description = NavigatingViewModel.GetTranslation("Anyone"),
				IsSelected = _selectedAssigneeId == -1,
				AssigneeId = -1
			};
		}
	}

	private async Task PopoutToPurchaseOrdersFilterPageAsync(SelectableUserDisplayModel selectedAssignee)
	{
		// The choice is stored first, then the chosen model is sent to the filter page or the
		// add/edit page according to the flag, and only after that is this page popped.
		_selectedAssigneeId = selectedAssignee.TypeId;
		if (_selectedAssigneeDataTransfer.IsFromAddEditPurchaseOrderPage) NavigationHelper.SendDataToModel<IPurchaseOrdersAssigneeFilterPageViewModel, IAddEditPurchaseOrderPageViewModel>(selectedAssignee);
		else NavigationHelper.SendDataToModel<IPurchaseOrdersAssigneeFilterPageViewModel, IPurchaseOrdersFilterPageViewModel>(selectedAssignee);
		await NavigationHelper.PopAsync(Navigation);
	}

	protected override Task ClearModelData() => ResetUIAsync();

	private async Task ResetUIAsync()
	{
		AssignableUsersDisplayList.Clear();
		// The reset puts the id back to -1, the same value the "Anyone" row uses.
		_selectedAssigneeId = -1;
		await Task.CompletedTask;
	}

	/// <summary>
	/// The explicit interface member forwards to the base IsBusy, so both views of the flag stay
	/// the same.
	/// </summary>
	bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }
}
