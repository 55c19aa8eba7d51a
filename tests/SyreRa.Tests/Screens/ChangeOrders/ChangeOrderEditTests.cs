/*
 * Walks a change order through the add/edit view model and its extra charge and accounting code
 * view models, using the app's change order and financial services against a signed-in session.
 * Each page model is built by hand. The data a page hands to the navigation helper is read back
 * from the recording fake through Sent and given to the next page model in place of real
 * navigation. Saving is checked by reading the change order back from the server, and validation
 * failures by the calls recorded on the alert and dialog fakes.
 */
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Common;
using SyreRa.Core.Entities.Interfaces.Repositories.ChangeOrderServices;
using SyreRa.Core.Entities.Interfaces.Repositories.ContractorListServices;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories;
using SyreRa.Core.Repositories.FinancialService;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Implementations.Common;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.PageModels.Settings;

namespace SyreRa.Tests.Screens.ChangeOrders;

/// <summary>
/// A change order added with a line item, then edited with an extra charge, on the add/edit and
/// extra charge pages with the app's change order services against the server stand-in.
/// </summary>
[Collection("CoreInitializer.Container")]
public class ChangeOrderEditTests : IAsyncLifetime
{
    private ServerSession _session;
    private ChangeOrdersService _service;
    /// <summary>
    /// xUnit builds a new class instance for each test, so these recorders hold only the current
    /// test's calls. Every page model in a test shares them, which lets Sent read what one page
    /// passed on.
    /// </summary>
    private readonly Fake<INavigationHelper> _navigation = Fake<INavigationHelper>.Create();
    /// <summary>
    /// Records the app's own alert, which SaveDraft also watches so it can stop waiting when
    /// validation fails.
    /// </summary>
    private readonly Fake<ICustomAlertHelper> _alert = Fake<ICustomAlertHelper>.Create();
    private readonly Fake<IMessageDialogService> _dialog = Fake<IMessageDialogService>.Create();
    /// <summary>
    /// The singular name feeds the add/edit page's title, giving "Create Change order" and "Edit
    /// Change order".
    /// </summary>
    private readonly CurrentProjectHelper _project = new() { ProjectId = 101, ProjectCurrencySymbol = "$", ProjectChangeOrdersPluralName = "Change orders", ProjectChangeOrderSingularName = "Change order" };

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
        _service = new ChangeOrdersService(_session.Http);
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    private static async Task Loaded(INavigatingViewModel model)
    {
        model.Load.Execute(null);
        // Waits until the load has finished and no work is still running, at most about 10
        // seconds. If loading never ends, the test goes on and fails on its checks.
        for (var waited = 0; (!model.LoadCompleted || model.IsBusy) && waited < 10000; waited += 20)
            await Task.Delay(20);
    }

    /// <summary>
    /// SendDataToModel carries its payload as the first argument, while the navigate calls carry
    /// their data as the second. Last picks the most recent matching call, so this must be read
    /// right after the page in question has navigated.
    /// </summary>
    private object Sent(string call) => _navigation.Calls.Last(c => c.Name == call).Args[call == nameof(INavigationHelper.SendDataToModel) ? 0 : 1];

    private async Task<AddEditChangeOrderPageViewModel> Open(int changeOrderId)
    {
        // Only the approvers lookup is routed to the real service. No other call on this
        // repository is set up here.
        var approvers = Fake<IChangeOrderRepository>.Create().On(nameof(IChangeOrderRepository.GetAssignableUsersForChangeOrderApprovals),
            args => _service.GetAssignableUsersForChangeOrderApprovals((int)args[0]));
        // IsDraftChangeOrder is set only for a positive id, so Open(0) starts a new change order
        // and a saved id opens that draft for editing.
        var order = new AddEditChangeOrderPageViewModel(Fake<ISpecsAndSelectionsService>.Create().Object, _alert.Object,
            new ValidationHelper(Fake<IResourcesHelper>.Create().Object), Fake<IContractorListServiceRepository>.Create().Object, approvers.Object, _service,
            Fake<IShareFileService>.Create().Object, Fake<IFileDownloadService>.Create().Object, _project, _session.Analytics,
            _dialog.Object, _session.UserData, _navigation.Object)
            { TransferredData = new AddEditChangeOrderPageDataTransfer { ChangeOrderId = changeOrderId, IsDraftChangeOrder = changeOrderId > 0 } };
        await Loaded(order);
        return order;
    }

    private async Task SaveDraft(AddEditChangeOrderPageViewModel order)
    {
        // The count taken before saving lets the wait end on the first new navigation, which is
        // how a successful save shows.
        var calls = _navigation.Calls.Count;
        order.SaveDraft.Execute(null);
        // The wait also ends as soon as any alert has been recorded, which is how a failed
        // validation shows. Because the check is for zero alerts, a test that has already seen an
        // alert no longer waits here at all.
        for (var waited = 0; _navigation.Calls.Count == calls && _alert.Calls.Count == 0 && waited < 10000; waited += 20)
            await Task.Delay(20);
    }

    /// <summary>
    /// Taps the add/edit page's add-extra-charge (or add-tax) button and opens the extra charge
    /// page it asks for.
    /// </summary>
    private async Task<COAddEditExtraChargePageViewModel> AddExtraCharge(AddEditChangeOrderPageViewModel order, bool fee = true)
    {
        // The argument picks the page that opens: true for an extra charge, false for tax, as the
        // tax step in the first test uses.
        order.NavigateToAddExtraChargePage.Execute(fee);
        // The extra charge model is built with the data the add/edit model just sent to
        // NavigateAsync.
        var charge = new COAddEditExtraChargePageViewModel(_alert.Object, new ValidationHelper(Fake<IResourcesHelper>.Create().Object),
            new FinancialServiceRepository(new ProjectFinancialsService(_session.Http), _session.UserData), _project, _session.Analytics,
            _dialog.Object, _session.UserData, _navigation.Object) { TransferredData = Sent(nameof(INavigationHelper.NavigateAsync)) };
        await Loaded(charge);
        return charge;
    }

    /// <summary>
    /// Finds a change order's id by name among the project's change order entities. Single fails if
    /// the name is missing or repeated.
    /// </summary>
    private async Task<int> IdOf(string name) => (await new ProjectClientService(_session.Http).GetEntitiesInfoForProject(101, [ItemType.ChangeOrder]))
        .Single(e => e.ItemName == name).ItemId;

    [Fact]
    public async Task AChangeOrderIsAddedWithALineItemAndEditedWithAnExtraCharge()
    {
        var order = await Open(0);
        Assert.Equal("Create Change order", order.PageTitle);
        order.DisplayModel.Name = "Extra outlets";
        // What the add/edit selection page hands back once its selection is saved.
        order.ReceiveData<IAddEditSelectionPageViewModel>(new ChangeOrderLineItem
            { ChangeOrderLineItemId = -1, Name = "Outlets", Category = "Electrical", Price = 600, Difference = 600, TemporaryGuid = Guid.NewGuid() });
        // A tax rate applies to the line items' subtotal.
        var tax = await AddExtraCharge(order, false);
        (tax.SelectedTaxCalculation, tax.TaxRate) = (tax.TaxCalculations[1], 10);
        // With the second tax calculation and a rate of 10, the total is 10 percent of the 600
        // line subtotal, which is 60.
        Assert.Equal(60m, tax.ExtraChargeTotal);
        await SaveDraft(order);

        // A new change order has no id on the client yet, so it is found on the server by the name
        // given above.
        var id = await IdOf("Extra outlets");
        var saved = (await _service.GetChangeOrderDetails(id)).ChangeOrderDetails;
        // The stored subtotal is the line item's 600 alone, and the status is Draft.
        Assert.Equal((ChangeOrderStatusType.Draft, "Outlets", 600m), (saved.Status, Assert.Single(saved.ChangeOrderLineItemList).Name, saved.SubTotal));

        // Reopening with the saved id gives an edit page whose line item is read back from the
        // server.
        order = await Open(id);
        Assert.Equal(("Edit Change order", "Outlets"), (order.PageTitle, Assert.Single(order.DisplayModel.ChangeOrderLineItemList).FirstLabelText));
        var charge = await AddExtraCharge(order);
        Assert.Equal("Create extra charge", charge.PageTitle);
        charge.Description = "Permit";
        charge.ClientPrice = 150;
        // The charge type is found by its description, and Single fails unless the server offers
        // exactly one such type.
        charge.SelectedChargeType = charge.AvailableChargeTypes.Single(t => t.Description == "Overhead");
        // Opening the accounting code page records a NavigateAsync, whose data the settings model
        // below is built with.
        charge.NavigateToAccountingCodeSettingsPage.Execute(null);
        var codes = new AccountSettingsPageViewModel(new SettingsService(_session.Analytics, _session.Device, _session.Http), _session.Analytics,
            Fake<IMessageDialogService>.Create().Object, _session.UserData, _navigation.Object) { TransferredData = Sent(nameof(INavigationHelper.NavigateAsync)) };
        await Loaded(codes);
        // The chosen code shows up after the second save as the charge's cost code id, 10.
        codes.UpdateSelectedAccountingSetting.Execute(codes.SelectableItems.Single(c => c.Description == "01 Site work"));
        // The count before the pop lets the wait ignore sends made earlier in the test.
        var calls = _navigation.Calls.Count;
        charge.PopOutToAddEditChangeOrder.Execute(null);
        for (var waited = 0; _navigation.Calls.Skip(calls).All(c => c.Name != nameof(INavigationHelper.SendDataToModel)) && waited < 10000; waited += 20)
            await Task.Delay(20);
        // The add/edit model receives the charge tagged with the extra charge page type, as it
        // would from that page.
        order.ReceiveData<ICOAddEditExtraChargePageViewModel>(Sent(nameof(INavigationHelper.SendDataToModel)));
        // 750 is the 600 line item plus the new charge's 150 client price.
        Assert.Equal(750m, order.DisplayModel.ChangeOrderTotalAmount);
        await SaveDraft(order);

        saved = (await _service.GetChangeOrderDetails(id)).ChangeOrderDetails;
        // The subtotal stays at 600, and the charge is kept in its own description, amount and
        // cost code fields.
        Assert.Equal(("Permit", 150m, 10, 600m), (saved.ExtraChargeDescription, saved.ExtraChargeAmount, saved.ExtraChargeCostCodeId, saved.SubTotal));
        // The list's total for the same change order includes the charge, so 600 plus 150.
        Assert.Equal(750m, (await _service.GetChangeOrderList(101)).ChangeOrderList.Single(c => c.ChangeOrderId == id).TotalAmount);
        Assert.Equal("Outlets", Assert.Single(saved.ChangeOrderLineItemList).Name);
        // Not a single alert was recorded, so neither save hit a validation failure.
        Assert.Empty(_alert.Calls);
    }

    [Fact]
    public async Task EmptyRequiredFieldsShowTheCodesMessagesAndNothingIsSaved()
    {
        var order = await Open(0);
        // Saving a new change order with nothing filled in must fail validation.
        await SaveDraft(order);

        var validation = new ValidationHelper(Fake<IResourcesHelper>.Create().Object);
        // The expected title and text come from the same validation helper the page uses, for the
        // error code the page reports here.
        var expected = validation.GetChangeOrderValidationErrorModel([-4003], "Change orders", false);
        // The phone is Android, where the change order's message shows in the app's own alert.
        var shown = Assert.Single(_alert.Calls, c => c.Name == nameof(ICustomAlertHelper.DisplayCustomAlertAsync));
        // The alert's title and content are its second and third arguments.
        Assert.Equal((expected.Title, expected.Content), ((string)shown.Args[1], (string)shown.Args[2]));
        // The project still lists a single change order after the failed save.
        Assert.Single(await new ProjectClientService(_session.Http).GetEntitiesInfoForProject(101, [ItemType.ChangeOrder]));

        // With budget tracking on, an extra charge needs its description, price, charge type and
        // accounting code; the extra charge's message shows in the standard dialog.
        var charge = await AddExtraCharge(order);
        // Counting calls before the pop lets the last check prove the failed pop navigated
        // nowhere.
        var calls = _navigation.Calls.Count;
        charge.PopOutToAddEditChangeOrder.Execute(null);
        // Waits for the dialog rather than for navigation, since a failed validation leaves
        // navigation untouched.
        for (var waited = 0; _dialog.Calls.Count == 0 && waited < 10000; waited += 20)
            await Task.Delay(20);
        // The expected message is built from the translated labels of the four required fields and
        // the translated body text.
        expected = validation.GetExtraChargeValidationErrorMessage(new[] { "Description", "Client_Price", "ChargeTypeLabelText", "Accounting_Code" }
            .Select(k => NavigatingViewModel.GetTranslation(k)).ToList(), NavigatingViewModel.GetTranslation("Error_ExtraCharge_Body"));
        shown = Assert.Single(_dialog.Calls, c => c.Name == nameof(IMessageDialogService.ShowMessage));
        // The dialog's title and content are its first two arguments, unlike the alert's.
        Assert.Equal((expected.Title, expected.Content), ((string)shown.Args[0], (string)shown.Args[1]));
        Assert.Empty(_navigation.Calls.Skip(calls));
    }
}
