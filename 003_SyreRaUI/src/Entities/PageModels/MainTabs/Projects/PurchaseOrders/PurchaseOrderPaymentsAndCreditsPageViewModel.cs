/*
 * Shows a purchase order's payments or credits, which arrive through TransferredData together with
 * the page title. Load and Retry sort that stored list newest first by PaymentDate, rebuild the
 * display rows and read the project currency symbol. Because Load reads the stored list without a
 * null check, TransferredData must be set before Load runs. ClearModelData empties the rows and
 * the title but keeps the stored list.
 */
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.PurchaseOrders;

public class PurchaseOrderPaymentsAndCreditsPageViewModel : NavigatingViewModel, IPurchaseOrderPaymentsAndCreditsPageViewModel
{
	private List<Core.Entities.Responses.Projects.PurchaseOrders.PurchaseOrderPayment> _purchaseOrderPaymentsOrCredits;

	public ObservableRangeCollection<DefaultTwoRowAmountDisplayModel> PaymentsOrCreditsDisplayList { get; set; }
	private readonly ICurrentProjectHelper _currentProjectHelper;

	public PurchaseOrderPaymentsAndCreditsPageViewModel(
		ICurrentProjectHelper currentProjectHelper,
		IAnalyticsService analyticsService,
		IMessageDialogService dialogService,
		IUserDataHelper userDataHelper,
		INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
	{
		// Load and Retry share one command, and the load makes no repository call, so a retry
		// simply rebuilds the rows from the stored list.
		Load = Retry = BaseCommand.FromTask(LoadDataAsync);
		PaymentsOrCreditsDisplayList = new ObservableRangeCollection<DefaultTwoRowAmountDisplayModel>();
		_currentProjectHelper = currentProjectHelper;
	}

	private string _currencySymbol;
	public string CurrencySymbol
	{
		get => _currencySymbol;
		set => SetProperty(ref _currencySymbol, value);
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
			// Any other payload is ignored, so the previous list and title stay in place.
			if (value is not PurchaseOrderPaymentsAndCreditsDataTransfer paymentsOrCreditsList) return;

			_purchaseOrderPaymentsOrCredits = paymentsOrCreditsList.PaymentOrCreditList;
			PageTitle = paymentsOrCreditsList.PageTitle;
		}
	}

	protected override Task ClearModelData() => ResetUIAsync();

	private async Task ResetUIAsync()
	{
		PaymentsOrCreditsDisplayList.Clear();
		PageTitle = string.Empty;
		await Task.CompletedTask;
	}
	private async Task LoadDataAsync()
	{
		LoadCompleted = false;
		IsBusy = true;

		// The sorted copy replaces the stored list, so the latest payment becomes the first row
		// and any later load starts from the sorted order.
		_purchaseOrderPaymentsOrCredits = _purchaseOrderPaymentsOrCredits.OrderByDescending(x => x.PaymentDate).ToList();
		// ReplaceRange swaps the whole contents, so repeated loads never duplicate rows.
		PaymentsOrCreditsDisplayList.ReplaceRange(_purchaseOrderPaymentsOrCredits.Select(GetDisplayModel));

		CurrencySymbol = _currentProjectHelper.ProjectCurrencySymbol;

		LoadCompleted = true;
		IsBusy = false;
		await Task.CompletedTask;
	}

	/// <summary>
	/// Each payment becomes one row with its date formatted in the user's date format and its notes
	/// as the second line; the payment id travels in ItemId.
	/// </summary>
	private DefaultTwoRowAmountDisplayModel GetDisplayModel(Core.Entities.Responses.Projects.PurchaseOrders.PurchaseOrderPayment payment) => new ()
	{
		PrimaryText = DateTimeExtensions.ToString(payment.PaymentDate, UserInfo.DateFormat, true),
		SecondaryText = payment.Notes,
		Amount = payment.Amount,
		ItemId = payment.PurchaseOrderPaymentId,
	};

	/// <summary>
	/// The explicit interface member forwards to the base IsBusy, so both views of the flag stay
	/// the same.
	/// </summary>
	bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }
}
