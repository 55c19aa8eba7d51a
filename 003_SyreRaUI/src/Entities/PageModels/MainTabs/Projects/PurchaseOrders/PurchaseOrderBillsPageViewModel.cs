/*
 * Shows a purchase order's bills as a list, newest first. The bills arrive through TransferredData
 * before loading. The shared Load and Retry command sorts them, turns each into a display item
 * with translated labels, and fills BillsDisplayList and CurrencySymbol from the current project.
 * Clearing the model data empties only the display list and keeps the received bills, so a later
 * load can rebuild it.
 */
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DisplayModels.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.PurchaseOrders;

public class PurchaseOrderBillsPageViewModel
    : NavigatingViewModel,
        IPurchaseOrderBillsPageViewModel
{
    #region Fields

    private List<Core.Entities.Responses.Projects.PurchaseOrders.PurchaseOrderBill>? _purchaseOrderBills;
    private string? _currencySymbol;
    private readonly ICurrentProjectHelper _currentProjectHelper;

    #endregion

    #region Constructors

    public PurchaseOrderBillsPageViewModel(ICurrentProjectHelper currentProjectHelper,
                              IAnalyticsService analyticsService,
                              IMessageDialogService dialogService,
                              IUserDataHelper userDataHelper,
                              INavigationHelper navigationHelper)
            : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        #region Setting up data

        // Define the collections to be used for binding to the lists
        BillsDisplayList = [];

        #endregion
        #region Commands

        // Load and Retry are one command instance, so a retry repeats the same full rebuild from
        // the stored bills.
        Load = Retry = BaseCommand.FromTask(ExecuteLoadAsync);

        #endregion

        _currentProjectHelper = currentProjectHelper;
    }
    #endregion
    #region Methods

    protected override Task ClearModelData()
    {
        return ResetUIAsync();
    }

    private async Task ResetUIAsync()
    {
        BillsDisplayList.Clear();

        await Task.CompletedTask;
    }

    #endregion
    #region Properties

    public ObservableRangeCollection<PurchaseOrderBillItemDisplayModel> BillsDisplayList { get; set; }

    public string CurrencySymbol
    {
        // Returns null until a load sets it, even though the property type is non-nullable.
        get => _currencySymbol!;
        set => SetProperty(ref _currencySymbol, value);
    }
    #endregion

    #region Transferred Data

    public override object TransferredData
    {
        set
        {
            // A value that is not a bill list is ignored, and any bills received earlier are kept.
            if (value is not List<Core.Entities.Responses.Projects.PurchaseOrders.PurchaseOrderBill> data)
                return;

            _purchaseOrderBills = data;
        }
    }
    #endregion

    #region Data

    private async Task LoadDataAsync()
    {
        LoadCompleted = false;
        IsBusy = true;

        // TransferredData must have supplied a list before Load runs, or this sort gets null. The
        // sorted copy replaces the field, so later loads start from date order.
        _purchaseOrderBills = _purchaseOrderBills!.OrderByDescending(x => x.BillDate).ToList();

        // Setup Display List
        BillsDisplayList.ReplaceRange(_purchaseOrderBills.Select(GetPurchaseOrderBill));
        CurrencySymbol = _currentProjectHelper.ProjectCurrencySymbol;

        LoadCompleted = true;
        IsBusy = false;

        await Task.CompletedTask;
    }

    private PurchaseOrderBillItemDisplayModel GetPurchaseOrderBill(Core.Entities.Responses.Projects.PurchaseOrders.PurchaseOrderBill purchaseOrderBill)
    {
        // A blank bill number gives just the "Bill" translation. Otherwise the label is the
        // "Bill_Number" translation, a space and the number, such as "<translation> 42".
        return new PurchaseOrderBillItemDisplayModel
        {
            FirstLabelText = purchaseOrderBill.BillNumber.IsBlank() ?
                                 GetTranslation("Bill") :
                                 $"{GetTranslation("Bill_Number")} {purchaseOrderBill.BillNumber}",
            SecondLabelText = DateTimeExtensions.ToString(purchaseOrderBill.BillDate, UserInfo.DateFormat, true),
            ThirdLabelText = GetReadyToPayStatusString(purchaseOrderBill.IsReadyToPay),
            IsReadyToPay = purchaseOrderBill.IsReadyToPay,
            Amount = purchaseOrderBill.Total,
            ItemId = purchaseOrderBill.PurchaseOrderBillId
        };
    }

    private string GetReadyToPayStatusString(bool isReadyToPay)
    {
        // A ready bill shows the ReadyToPay translation, or an empty string if that is null. Any
        // other bill joins the Not and ReadyToPay translations with a space.
        return isReadyToPay ? GetTranslation("ReadyToPay") ?? "" : GetTranslation("Not") + " " + GetTranslation("ReadyToPay");
    }

    #endregion

    /// <summary>
    /// Forwards to the base IsBusy, so navigation code reads and sets the same busy flag the page
    /// uses.
    /// </summary>
    bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }

    private async Task ExecuteLoadAsync()
    {
            await LoadDataAsync();
    }
}
