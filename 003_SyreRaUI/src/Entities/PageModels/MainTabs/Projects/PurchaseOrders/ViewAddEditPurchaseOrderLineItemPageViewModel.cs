using AutoMapper;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Requests.Projects.PurchaseOrders;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;
using SyreRa.Core.Entities.Responses.Settings;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.DataTransfer.Settings;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Settings;
using MvvmHelpers;
using System.Linq;
using FFImageLoading.Maui;
using System.Windows.Input;
using SyreRa.Core.Entities.Interfaces.Platform;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.PurchaseOrders;

/// <summary>
/// PageModel to interact with the View Add Edit Purchase Order Line Item  page.
/// </summary>
public class ViewAddEditPurchaseOrderLineItemPageViewModel : NavigatingViewModel, IViewAddEditPurchaseOrderLineItemPageViewModel, INavigatingViewModel
{
	//Local Properties  ------------------------------		
	private ViewAddEditPurchaseOrderLineItemDataTransfer _lineItemDataTransfer;
	private bool _isLineItemInEditState;
	private string _userCurrencySymbol;
	private decimal _quantity;
	private decimal _total;
	private decimal _unitPrice;
	private SelectableItemDisplayModel _accountingCode;
	private SelectableItemDisplayModel _varianceCode;
	private string _lineItemDescription;
	private	bool _isVariancePO;
	private SelectableItemDisplayModel _selectedUnitType;
	private string _pageTitle;
	
	//Helpers-----------------------------------
	private readonly ICurrentProjectHelper _currentProjectHelper;
	
	//Responses-----------------------------------
	private AccountingSettings _accountSettingsResponse;

	//Services------------------------------------
	private ISettingsService _settingsService;

	//Constructors ----------------
	public ViewAddEditPurchaseOrderLineItemPageViewModel(IMapper mapper,
		ISettingsService settingsService,
		ICurrentProjectHelper currentProjectHelper,
		IAnalyticsService analyticsService,
		IMessageDialogService dialogService,
		IUserDataHelper userDataHelper,
		INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
	{
		_settingsService = settingsService;
		_mapper = mapper;
		Load = BaseCommand.FromTask(
			() => LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
		// Retry is the only path that explicitly clears the block flag before loading.
		Retry = BaseCommand.FromTask(RetryLoadDataAsync);
		_currentProjectHelper = currentProjectHelper;
		NavigateToAccountingCodeSettingsPage
			= BaseCommand.FromTask(NavigateToAccountingCodeSettingsPageAsync);
		NavigateToVarianceCodeSettingsPage
			= BaseCommand.FromTask(NavigateToVarianceCodeSettingsPageAsync);
		PopoutToAddEditPurchaseOrder = BaseCommand.FromTask(
			() => PopoutToAddEditPurchaseOrderAsync(false));
		AvailableUnitTypes = new ObservableRangeCollection<SelectableItemDisplayModel>();
		DeleteLineItem = BaseCommand.FromTask(DeleteLineItemAsync);
	}

	//Public properties-------------------------------

	/// <summary>
	/// Boolean to determine if line item is in edit state.
	/// </summary>
	public bool IsLineItemInEditState
	{
		get => _isLineItemInEditState;
		set => SetProperty(ref _isLineItemInEditState, value);
	}

	/// <summary>
	/// Boolean to determine if line item is a Variance PO
	/// </summary>
	public bool IsVariancePO
	{
		get => _isVariancePO;
		set => SetProperty(ref _isVariancePO , value);
	}

	/// <summary>
	/// String containing the line item description.
	/// </summary>
	public string LineItemDescription
	{
		get => _lineItemDescription;
		set => SetProperty(ref _lineItemDescription, value);
	}

	/// <summary>
	/// String containing the Page Title.
	/// </summary>
	public string PageTitle
	{
		get => _pageTitle;
		set => SetProperty(ref _pageTitle, value);
	}

	/// <summary>
	/// List containing available Unit types.
	/// </summary>
	public ObservableRangeCollection<SelectableItemDisplayModel> AvailableUnitTypes
	{
		get => _availableUnitTypes;
		set => SetProperty(ref _availableUnitTypes, value);
	}

	/// <summary>
	/// Property containing the value for the Unit type picker.
	/// </summary>
	public SelectableItemDisplayModel SelectedUnitType
	{
		get => _selectedUnitType;
		set => SetProperty(ref _selectedUnitType, value);
	}

	/// <summary>
	/// Property containing value for Accounting code picker.
	/// </summary>
	public SelectableItemDisplayModel AccountingCode
	{
		get => _accountingCode;
		set => SetProperty(ref _accountingCode, value);
	}
	
	/// <summary>
	/// Property containing value for Variance code picker.
	/// </summary>
	public SelectableItemDisplayModel VarianceCode
	{
		get => _varianceCode;
		set => SetProperty(ref _varianceCode, value);
	}

	/// <summary>
	/// Property containing value for the UnitPrice.
	/// </summary>
	public decimal UnitPrice
	{
		get => _unitPrice;
		set
		{
			SetProperty(ref _unitPrice, value);
			// Every change to UnitPrice recomputes Total from the current Quantity, so Total is
			// always derived and never typed directly. For example, 3 × 12.50 gives 37.50.
			Total = Quantity * UnitPrice;
		}	
	}

	/// <summary>
	/// Property containing value for the Quantity.
	/// </summary>
	public decimal Quantity
	{
		get => _quantity;
		set
		{
			SetProperty(ref _quantity, value);
			// This mirrors UnitPrice. Because both setters recompute, Total reflects the last of
			// the two assignments, so the order in which they are set matters.
			Total = Quantity * UnitPrice;
		}
	}
	
	/// <summary>
	/// Property containing value for the Total.
	/// </summary>
	public decimal Total
	{
		get => _total;
		set => SetProperty(ref _total, value);
	}

	/// <summary>
	/// Property containing value for the user current currency symbol.
	/// </summary>
	public string UserCurrencySymbol
	{
		get => _userCurrencySymbol;
		set => SetProperty(ref _userCurrencySymbol, value);
	}
	
	/// <summary>
	/// Property containing command to navigate to Accounting Code settings page.
	/// </summary>
	public ICommand NavigateToAccountingCodeSettingsPage { get; }
	
	/// <summary>
	/// Property containing command to navigate to Variance Code settings page.
	/// </summary>
	public ICommand NavigateToVarianceCodeSettingsPage { get; }
	
	/// <summary>
	/// Property containing command to pop back to View Add Edit Purchase Order page.
	/// </summary>
	public ICommand PopoutToAddEditPurchaseOrder { get; }

	/// <summary>
	/// Property containing if the current user can delete the line item
	/// </summary>
	public bool CanUserDeleteLineItem
	{
		get => _canUserDeleteLineItem;
		set => SetProperty(ref _canUserDeleteLineItem, value);
	}

	/// <summary>
	/// Property containing command to delete a line
	/// </summary>
	public ICommand DeleteLineItem { get; }

	/// <summary>
	/// Data param containing the transfer object.
	/// </summary>
	public override object TransferredData
	{
		set
		{
			var dataFromView = value as ViewAddEditPurchaseOrderLineItemDataTransfer;
			// Values of any other type are ignored, and the previously transferred line item is
			// kept.
			if (dataFromView is null) return;
			_lineItemDataTransfer = dataFromView;
			PageTitle = string.Empty;
		}
	}

	//Methods--------------------------------
	
	/// <summary>
	/// Loads the page data
	/// </summary>
	private async Task LoadDataAsync(int secondsToRefresh)
	{
		// This flag is set just before opening a settings picker. When the page reappears,
		// skipping the reload keeps the code returned through ReceiveData from being overwritten
		// by SetUIElementsByItemState.
		if (BlockExecutingAppearingCommand)
		{
			BlockExecutingAppearingCommand = false;
			LoadCompleted = true;
			return;
		}

		LoadCompleted = false;
		IsBusy = true;
		await LoadDataInternalAsync(secondsToRefresh);
		IsBusy = false;
		LoadCompleted = true;
	}

	/// <summary>
	/// Retries loading the data
	/// </summary>
	private async Task RetryLoadDataAsync()
	{
		// Retry must never be swallowed by the block flag. Passing 0 seconds makes NeedsToRefresh
		// treat any previous load as stale.
		BlockExecutingAppearingCommand = false;
		await LoadDataAsync(0);
	}

	/// <summary>
	/// Loads the data needed to interact with the page.
	/// </summary>
	private async Task LoadDataInternalAsync(int secondsToRefresh)
	{
		try
		{
			// Accounting settings are fetched only when the cached copy is stale or has never been
			// loaded. Otherwise the cached unit of measure list is reused.
			if (NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh)) || _accountSettingsResponse == null)
			{
				_accountSettingsResponse = await _settingsService.GetAccountingSettings();
			}

			// UI elements are set before unit types because SetAvailableUnitTypesAsync and
			// SetUIElementsAsync both read _lineItemDataTransfer. Both steps require
			// TransferredData to have been set before Load runs.
			await SetUIElementsAsync();
			await SetAvailableUnitTypesAsync();

			ShowErrorScreen = false;
			LastRefreshTime = DateTime.UtcNow;
		}
		catch (Exception e)
		{
			// Any failure here leaves LastRefreshTime unchanged, so the next load attempts the
			// fetch again.
			ErrorHappened(e);
		}
	}

	/// <summary>
	/// Resets all the data
	/// </summary>
	protected override Task ClearModelData() => ResetDataAsync();
	
	/// <summary>
	/// Reset the bound data
	/// </summary>
	private async Task ResetDataAsync()
	{
		// SelectedUnitType and VarianceCode may still be null when the page data is cleared.
		PageTitle = LineItemDescription = UserCurrencySymbol = string.Empty;
		if (SelectedUnitType != null) SelectedUnitType.Description = string.Empty;
		if (VarianceCode != null) VarianceCode.Description = string.Empty;
		// Total is assigned first, and the Quantity and UnitPrice setters then recompute it as 0 ×
		// 0.
		Total = Quantity = UnitPrice = 0;
		AvailableUnitTypes.Clear();
		IsLineItemInEditState = false;
		IsVariancePO = IsLineItemInEditState = CanUserDeleteLineItem = false;
		await Task.CompletedTask;
	}

	/// <summary>
	/// Set the UI elements by the state the line item is in.
	/// </summary>
	private async Task SetUIElementsAsync()
	{
		SetUIElementsByItemState();
		// Only the view state is read-only. Add and edit both allow editing.
		IsLineItemInEditState = _lineItemDataTransfer.LineItemState is PurchaseOrderLineItemState.AddLineItem or PurchaseOrderLineItemState.EditLineItem;
		// Deletion is offered only for an existing line being edited, never for a new line.
		CanUserDeleteLineItem = _lineItemDataTransfer.LineItemState == PurchaseOrderLineItemState.EditLineItem;
		UserCurrencySymbol = _currentProjectHelper.ProjectCurrencySymbol;
		IsVariancePO = _lineItemDataTransfer.IsVariancePO;
		await Task.CompletedTask;
	}

	/// <summary>
	/// Sets UI elements to their default values.
	/// </summary>
	private void SetUIElementsByItemState()
	{
		switch (_lineItemDataTransfer.LineItemState)
		{
			case PurchaseOrderLineItemState.AddLineItem:
				PageTitle = $"{GetTranslation("Create")} {GetTranslation("Line")} {GetTranslation("Item")}";
				Total = decimal.Zero;
				UnitPrice = decimal.Zero;
				Quantity = _lineItemDataTransfer.PurchaseOrderLineItem.Quantity;
				// A TypeId of -1 with an empty description means that no cost code has been chosen
				// yet.
				AccountingCode = new() { Description = string.Empty, TypeId = -1 };
				VarianceCode = new() { Description = string.Empty, TypeId = -1 };
				LineItemDescription = string.Empty;
				break;
			
			case PurchaseOrderLineItemState.EditLineItem:
				PageTitle = $"{GetTranslation("Edit")} {GetTranslation("Line")} {GetTranslation("Item")}";
				// Total is assigned first, but the UnitPrice and Quantity setters below both
				// recompute it. After this block, Total equals Quantity × UnitCost rather than the
				// stored Total.
				Total = _lineItemDataTransfer.PurchaseOrderLineItem.Total;
				UnitPrice = _lineItemDataTransfer.PurchaseOrderLineItem.UnitCost;
				Quantity = _lineItemDataTransfer.PurchaseOrderLineItem.Quantity;
				AccountingCode = new() { Description = _lineItemDataTransfer.PurchaseOrderLineItem.CostCodeDisplayName, TypeId = _lineItemDataTransfer.PurchaseOrderLineItem.CostCodeOId };
				VarianceCode = new() { Description = _lineItemDataTransfer.PurchaseOrderLineItem.VarianceCodeDisplayName, TypeId = _lineItemDataTransfer.PurchaseOrderLineItem.ContractorVarianceCodeId };
				LineItemDescription = _lineItemDataTransfer.PurchaseOrderLineItem.Description;
				break;
			
			case PurchaseOrderLineItemState.ViewLineItem:
				PageTitle = $"{GetTranslation("View")} {GetTranslation("Line")} {GetTranslation("Item")}";
				// As in the edit case, the following UnitPrice and Quantity assignments overwrite
				// this Total with Quantity × UnitCost.
				Total = _lineItemDataTransfer.PurchaseOrderLineItem.Total;
				UnitPrice = _lineItemDataTransfer.PurchaseOrderLineItem.UnitCost;
				Quantity =_lineItemDataTransfer.PurchaseOrderLineItem.Quantity;
				AccountingCode = new() { Description = _lineItemDataTransfer.PurchaseOrderLineItem.CostCodeDisplayName, TypeId = _lineItemDataTransfer.PurchaseOrderLineItem.CostCodeOId };
				VarianceCode = new() { Description = _lineItemDataTransfer.PurchaseOrderLineItem.VarianceCodeDisplayName, TypeId = _lineItemDataTransfer.PurchaseOrderLineItem.ContractorVarianceCodeId };
				LineItemDescription = _lineItemDataTransfer.PurchaseOrderLineItem.Description;
				break;
		}
	}

	/// <summary>
	/// Sets up the available unit types.
	/// </summary>
	private async Task SetAvailableUnitTypesAsync()
	{
		// ReplaceRange swaps the whole list with one collection change notification instead of one
		// per item.
		AvailableUnitTypes.ReplaceRange(_accountSettingsResponse.ContractorUnitOfMeasureList.ConvertToDisplayList(_mapper));
		// Matching is by description text, not id. When no match is found, an empty model is used
		// so that later reads of SelectedUnitType.Description never hit a null reference.
		SelectedUnitType = AvailableUnitTypes.FirstOrDefault(c => c.Description == _lineItemDataTransfer.PurchaseOrderLineItem.UnitType) ?? new SelectableItemDisplayModel();
		// The message is sent only after both the list and the selection are set, so a subscriber
		// can rely on both being populated.
		MessagingCenter.Instance.Send(this, "UnitTypesReady");
		await Task.CompletedTask;
	}

	/// <summary>
	/// Check if the line item passed has no data.
	/// </summary>
	private bool IsLineItemEmpty()
	{
		return LineItemDescription == string.Empty
			&& VarianceCode.Description == string.Empty
			&& AccountingCode.Description == string.Empty
			&& Quantity == decimal.One
			&& SelectedUnitType.Description == null
			&& UnitPrice == decimal.Zero;
	}

	/// <summary> Show confirmation modal and delete line item
	/// </summary>
	private async Task DeleteLineItemAsync()
	{
		var deleteLineItemConfirmation = await ConfirmAsync($"{GetTranslation("Delete")}?",
			GetTranslation("DeleteLineItem_MessageBody"), GetTranslation("Yes"), GetTranslation("No"));
		if (!deleteLineItemConfirmation) return;

		// The delete path reuses the pop-out so the parent page receives the line with a
		// DeleteLineItem state instead of a removal call.
		await PopoutToAddEditPurchaseOrderAsync(true);
	}

	/// <summary>
	/// Navigates to the account settings page.
	/// </summary>
	private async Task NavigateToAccountingCodeSettingsPageAsync()
	{
		// This stops the Load that fires when the page reappears from resetting the fields. See
		// LoadDataAsync.
		BlockExecutingAppearingCommand = true;
		var data = new AccountSettingsDataTransfer
		{
			Type = AccountingSettingsType.CostCodes,
			IsFromViewAddEditPurchaseOrderLineItemPage = true
		};
		data.ItemDisplay = _lineItemDataTransfer.LineItemState switch
		{
			// if this is an add line item page, it's either going to have an empty AccountingCode or actual, valid data
			PurchaseOrderLineItemState.AddLineItem => AccountingCode.Description.IsEmpty() ? new() { TypeId = -1 } : AccountingCode,
			PurchaseOrderLineItemState.EditLineItem or PurchaseOrderLineItemState.ViewLineItem => AccountingCode,
			_ => data.ItemDisplay
		};

		await NavigationHelper.NavigateAsync<IAccountSettingsPageViewModel>(Navigation, data);
	}

	/// <summary>
	/// Navigates to the variance code settings page.
	/// </summary>
	private async Task NavigateToVarianceCodeSettingsPageAsync()
	{
		// This flag has the same purpose as for the cost code picker: it keeps the returned
		// variance code from being overwritten on reappear.
		BlockExecutingAppearingCommand = true;
		var data = new AccountSettingsDataTransfer
		{
			Type = AccountingSettingsType.VarianceCodes,
			IsFromViewAddEditPurchaseOrderLineItemPage = true
		};
		data.ItemDisplay = _lineItemDataTransfer.LineItemState switch
		{
			// if this is an add line item page, it's either going to have an empty VarianceCode or actual, valid data
			PurchaseOrderLineItemState.AddLineItem => VarianceCode.Description.IsEmpty() ? new() { TypeId = -1 } : VarianceCode,
			PurchaseOrderLineItemState.EditLineItem or PurchaseOrderLineItemState.ViewLineItem => VarianceCode,
			_ => data.ItemDisplay
		};

		await NavigationHelper.NavigateAsync<IAccountSettingsPageViewModel>(Navigation, data);
	}

	/// <summary>
	/// Updates the line item and changes page
	/// <param name="shouldDeleteLineItem">Bool to determine if we will send line item to be deleted</param>
	/// </summary>
	private async Task PopoutToAddEditPurchaseOrderAsync(bool shouldDeleteLineItem)
	{
		// The flag is cleared so that the next time this view model appears, it loads normally.
		BlockExecutingAppearingCommand = false;
		var data = new ViewAddEditPurchaseOrderLineItemDataTransfer
		{
			IsVariancePO = _lineItemDataTransfer.IsVariancePO,
			LineItemState = shouldDeleteLineItem ? PurchaseOrderLineItemState.DeleteLineItem : _lineItemDataTransfer.LineItemState,
			PurchaseOrderLineItem = new()
			{
				Description = LineItemDescription,
				ContractorVarianceCodeId = VarianceCode.TypeId,
				VarianceCodeDisplayName = VarianceCode.Description ?? string.Empty,
				CostCodeOId = AccountingCode.TypeId,
				CostCodeDisplayName = AccountingCode.Description ?? string.Empty,
				Quantity = Quantity,
				UnitType = SelectedUnitType.Description ?? string.Empty,
				ContractorUnitOfMeasureId = SelectedUnitType.Description.IsEmpty() ? -1 : SelectedUnitType.TypeId,
				UnitCost = UnitPrice,
				Total = Total,
				DisplayOrder = _lineItemDataTransfer.PurchaseOrderLineItem.DisplayOrder,
				PurchaseOrderLineId = _lineItemDataTransfer.LineItemState == PurchaseOrderLineItemState.AddLineItem ? -1 : _lineItemDataTransfer.PurchaseOrderLineItem.PurchaseOrderLineId,
				POLineTempId = _lineItemDataTransfer.LineItemState == PurchaseOrderLineItemState.AddLineItem ? Guid.NewGuid() : _lineItemDataTransfer.PurchaseOrderLineItem.POLineTempId
			}
		};

		// The data is sent before popping, so the parent page already holds the result when it
		// reappears.
		NavigationHelper.SendDataToModel<IViewAddEditPurchaseOrderLineItemPageViewModel, IAddEditPurchaseOrderPageViewModel>(data);
		await NavigationHelper.PopAsync(Navigation);
	}

	/// <summary>
	/// Receive the data from the previous tabs.
	/// </summary>
	public override void ReceiveData<T>(object dataToReceive)
	{
		// Only results coming back from the accounting settings page are handled. Anything else is
		// ignored.
		if (typeof(T) == typeof(IAccountSettingsPageViewModel) && dataToReceive is AccountSettingsDataTransfer data)
		{
			switch (data.Type)
			{
				case AccountingSettingsType.CostCodes:
					// The existing code object is updated in place rather than replaced.
					AccountingCode.Description = data.ItemDisplay.Description;
					AccountingCode.TypeId = data.ItemDisplay.TypeId;
					break;

				case AccountingSettingsType.VarianceCodes:
					VarianceCode.Description = data.ItemDisplay.Description;
					VarianceCode.TypeId = data.ItemDisplay.TypeId;
					break;
			}
		}
	}
	#region Explicit Interface Implementations

	#region IViewAddEditPurchaseOrderLineItemPageViewModel

	#endregion

	#region INavigatingViewModel

	/// <summary>
	/// This explicit implementation exposes the base IsBusy through the navigation interface.
	/// </summary>
	bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }

	#endregion

	#endregion

	//Private Properties-----------------
	private ObservableRangeCollection<SelectableItemDisplayModel> _availableUnitTypes;
	private IMapper _mapper;
	private bool _canUserDeleteLineItem;
}
