/*
 * Drives a pick list of accounting codes or variance codes. Load and Retry fetch the settings
 * through the settings service, reusing the cached response unless a refresh is due. They then
 * build the full list for the type carried in the transferred data and mark the entry whose id
 * matches the current choice. The list is narrowed by the search text into SelectableItems.
 * Choosing an entry sends a new transfer object either to the purchase-order line-item view model
 * or to a callback, then pops the page. TransferredData must be set before loading or choosing,
 * since both read it without a null check.
 */
using System.Collections.Specialized;
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Settings;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.Settings;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.PageModels.MainTabs;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.Settings;

public class AccountSettingsPageViewModel : SyreRaSearchViewModel, IAccountSettingsPageViewModel
{
	#region Private Properties

	private readonly ISettingsService _settingsService;
	/// <summary>
	/// Set only through TransferredData. Its Type picks which list is built, and its
	/// ItemDisplay.TypeId decides which entry starts selected.
	/// </summary>
	private AccountSettingsDataTransfer _accountSettingsDataTransfer;
	/// <summary>
	/// Either the same list instance as _allAccountingSettingsList when the search is blank, or a
	/// filtered copy of it.
	/// </summary>
	private List<SelectableItemDisplayModel> _searchResults;
	private List<SelectableItemDisplayModel> _allAccountingSettingsList;
	/// <summary>
	/// Cached service response, reused across loads until NeedsToRefresh reports that the window
	/// has elapsed.
	/// </summary>
	private AccountingSettings _accountSettingsResponse;

	#endregion

	#region Public Properties

	private string _pageTitle;
	public string PageTitle
	{
		get => _pageTitle;
		set => SetProperty(ref _pageTitle, value);
	}

	#endregion

	#region Constructor

	public AccountSettingsPageViewModel(ISettingsService settingsService, IAnalyticsService analytics, IMessageDialogService dialog, IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
		: base(analytics, dialog, userDataHelper, navigationHelper)
	{
		_settingsService = settingsService;

		// Load uses the shared refresh window. Retry passes one second, so a retry refetches
		// unless the last successful load was under a second ago.
		Load = BaseCommand.FromTask(async () =>
		{
			await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds);
		});

		Retry = BaseCommand.FromTask(async () =>
		{
			await LoadDataAsync(1);
		});

		UpdateSelectedAccountingSetting = BaseCommand.FromTask<object>(async (s) =>
		{
			await UpdateFilterAsync((SelectableItemDisplayModel)s);
		});

		SelectableItems = new ObservableRangeCollection<SelectableItemDisplayModel>();
		_searchResults = new List<SelectableItemDisplayModel>();
		_allAccountingSettingsList = new List<SelectableItemDisplayModel>();
	}

	#endregion

	#region Protected Methods

	protected override Task ClearModelData()
	{
		return Task.CompletedTask;
	}

	#endregion

	#region Public Methods

	public override object TransferredData
	{
		set
		{
			// Values of any other type are ignored, and the previous transfer data is kept.
			if (value is not AccountSettingsDataTransfer transferredData) return;
			_accountSettingsDataTransfer = transferredData;
		}
	}

	public ObservableRangeCollection<SelectableItemDisplayModel> SelectableItems { get; set; }
	public ICommand UpdateSelectedAccountingSetting { get; }

	#endregion

	#region Private Methods

	private async Task LoadDataAsync(int secondsToRefresh)
	{
		// The flags can be reset afterwards because LoadDataInternalAsync catches every exception
		// and hands it to ErrorHappened.
		LoadCompleted = false;
		IsBusy = true;
		ShowNoMatchesFoundScreen = false;

		await LoadDataInternalAsync(secondsToRefresh);

		LoadCompleted = true;
		IsBusy = false;
	}

	private async Task LoadDataInternalAsync(int secondsToRefresh)
	{
		try
		{
			ShowNoMatchesFoundScreen = false;
			// The null check forces a fetch on the first load, whatever NeedsToRefresh returns.
			if (NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh)) || _accountSettingsResponse == null)
			{
				_accountSettingsResponse = await _settingsService.GetAccountingSettings();
			}

			await SetAccountingSettingDisplayListAsync();
			// This assigns _searchResults, which then replaces the full list built above in
			// SelectableItems.
			await FilterSettingsBySearchStringAsync(SearchBarText);
			await SetupSelectableItemsForDisplay();

			// A blank search that still yields nothing means the chosen list itself is empty.
			if (!SelectableItems.Any()) ShowNoMatchesFoundScreen = true;

			ShowErrorScreen = false;
			LastRefreshTime = DateTime.UtcNow;
		}
		catch (Exception e)
		{
			ErrorHappened(e);
		}
	}

	protected override async Task PerformSearchAsync(string searchBarText)
	{
		await FilterSettingsBySearchStringAsync(searchBarText); 
		await SetupSelectableItemsForDisplay();
	}

	private async Task FilterSettingsBySearchStringAsync(string searchText)
	{
		if (searchText.IsBlank())
		{
			_searchResults = _allAccountingSettingsList;
			ShowNoMatchesFoundScreen = false;
			return;
		}

		// The match is a case-insensitive substring test on the description. For example, "tra"
		// matches "Travel" and "Contract".
		_searchResults = _allAccountingSettingsList.Where(i => i.Description.Contains(searchText, StringComparison.InvariantCultureIgnoreCase)).ToList();
		await Task.CompletedTask;
	}

	private async Task SetupSelectableItemsForDisplay()
	{
		SelectableItems.ReplaceRange(_searchResults);
		// This only ever sets the flag. Clearing it is left to the callers.
		if (!_searchResults.Any()) ShowNoMatchesFoundScreen = true;
		await Task.CompletedTask;
	}

	protected override async Task CancelSearchAsync()
	{
		await FilterSettingsBySearchStringAsync(string.Empty);
		await SetupSelectableItemsForDisplay();
		// SetupSelectableItemsForDisplay never clears the no-matches flag, so it is cleared here
		// once the full list is back.
		if (SelectableItems.Any()) ShowNoMatchesFoundScreen = false;
	}

	protected override Task NavigateToFilterPageAsync() => Task.CompletedTask;

	private async Task UpdateFilterAsync(SelectableItemDisplayModel selectableItemDisplayModel)
	{
		var transferDataToSend = new AccountSettingsDataTransfer
		{
			ItemDisplay = selectableItemDisplayModel,
			Type = _accountSettingsDataTransfer.Type
		};

		// The line-item page receives the data through the navigation helper. Every other caller
		// gets it through the optional callback, and nothing happens if no callback is set.
		if (_accountSettingsDataTransfer.IsFromViewAddEditPurchaseOrderLineItemPage)
			NavigationHelper.SendDataToModel<IAccountSettingsPageViewModel, IViewAddEditPurchaseOrderLineItemPageViewModel>(transferDataToSend);
		else 
			_accountSettingsDataTransfer.GetSelectedItemMethod?.Invoke(transferDataToSend);
			
		await NavigationHelper.PopAsync(Navigation, false);
	}

	private async Task SetAccountingSettingDisplayListAsync()
	{
		SelectableItems.Clear();
		ShowNoMatchesFoundScreen = false;

		// Accounting codes are sorted by text. Variance codes keep the service order. Any other
		// type leaves the list empty.
		switch (_accountSettingsDataTransfer.Type)
		{
			case AccountingSettingsType.AccountingCode:
			{
				PageTitle = $"{GetTranslation("Choose")} {GetTranslation(nameof(TranslationConstants.Accounting_Code))}";
				foreach (var accountingCode in _accountSettingsResponse.AccountingCodeList.OrderBy(c => c.ItemText))
				{
					// Each entry is added as a one-item range, so one Add notification is raised
					// per entry.
					SelectableItems.AddRange(new List<SelectableItemDisplayModel>
					{
						new()
						{
							Description = accountingCode.ItemText,
							TypeId = accountingCode.ItemId,
							IsSelected = accountingCode.ItemId == _accountSettingsDataTransfer.ItemDisplay.TypeId
						}
					}, NotifyCollectionChangedAction.Add);
				}

				break;
			}
			case AccountingSettingsType.VarianceCode:
			{
				PageTitle = $"{GetTranslation("Choose")} {GetTranslation(nameof(TranslationConstants.Variance_Code))}";
				foreach (var varianceCode in _accountSettingsResponse.VarianceCodeList)
				{
					SelectableItems.AddRange(new List<SelectableItemDisplayModel>
					{
						new()
						{
							Description = varianceCode.ItemText,
							TypeId = varianceCode.ItemId,
							IsSelected = varianceCode.ItemId == _accountSettingsDataTransfer.ItemDisplay.TypeId
						}
					}, NotifyCollectionChangedAction.Add);
				}

				break;
			}
		}
		
		// A copy is taken so that later ReplaceRange calls on SelectableItems do not change the
		// unfiltered list.
		_allAccountingSettingsList = SelectableItems.ToList();
		await Task.CompletedTask;
	}

	#endregion
	/// <summary>
	/// Lets callers overwrite the time that each successful load also records in LastRefreshTime.
	/// </summary>
	public void SetLastRefreshTime(DateTime dateTime)
	{
		LastRefreshTime = dateTime;
	}
}
