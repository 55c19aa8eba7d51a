/*
 * Exercises one project's purchase order screens against the test server through the app's real
 * PurchaseOrderService and SettingsService. Pages never talk to each other directly: a page's
 * navigate or pop command records a NavigateAsync or SendDataToModel call on the shared navigation
 * helper. Sent reads that call's payload back, and the test hands it to the next view model as
 * TransferredData or through ReceiveData, repeating the hop a real navigation would make. Loaded
 * and Done wait for the asynchronous commands to settle between hops. Alert calls are recorded, so
 * validation messages are checked on them.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Common;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories.ContractorListServices;
using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories;
using SyreRa.Core.Repositories.ContractorListServices;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Enums.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Implementations.Common;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Mapping;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.PageModels.Settings;
using SyreRa.UI.Entities.Interfaces.Settings;

namespace SyreRa.Tests.Screens.PurchaseOrders;

/// <summary>
/// A project's purchase orders with the app's own purchase order and settings services against
/// the server stand-in: the list, the details with bills and payments, adding and editing.
/// </summary>
[Collection("CoreInitializer.Container")]
public class PurchaseOrdersTests : IAsyncLifetime
{
    private ServerSession _session;
    private PurchaseOrderService _service;
    private IMapper _mapper;
    /// <summary>
    /// One recorder serves every page a test builds, so it holds the calls of all hops in order.
    /// </summary>
    private readonly Fake<INavigationHelper> _navigation = Fake<INavigationHelper>.Create();
    private readonly Fake<IMessageDialogService> _dialog = Fake<IMessageDialogService>.Create();
    private readonly Fake<ICustomAlertHelper> _alert = Fake<ICustomAlertHelper>.Create();
    /// <summary>
    /// Every page works on project 101, active and priced in dollars; the orders the tests read and
    /// write all belong to this id.
    /// </summary>
    private readonly CurrentProjectHelper _project = new() { ProjectId = 101, ProjectStatus = ProjectStatus.Active, ProjectCurrencySymbol = "$" };

    /// <summary>
    /// The service is built on the signed-in session's Http. The AutoMapper configuration is
    /// initialised once per test and shared by the details and line item pages.
    /// </summary>
    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
        _service = new PurchaseOrderService(_session.Http);
        var automap = new Automap();
        automap.Initialize(new MapperConfigurationExpression());
        _mapper = automap.Mapper;
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    /// <summary>
    /// Load is started but not awaited, so this polls until LoadCompleted is set and IsBusy has
    /// dropped. Waiting on both covers work that is still running once LoadCompleted is set. After
    /// 10 seconds it returns anyway, and the caller's asserts report the state.
    /// </summary>
    private static async Task Loaded(INavigatingViewModel model)
    {
        model.Load.Execute(null);
        for (var waited = 0; (!model.LoadCompleted || model.IsBusy) && waited < 10000; waited += 20)
            await Task.Delay(20);
    }

    /// <summary>
    /// Done waits only on IsBusy, for commands such as saving or releasing that run after the page
    /// has loaded.
    /// </summary>
    private static async Task Done(INavigatingViewModel model)
    {
        for (var waited = 0; model.IsBusy && waited < 10000; waited += 20)
            await Task.Delay(20);
    }

    /// <summary>
    /// Returns the payload of the latest call with the given name: for SendDataToModel that is the
    /// first argument, and for NavigateAsync the second. Last is used because the recorder keeps
    /// every earlier hop.
    /// </summary>
    private object Sent(string call) => _navigation.Calls.Last(c => c.Name == call).Args[call == nameof(INavigationHelper.SendDataToModel) ? 0 : 1];

    /// <summary>
    /// Builds a fresh add/edit page on the shared service, project, dialog, alert and navigation.
    /// The picker test passes in a real assignee repository; every other test gets a bare one.
    /// </summary>
    private AddEditPurchaseOrderPageViewModel AddEdit(IContractorListServiceRepository users = null) => new(new ValidationHelper(Fake<IResourcesHelper>.Create().Object),
        users ?? Fake<IContractorListServiceRepository>.Create().Object, _service, _project, _session.Analytics, _dialog.Object, _session.UserData,
        Fake<IFileDownloadService>.Create().Object, Fake<IShareFileService>.Create().Object, _alert.Object, _navigation.Object);

    /// <summary>
    /// Opens the line item page the add/edit page asked for, lets change fill it, and hands the
    /// result back as Done does; a cost code is picked on the accounting settings page it opens.
    /// </summary>
    private async Task LineItem(AddEditPurchaseOrderPageViewModel order, Action<ViewAddEditPurchaseOrderLineItemPageViewModel> change, string costCode = null)
    {
        // The line page gets its own SettingsService on the session's Http, alongside the shared
        // mapper and project.
        var line = new ViewAddEditPurchaseOrderLineItemPageViewModel(_mapper, new SettingsService(_session.Analytics, _session.Device, _session.Http),
            _project, _session.Analytics, _dialog.Object, _session.UserData, _navigation.Object);
        // The line page's data is whatever the add/edit page last navigated with, so this must run
        // straight after the order's navigate command.
        line.TransferredData = Sent(nameof(INavigationHelper.NavigateAsync));
        await Loaded(line);
        Assert.True(line.IsLineItemInEditState);
        change(line);
        // A cost code is chosen by a full round trip. The line page opens the accounting settings
        // page, which loads its codes from the server. The code with the given description is
        // picked, and the settings page's reply is fed back to the line page.
        if (costCode != null)
        {
            line.NavigateToAccountingCodeSettingsPage.Execute(null);
            var codes = new AccountSettingsPageViewModel(new SettingsService(_session.Analytics, _session.Device, _session.Http), _session.Analytics,
                _dialog.Object, _session.UserData, _navigation.Object) { TransferredData = Sent(nameof(INavigationHelper.NavigateAsync)) };
            await Loaded(codes);
            codes.UpdateSelectedAccountingSetting.Execute(codes.SelectableItems.Single(c => c.Description == costCode));
            line.ReceiveData<IAccountSettingsPageViewModel>(Sent(nameof(INavigationHelper.SendDataToModel)));
        }
        // Popping out sends the edited line back to the order. Callers then wait with Loaded so
        // the order takes the line in before saving.
        line.PopoutToAddEditPurchaseOrder.Execute(null);
        order.ReceiveData<IViewAddEditPurchaseOrderLineItemPageViewModel>(Sent(nameof(INavigationHelper.SendDataToModel)));
    }

    [Fact]
    public async Task AProjectsOrderIsListedAndOpensWithItsBillsAndPayments()
    {
        // Each test starts its own server from a fresh copy of the data, so before any order is
        // added the project's list holds a single order.
        var list = new PurchaseOrdersPageViewModel(_service, _project, _session.Analytics, _dialog.Object, _session.UserData, _navigation.Object);
        await Loaded(list);
        var row = Assert.Single(list.PurchaseOrdersDisplayList.SelectMany(g => g));
        // The first label puts the order's number before its title; the second shows who the order
        // is issued to.
        Assert.Equal(("PO-1 Plumbing rough-in", "Paul Partner"), (row.FirstLabelText, row.SecondLabelText));

        list.NavigateToPurchaseOrderDetails.Execute(row);
        var details = new PurchaseOrderDetailsPageViewModel(new ValidationHelper(Fake<IResourcesHelper>.Create().Object),
            Fake<IFileDownloadService>.Create().Object, Fake<IShareFileService>.Create().Object, _project, _mapper, _service,
            _session.Analytics, _dialog.Object, _session.UserData, _navigation.Object);
        // The details page reads the order picked in the list from the NavigateAsync payload.
        details.TransferredData = Sent(nameof(INavigationHelper.NavigateAsync));
        await Loaded(details);
        Assert.Equal("PO-1 Plumbing rough-in", details.PurchaseOrderTitle);
        Assert.Contains("Labour and pipe", details.PurchaseOrderDetailDisplayList.SelectMany(g => g).Select(i => i.PrimaryText));
        // The amounts come from the server's figures for this order: 2000 billed, 4500 still
        // unbilled, and 1500 paid or credited.
        Assert.Equal((2000m, 4500m, 1500m), (details.BilledAmount, details.UnBilledAmount, details.PaidOrCreditUsedAmount));

        // The bills and payments pages take no service; each one loads only from the data the
        // details page passes on.
        details.NavigateToPurchaseOrderBills.Execute(null);
        var bills = new PurchaseOrderBillsPageViewModel(_project, _session.Analytics, _dialog.Object, _session.UserData, _navigation.Object);
        bills.TransferredData = Sent(nameof(INavigationHelper.NavigateAsync));
        await Loaded(bills);
        // One bill, id 921, for the 2000 billed above.
        Assert.Equal((921, 2000m), (Assert.Single(bills.BillsDisplayList).ItemId, bills.BillsDisplayList[0].Amount));

        details.NavigateToPurchaseOrderPayments.Execute(null);
        var payments = new PurchaseOrderPaymentsAndCreditsPageViewModel(_project, _session.Analytics, _dialog.Object, _session.UserData, _navigation.Object);
        payments.TransferredData = Sent(nameof(INavigationHelper.NavigateAsync));
        await Loaded(payments);
        // One payment of 1500, the same as PaidOrCreditUsedAmount on the details page.
        Assert.Equal(("First payment", 1500m), (Assert.Single(payments.PaymentsOrCreditsDisplayList).SecondaryText, payments.PaymentsOrCreditsDisplayList[0].Amount));
    }

    [Fact]
    public async Task TheStatusAndVarianceFiltersNarrowTheList()
    {
        // Two drafts are saved straight through the service, the second marked as a variance. That
        // gives the filters three orders, numbered 1 to 3, to split.
        await _service.UpdatePurchaseOrderAsync(new PurchaseOrderDetails { ProjectOId = 101, Title = "Cabinets", PurchaseOrderStatusType = PurchaseOrderStatusType.Draft }, false);
        await _service.UpdatePurchaseOrderAsync(new PurchaseOrderDetails { ProjectOId = 101, Title = "Extra framing", IsVariance = true, PurchaseOrderStatusType = PurchaseOrderStatusType.Draft }, false);
        var list = new PurchaseOrdersPageViewModel(_service, _project, _session.Analytics, _dialog.Object, _session.UserData, _navigation.Object);
        await Loaded(list);
        // One filter view model is reused across rounds, each round reloading it from what the
        // list sends.
        var filter = new PurchaseOrdersFilterPageViewModel(_session.Analytics, _dialog.Object, _session.UserData, _navigation.Object);

        // Makes one filter round trip. It opens the filter page from the list and loads it with
        // the list's current filters. It picks a status by its description, or the entry with
        // TypeId -1 when status is null, and a variance type by its enum value. It then pops back
        // and lets the list reload with what the filter page sent.
        async Task<string[]> Filtered(string status, VarianceType variance = VarianceType.Any)
        {
            list.NavigateToFilterPage.Execute(null);
            filter.TransferredData = Sent(nameof(INavigationHelper.NavigateAsync));
            await Loaded(filter);
            filter.SelectedPurchaseOrderStatusType = filter.PurchaseOrderStatusTypeList.Single(s => status == null ? s.TypeId == -1 : s.Description == status);
            filter.SelectedVarianceType = filter.VarianceTypeList.Single(v => v.TypeId == (int)variance);
            filter.PopoutToPurchaseOrdersPage.Execute(null);
            list.ReceiveData<IPurchaseOrdersFilterPageViewModel>(Sent(nameof(INavigationHelper.SendDataToModel)));
            await Loaded(list);
            return [.. list.PurchaseOrdersDisplayList.SelectMany(g => g).Select(o => o.FirstLabelText)];
        }

        // Released leaves only the original order, and Draft leaves both new ones. With the TypeId
        // -1 status and the variance filter, only the order marked IsVariance remains.
        Assert.Equal(["PO-1 Plumbing rough-in"], await Filtered("Released"));
        Assert.Equal(["2 Cabinets", "3 Extra framing"], await Filtered("Draft"));
        Assert.Equal(["3 Extra framing"], await Filtered(null, VarianceType.Variance));
    }

    [Fact]
    public async Task AnOrderIsAddedWithALineItemAndTheLineItemEdited()
    {
        var order = AddEdit();
        // A new order is opened with id -1 and number 2, the number after the one order the server
        // holds.
        order.TransferredData = new AddEditPurchaseOrderDataTransfer { IsFromAddNewPurchaseOrder = true, PurchaseOrderId = -1, PurchaseOrderNumber = 2, CanUserEditFinancials = true };
        await Loaded(order);
        order.PurchaseOrderTitle = "Cabinets";
        order.NavigateToAddPurchaseOrderLineItem.Execute(null);
        // A unit price of 1200 times a quantity of 2 gives the 2400 total checked after saving.
        await LineItem(order, line => { line.LineItemDescription = "Base cabinets"; line.UnitPrice = 1200; line.Quantity = 2; });
        // Reloading lets the order take in the received line before it is saved.
        await Loaded(order);
        order.SaveDraft.Execute(null);
        await Done(order);

        // The order is read back through the service with no status or variance filter. The title
        // is matched with EndsWith because DisplayName puts the number in front, as the list's "2
        // Cabinets" shows.
        var saved = (await _service.GetPurchaseOrderListAsync(101, PurchaseOrderStatusType.AnyOrNone, PurchaseOrderVarianceType.Any, -1))
            .PurchaseOrderList.Single(o => o.DisplayName.EndsWith("Cabinets"));
        Assert.Equal((PurchaseOrderStatusType.Draft, 2400m), (saved.PurchaseOrderStatusType, saved.Total));

        order = AddEdit();
        // The order is reopened by its saved id and number, without IsFromAddNewPurchaseOrder.
        order.TransferredData = new AddEditPurchaseOrderDataTransfer { PurchaseOrderId = saved.PurchaseOrderId, PurchaseOrderNumber = saved.Number };
        await Loaded(order);
        // The order's display list holds other kinds of rows too, so the line item row is picked
        // by its type and opened by its TempUniqueId.
        order.NavigateToViewAddEditPurchaseOrderLineItem.Execute(order.LineItemsDisplayList.Single(i => i.PurchaseOrderDetailListItemType == PurchaseOrderDetailListItemType.LineItem).TempUniqueId);
        // The quantity goes from 2 to 3 and the code described "01 Site work" is picked. The line
        // becomes 3 × 1200 = 3600, stored with that code's id, 10.
        await LineItem(order, line => line.Quantity = 3, "01 Site work");
        await Loaded(order);
        order.SaveDraft.Execute(null);
        await Done(order);

        var details = (await _service.GetPurchaseOrderDetailsAsync(saved.PurchaseOrderId)).PurchaseOrderDetails;
        var line = Assert.Single(details.PurchaseOrderLineItemsList);
        Assert.Equal(("Base cabinets", 3m, 3600m, 10), (line.Description, line.Quantity, line.Total, line.CostCodeOId));
        // Nothing is billed yet, so the whole 3600 is unbilled. An empty alert list means neither
        // save was stopped by validation.
        Assert.Equal(3600m, details.UnBilledAmount);
        Assert.Empty(_alert.Calls);
    }

    [Fact]
    public async Task TheIssuedToPickerListsTheTradePartnersAndThePickedOneIsIssuedTo()
    {
        // A real contractor list repository is shared by the order page and the picker, so both
        // see the server's trade partners for the signed-in contractor.
        var users = new ContractorListServiceRepository(new ContractorListService(_session.Http), _session.UserData);
        var order = AddEdit(users);
        order.TransferredData = new AddEditPurchaseOrderDataTransfer { IsFromAddNewPurchaseOrder = true, PurchaseOrderId = -1, PurchaseOrderNumber = 2 };
        await Loaded(order);
        order.NavigateToAssigneeFilterPage.Execute(0);
        var picker = new PurchaseOrdersAssigneeFilterPageViewModel(users, _session.Analytics, _dialog.Object, _session.UserData, _navigation.Object)
            { TransferredData = Sent(nameof(INavigationHelper.NavigateAsync)) };
        await Loaded(picker);
        // The server returns a single trade partner for this contractor.
        Assert.Equal(["Paul Partner"], picker.AssignableUsersDisplayList.Select(u => u.Description));

        // Picking the row pops back to the order. The order receives the picker's reply and
        // reloads, then shows that partner as assigned.
        picker.PopoutToPurchaseOrdersFilterPage.Execute(picker.AssignableUsersDisplayList[0]);
        order.ReceiveData<IPurchaseOrdersAssigneeFilterPageViewModel>(Sent(nameof(INavigationHelper.SendDataToModel)));
        await Loaded(order);
        Assert.Equal(("Paul Partner", true), (order.TradePartner?.DisplayName, order.IsTradePartnerAssigned));
    }

    [Fact]
    public async Task SavingOrReleasingWithoutATitleShowsTheCodesMessageAndSavesNothing()
    {
        var order = AddEdit();
        order.TransferredData = new AddEditPurchaseOrderDataTransfer { IsFromAddNewPurchaseOrder = true, PurchaseOrderId = -1, PurchaseOrderNumber = 2 };
        await Loaded(order);
        // The order has no title, so saving the draft is stopped. The expected message is built
        // with the same ValidationHelper from code -2201 and the save prefix, so the texts can be
        // compared exactly.
        order.SaveDraft.Execute(null);
        await Done(order);

        var expected = new ValidationHelper(Fake<IResourcesHelper>.Create().Object)
            .GetPurchaseOrderErrorMessage([-2201], NavigatingViewModel.GetTranslation("Save_PO_ValidationMessageBodyPrefix"));
        // The phone is Android, where the message shows in the app's own left-aligned alert.
        var shown = Assert.Single(_alert.Calls, c => c.Name == nameof(ICustomAlertHelper.DisplayCustomAlertAsync));
        // DisplayCustomAlertAsync gets the title as its second argument and the body as its third.
        Assert.Equal((expected.Title, expected.Content), ((string)shown.Args[1], (string)shown.Args[2]));

        // Released without a prefix (a new order has none), the release's checks all report.
        order.ReleasePurchaseOrder.Execute(null);
        await Done(order);
        expected = new ValidationHelper(Fake<IResourcesHelper>.Create().Object)
            .GetPurchaseOrderErrorMessage([-2201, -2205, -2206, -2207], NavigatingViewModel.GetTranslation("Release_PO_ValidationMessageBodyPrefix"));
        // Last is taken because the save's alert is still among the recorded calls.
        shown = _alert.Calls.Last(c => c.Name == nameof(ICustomAlertHelper.DisplayCustomAlertAsync));
        Assert.Equal((expected.Title, expected.Content), ((string)shown.Args[1], (string)shown.Args[2]));
        // Only the original order is on the server, so neither attempt saved anything.
        Assert.Single((await _service.GetPurchaseOrderListAsync(101, PurchaseOrderStatusType.AnyOrNone, PurchaseOrderVarianceType.Any, -1)).PurchaseOrderList);
    }
}
