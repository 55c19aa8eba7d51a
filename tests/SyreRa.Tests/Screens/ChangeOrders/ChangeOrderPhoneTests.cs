using System.ComponentModel;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Tests.Start;
using SyreRa.UI.Pages.Auth;
using SyreRa.UI.Pages.DeadEnds;
using SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Pages.MainTabs.Projects.Selections;

namespace SyreRa.Tests.Screens.ChangeOrders;

/// <summary>
/// A project's change orders on the phone stand-in against the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class ChangeOrderPhoneTests : IAsyncLifetime
{
    private PhoneSession _session;

    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("change-orders");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    private void OpenChangeOrders(string email, string password, bool oneProject = false)
    {
        _session.SignIn(email, password);
        // A client with one project is taken straight to its menu.
        if (!oneProject)
        {
            _session.Until("Lakeside Remodel / 12 Lake Road");
            _session.Act("tap Lakeside Remodel / 12 Lake Road");
        }
        _session.Until("Change Orders");
        _session.Act("tap Change Orders");
        _session.Until("Add pantry shelving / ");
    }

    private void OpenPantryShelving(string email, string password, bool oneProject = false)
    {
        OpenChangeOrders(email, password, oneProject);
        _session.Act("tap Add pantry shelving / Awaiting approval / 2,400.00");
        _session.Until("Shelving / Kitchen / 2,400.00");
    }

    /// <summary>
    /// The manager's new change order's line item page, its selection named and in Kitchen.
    /// </summary>
    private void StartALineItemInKitchen(string title, string selectionName, string choice)
    {
        OpenChangeOrders("manager@northwind.test", "manager1");
        _session.Act("tap 6");
        _session.Until("Create line item");
        _session.Act($"type Title = {title}", "tap Create line item");
        _session.Until("selectionNameEntry");
        _session.Act($"type selectionNameEntry = {selectionName}", $"type choiceDescriptionEntry = {choice}", "tap Category");
        _session.Until("Kitchen");
        _session.Act("tap Kitchen");
    }

    [Fact]
    public void ALineItemsDetailsOpen()
    {
        OpenPantryShelving("manager@northwind.test", "manager1");
        _session.Act("tap Shelving / Kitchen / 2,400.00");
        Assert.Contains("Revised budget / 2,400.00", _session.Until("Difference / 2,400.00"));
        Assert.IsType<ChangeOrderLineItemDetailsPage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// An employee without financial access opens an order's details without its figures.
    /// </summary>
    [Fact]
    public void AnEmployeeWithoutFinancialAccessOpensTheDetailsWithoutFigures()
    {
        OpenChangeOrders("employee@northwind.test", "employee1");
        _session.Act("tap Add pantry shelving / Awaiting approval / 2,400.00");
        var shown = _session.Until("LINE ITEMS", "Shelving / Kitchen");
        Assert.Contains("Shelving / Kitchen", shown);
        Assert.DoesNotContain("2,400.00", shown);
        Assert.IsType<NoViewFinancialUserChangeOrderDetailsPage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// An employee without financial access is offered no + to add a change order.
    /// </summary>
    [Fact]
    public void AnEmployeeWithoutFinancialAccessCannotAddAChangeOrder()
    {
        OpenChangeOrders("employee@northwind.test", "employee1");
        Assert.Contains("toolbar [6] ic_add.png (disabled)", _session.Screen.Render());
    }

    [Fact]
    public void AnExtraChargeWithNoChargeTypeShowsTheRequiredFields()
    {
        OpenChangeOrders("manager@northwind.test", "manager1");
        _session.Act("tap 6");
        _session.Until("Add extra charge");
        _session.Act("tap Add extra charge");
        _session.Until("Accounting code");
        Assert.Contains("● " + PhoneSession.Translation("ChargeTypeLabelText"), _session.Act("tap Done"));
        Assert.IsType<COAddEditExtraChargePage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// The project's estimate comes without its column list: the extra charge page shows its
    /// error screen instead of a half-filled form.
    /// </summary>
    [Fact]
    public async Task AnExtraChargeWhoseEstimateHasNoColumnListShowsTheErrorScreen()
    {
        await _session.RestartServerAsync(data => data.Replace("\"EstimateUserColumnList\": [], \"ChangeOrderChargeList\"", "\"ChangeOrderChargeList\""));
        OpenChangeOrders("manager@northwind.test", "manager1");
        _session.Act("tap 6");
        _session.Until("Add extra charge");
        _session.Act("tap Add extra charge");
        Assert.Contains("Retry", _session.Until("Retry"));
        Assert.IsType<COAddEditExtraChargePage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public void AChangeOrderWithATeamMemberApproverIsReleased()
    {
        OpenChangeOrders("manager@northwind.test", "manager1");
        _session.Act("tap 6");
        _session.Until("Select people for approval");
        _session.Act("type Title = Deck", "tap Select people for approval");
        _session.Until("Maria Manager");
        _session.Act("tap Clara Client", "tap Maria Manager", "tap Done");
        _session.Until("Released");
        _session.Act("tap Released");
        Assert.Contains("Deck / Awaiting approval / 0.00 / Approve", _session.Until("Deck / Awaiting approval"));
        Assert.IsType<ChangeOrderDetailsPage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public void APhotoUploadedOnANewChangeOrderIsListedSavedAndShownOnItsDetails()
    {
        OpenChangeOrders("manager@northwind.test", "manager1");
        _session.Act("tap 6");
        _session.Until("Select people for approval");
        _session.Act("type Title = Deck", "tap Files", "answer Photos");
        _session.Until("Select photos");
        _session.Act("tap Select photos", "answer Choose picture", "choose photo.png", "tap Upload");
        var photo = Regex.Match(_session.Until(".png"), @"row \[\d+\] (\d+\.png)").Groups[1].Value;
        Assert.NotEmpty(photo);
        Assert.IsType<AddEditChangeOrderPage>(_session.Phone.CurrentPage);

        _session.Act("tap Select people for approval");
        _session.Until("Maria Manager");
        _session.Act("tap Clara Client", "tap Maria Manager", "tap Done");
        _session.Until("Released");
        _session.Act("tap Released");
        Assert.Contains(photo, _session.Until("Deck / Awaiting approval", photo));
        Assert.IsType<ChangeOrderDetailsPage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// A file added to a change order with Clients off (the contractor's default here) is the
    /// manager's, not on the order as the client opens it.
    /// </summary>
    [Fact]
    public async Task AFileNotSharedWithClientsIsNotOnTheClientsChangeOrder()
    {
        await _session.DisposeAsync();
        _session = await PhoneSession.StartAsync("change-orders", data => data.Replace("\"DefaultClientUserFileVisibilityValue\": true", "\"DefaultClientUserFileVisibilityValue\": false"));
        OpenChangeOrders("manager@northwind.test", "manager1");
        _session.Act("tap 6");
        _session.Until("Select people for approval");
        _session.Act("type Title = Gate", "tap Files", "answer Files", "tap Select files", "choose document.pdf", "type descriptionDisplay = Gate hinge spec", "tap Upload", "tap Select people for approval");
        _session.Until("Maria Manager");
        _session.Act("tap Clara Client", "tap Maria Manager", "tap Done");
        _session.Until("Released");
        _session.Act("tap Released");
        Assert.Contains("document.pdf / Gate hinge spec", _session.Until("Gate / Awaiting approval", "document.pdf / Gate hinge spec"));
        _session.Act("tap More", "tap Sign out", "type Email = client@example.test", "type Password = client1", "tap Sign In");
        _session.Until("Change Orders");
        _session.Act("tap Change Orders");
        _session.Until("Gate / Awaiting approval / 0.00");
        _session.Act("tap Gate / Awaiting approval / 0.00");
        Assert.DoesNotContain("Gate hinge spec", _session.Until("Gate / Awaiting approval", "Maria Manager"));
    }

    /// <summary>
    /// A draft's saved extra charge opens with its charge type and accounting code, and Done
    /// takes it back to the order.
    /// </summary>
    [Fact]
    public async Task ASavedExtraChargeOpensWithItsChargeTypeAndSaves()
    {
        await _session.RestartServerAsync(data => data.Replace("\"Status\": \"Submitted\", \"IntroNotes\"",
            "\"Status\": \"Draft\", \"ExtraChargeDescription\": \"Permit\", \"ExtraChargeAmount\": 150, \"ExtraChargeTypeAssociationId\": -1, \"ExtraChargeCostCodeId\": 11, \"ExtraChargeCostCodeName\": \"02 Framing\", \"IntroNotes\""));
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Change Orders");
        _session.Act("tap Change Orders");
        _session.Until("Add pantry shelving / Draft");
        _session.Act("tap Add pantry shelving / Draft");
        _session.Until("Permit / 150.00");
        _session.Act("tap Permit / 150.00");
        Assert.Contains(": Overhead", _session.Until("Accounting code / 02 Framing", ": Overhead"));
        _session.Act("tap Done");
        Assert.Contains("Permit / 150.00", _session.Until("Permit / 150.00"));
        Assert.IsType<AddEditChangeOrderPage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// A draft's saved amount tax opens with its amount as the total.
    /// </summary>
    [Fact]
    public async Task ASavedAmountTaxOpensWithItsAmountAsTheTotal()
    {
        await _session.RestartServerAsync(data => data.Replace("\"Status\": \"Submitted\", \"IntroNotes\"",
            "\"Status\": \"Draft\", \"TaxName\": \"Sales tax\", \"TaxAmount\": 152.40, \"IntroNotes\""));
        OpenChangeOrders("manager@northwind.test", "manager1");
        _session.Act("tap Add pantry shelving / Draft");
        _session.Until("Sales tax / 152.40");
        _session.Act("tap Sales tax / 152.40");
        Assert.Contains("Total / 152.40", _session.Until("amountTextDisplay: 152.4", ": Amount tax type"));
    }

    /// <summary>
    /// An order with an extra charge and a tax shows its subtotal, charge and tax above its total.
    /// </summary>
    [Fact]
    public async Task TheDetailsShowTheSubtotalExtraChargeAndTax()
    {
        await _session.RestartServerAsync(data => data.Replace("\"IntroNotes\"",
            "\"ExtraChargeDescription\": \"Permit\", \"ExtraChargeAmount\": 198.65, \"TaxName\": \"Sales tax\", \"TaxAmount\": 227.97, \"IntroNotes\""));
        _session.SignIn("client@example.test", "client1");
        _session.Until("Change Orders");
        _session.Act("tap Change Orders");
        _session.Until("Add pantry shelving / 2,826.62");
        _session.Act("tap 7");
        var shown = _session.Until("Total / 2,826.62");
        Assert.Matches(@"Subtotal / 2,400.00\s[\s\S]*Permit / 198.65\s[\s\S]*Sales tax / 227.97\s[\s\S]*Total / 2,826.62", shown);
    }

    /// <summary>
    /// A line item added to a draft with a rate tax takes the tax again of the new subtotal, and the
    /// draft saves with it.
    /// </summary>
    [Fact]
    public async Task ARateTaxFollowsALineItemAddedAfterIt()
    {
        await _session.RestartServerAsync(data => data.Replace("\"Status\": \"Submitted\", \"IntroNotes\"",
            "\"Status\": \"Draft\", \"TaxName\": \"Sales tax\", \"TaxRate\": 6.35, \"TaxAmount\": 152.40, \"IntroNotes\""));
        OpenChangeOrders("manager@northwind.test", "manager1");
        _session.Act("tap Add pantry shelving / Draft");
        _session.Until("Sales tax / 152.40");
        _session.Act("tap Create line item");
        _session.Until("selectionNameEntry");
        _session.Act("type selectionNameEntry = Hooks", "type choiceDescriptionEntry = Hooks", "tap Category");
        _session.Until("Kitchen");
        _session.Act("tap Kitchen");
        _session.Act("tap Add a cost line");
        _session.Until("unitEntry");
        _session.Act("type costLineDescriptionEntry = Hooks", "type unitEntry = 91", "tap Accounting code");
        _session.Until("01 Site work");
        _session.Act("tap 01 Site work", "tap Done", "tap Done");
        Assert.Contains("Sales tax / 158.18", _session.Until("Subtotal / 2,491.00"));
        _session.Act("tap Draft");
        Assert.Contains("Add pantry shelving / Draft / 2,649.18", _session.Until("Add pantry shelving / Draft / 2,649.18"));
    }

    /// <summary>
    /// A rate whose tax falls on a half cent leaves its amount in cents: the amount, the order's tax
    /// and the saved total are not a cent high.
    /// </summary>
    [Fact]
    public async Task ARateTaxOnAHalfCentLeavesItsAmountInCents()
    {
        await _session.RestartServerAsync(data => data.Replace("\"Price\": 2400, \"Difference\": 2400", "\"Price\": 4120.28, \"Difference\": 4120.28").Replace("\"Status\": \"Submitted\", \"IntroNotes\"",
            "\"Status\": \"Draft\", \"TaxName\": \"County tax\", \"TaxRate\": 6.35, \"TaxAmount\": 261.64, \"TaxTypeAssociationId\": -1, \"TaxCostCodeId\": 10, \"TaxCostCodeName\": \"01 Site work\", \"IntroNotes\""));
        OpenChangeOrders("manager@northwind.test", "manager1");
        _session.Act("tap Add pantry shelving / Draft");
        _session.Until("County tax / 261.64");
        _session.Act("tap County tax / 261.64");
        _session.Until("rateText: 6.35");
        // The amount the rate leaves stays when the tax is then taken as an amount.
        Assert.Matches(@"amountTextDisplay: 365\.67\s[\s\S]*Total / 365\.67\s", _session.Act("type rateText = 8.875", "pick 9 = Amount tax type"));
        _session.Act("tap Done");
        Assert.Contains("County tax / 365.67", _session.Until("Total / 4,485.9"));
        _session.Act("tap Draft");
        Assert.Contains("Add pantry shelving / Draft / 4,485.95", _session.Until("Add pantry shelving / Draft / 4,485.9"));
    }

    /// <summary>
    /// An extra charge and a tax saved with their own accounting codes each reopen with theirs.
    /// </summary>
    [Fact]
    public void ASavedExtraChargeAndTaxReopenWithTheirOwnAccountingCodes()
    {
        OpenChangeOrders("manager@northwind.test", "manager1");
        _session.Act("tap 6");
        _session.Until("Add extra charge");
        _session.Act("type Title = Deck", "tap Add extra charge");
        _session.Until("Accounting code");
        _session.Act("type extraChargeDescriptionEntry = Permit", "type clientPriceTextDisplay = 150", "pick 11 = Overhead", "tap Accounting code");
        _session.Until("02 Framing");
        _session.Act("tap 02 Framing", "tap Done");
        _session.Until("Add tax");
        _session.Act("tap Add tax");
        _session.Until("Accounting code");
        _session.Act("type extraChargeDescriptionEntry = Sales tax", "type amountTextDisplay = 20", "pick 12 = Overhead", "tap Accounting code");
        _session.Until("01 Site work");
        _session.Act("tap 01 Site work", "tap Done");
        _session.Until("Sales tax / 20.00");
        _session.Act("tap Draft");
        _session.Until("Deck / Draft / 170.00");
        _session.Act("tap Deck / Draft / 170.00");
        _session.Until("Sales tax / 20.00");
        _session.Act("tap Sales tax / 20.00");
        _session.Until("Accounting code / 01 Site work");
        _session.Act("tap Done");
        _session.Until("Permit / 150.00");
        _session.Act("tap Permit / 150.00");
        Assert.Contains("Accounting code / 02 Framing", _session.Until("Accounting code /"));
        Assert.IsType<COAddEditExtraChargePage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// A new change order cancelled before its first save deletes the selection its line item
    /// made, and the list shows again.
    /// </summary>
    [Fact]
    public void ANewChangeOrderCancelledDeletesTheSelectionsItMade()
    {
        StartALineItemInKitchen("Deck", "Decking", "Cedar deck");
        _session.Act("tap Done");
        _session.Until("Decking / Kitchen");
        _session.Act("tap Cancel");
        _session.Until("Delete selections");
        Assert.DoesNotContain("Oops", _session.Act("answer Delete selections"));
        _session.Until("Add pantry shelving / Awaiting approval");
        Assert.IsType<ChangeOrderListPage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// A line item's new selection opens with its option's client price and difference, as the
    /// seeded options do.
    /// </summary>
    [Fact]
    public void ANewLineItemsOptionOpensWithItsClientPrice()
    {
        StartALineItemInKitchen("Mirror", "Mirror cabinet", "Mirror cabinet");
        _session.Act("tap Add a cost line");
        _session.Until("unitEntry");
        _session.Act("type costLineDescriptionEntry = Cabinet", "type unitEntry = 418", "tap Accounting code");
        _session.Until("01 Site work");
        _session.Act("tap 01 Site work", "tap Done");
        _session.Until("Client price / 418.00");
        _session.Act("tap Done");
        _session.Until("Mirror cabinet / Kitchen / 418.00");
        _session.Act("tap Draft");
        _session.Until("Mirror / Draft");
        _session.Act("back");
        _session.Until("Selections");
        _session.Act("tap Selections");
        _session.Until("Kitchen");
        _session.Act("tap Kitchen");
        _session.Until("Mirror cabinet");
        _session.Act("tap Mirror cabinet");
        _session.Until("Custom option / Mirror cabinet / 418.00");
        _session.Act("tap Custom option / Mirror cabinet / 418.00");
        Assert.Contains("Difference / 418.00", _session.Until("Client price / 418.00"));
        Assert.IsType<SelectionOptionDetailsPage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// A line item's new selection is listed at once in the Selections read before it was made,
    /// whose stored details lack it.
    /// </summary>
    [Fact]
    public void ANewLineItemsSelectionIsListedInTheSelectionsReadBefore()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Selections");
        _session.Act("tap Selections");
        _session.Until("Kitchen");
        _session.Act("back", "tap Change Orders");
        _session.Until("Add pantry shelving");
        _session.Act("tap 6", "type Title = Lights", "tap Create line item", "type selectionNameEntry = Pendant lights",
            "type choiceDescriptionEntry = Pendant lights", "tap Category");
        _session.Until("Kitchen");
        _session.Act("tap Kitchen", "tap Done", "tap Draft");
        _session.Until("Lights / Draft");
        _session.Act("back", "tap Selections", "tap Kitchen");
        Assert.Contains("Kitchen / Countertop / Pendant lights", _session.Until("Countertop"));
    }

    /// <summary>
    /// A tax rate whose amount needs rounding, typed after an extra charge was added, gives the
    /// rounded tax, and the order saves with it.
    /// </summary>
    [Fact]
    public void ATaxRateAfterAnExtraChargeGivesItsRoundedTaxAndSaves()
    {
        StartALineItemInKitchen("Deck", "Site", "Site");
        _session.Act("tap Add a cost line");
        _session.Until("unitEntry");
        _session.Act("type costLineDescriptionEntry = Work", "type unitEntry = 4120.28", "tap Accounting code");
        _session.Until("01 Site work");
        _session.Act("tap 01 Site work", "tap Done");
        _session.Until("Client price / 4,120.28");
        _session.Act("tap Done");
        _session.Until("Add extra charge");
        _session.Act("tap Add extra charge");
        _session.Until("Accounting code");
        _session.Act("type extraChargeDescriptionEntry = Dump fees", "type clientPriceTextDisplay = 135.50", "pick 11 = Overhead", "tap Accounting code");
        _session.Until("01 Site work");
        _session.Act("tap 01 Site work", "tap Done");
        _session.Until("Add tax");
        _session.Act("tap Add tax");
        _session.Until("Accounting code");
        _session.Act("type extraChargeDescriptionEntry = County tax", "pick 9 = Rate tax type", "pick 12 = Overhead", "tap Accounting code");
        _session.Until("01 Site work");
        _session.Act("tap 01 Site work");
        _session.Until("rateText");
        // Typing the rate once never ended: past 10 s the page's next change fails the test.
        var model = (INotifyPropertyChanged)((COAddEditExtraChargePage)_session.Phone.CurrentPage).Model;
        var typing = Stopwatch.StartNew();
        PropertyChangedEventHandler limit = (_, _) => { if (typing.Elapsed > TimeSpan.FromSeconds(10)) throw new TimeoutException("typing the rate never ends"); };
        model.PropertyChanged += limit;
        _session.Act("type rateText = 9.25");
        model.PropertyChanged -= limit;
        _session.Act("tap Done");
        _session.Until("County tax / 381.13");
        _session.Act("tap Draft");
        Assert.Contains("Deck / Draft / 4,636.91", _session.Until("Deck / Draft / 4,636.91"));
    }

    /// <summary>
    /// The manager signs out after a tax was added and opened again: the sign-in page shows.
    /// </summary>
    [Fact]
    public void TheManagerSignsOutAfterATaxWasOpenedAgain()
    {
        OpenChangeOrders("manager@northwind.test", "manager1");
        _session.Act("tap 6");
        _session.Until("Add tax");
        _session.Act("type Title = Deck", "tap Add tax");
        _session.Until("Accounting code");
        _session.Act("type extraChargeDescriptionEntry = Sales tax", "type amountTextDisplay = 20", "pick 12 = Overhead", "tap Accounting code");
        _session.Until("01 Site work");
        _session.Act("tap 01 Site work", "tap Done");
        _session.Until("Sales tax / 20.00");
        _session.Act("tap Sales tax / 20.00");
        _session.Until("Accounting code / 01 Site work");
        var model = (INotifyPropertyChanged)((COAddEditExtraChargePage)_session.Phone.CurrentPage).Model;
        _session.Act("tap Done");
        _session.Until("Sales tax / 20.00");
        _session.Act("tap Draft");
        _session.Until("Deck / Draft / 20.00");
        // Signing out never ended: past 1000 changes of the tax type the page's next change ends it.
        var changes = 0;
        PropertyChangedEventHandler limit = (_, e) => { if (e.PropertyName == "SelectedTaxCalculation" && ++changes > 1000) throw new TimeoutException("signing out never ends"); };
        model.PropertyChanged += limit;
        _session.Act("tap More", "tap Sign out");
        model.PropertyChanged -= limit;
        Assert.InRange(changes, 0, 1000);
        Assert.IsType<SignInPage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public void TheListOffersNoFilter()
    {
        OpenChangeOrders("manager@northwind.test", "manager1");
        Assert.DoesNotContain("Filter", _session.Screen.Render());
    }

    /// <summary>
    /// The people to be notified are listed once each under their type, the partner among the
    /// trade partners; one picked is saved once.
    /// </summary>
    [Fact]
    public void EachPersonToBeNotifiedIsOfferedAndSavedOnce()
    {
        OpenChangeOrders("manager@northwind.test", "manager1");
        _session.Act("tap 6");
        _session.Until("Select people to be notified");
        _session.Act("type Title = Deck", "tap Select people to be notified");
        var shown = _session.Until("Paul Partner");
        Assert.Single(Regex.Matches(shown, @"row \[\d+\] Erik Employee"));
        Assert.Matches(@"row Team members\s+row \[\d+\] Erik Employee[\s\S]*row Trade partners\s+row \[\d+\] Paul Partner", shown);

        _session.Act("tap Erik Employee", "tap Done");
        _session.Until("Draft");
        _session.Act("tap Draft");
        _session.Until("Deck / Draft");
        var service = _session.Phone.Services.GetRequiredService<IChangeOrdersService>();
        var deck = _session.Read(service.GetChangeOrderList(101)).ChangeOrderList.Single(c => c.Name == "Deck");
        Assert.Equal(["Erik Employee"], _session.Read(service.GetChangeOrderDetails(deck.ChangeOrderId)).ChangeOrderDetails.NotificationRecipients.Select(r => r.DisplayName));
    }

    /// <summary>
    /// The seeded file opens, and shares as the PDF it is.
    /// </summary>
    [Fact]
    public void AChangeOrdersFileOpens()
    {
        OpenPantryShelving("manager@northwind.test", "manager1");
        Assert.Matches(@"tap \[\d+\] ic_share.png\s+tap \[\d+\] ic_download.png\s+tap \[\d+\] ic_close.png", _session.Act("tap Pantry plan.pdf"));
        Assert.IsType<FileDisplayWebViewPage>(_session.Phone.CurrentPage);

        var shared = Regex.Match(_session.Act("tap ic_share.png"), @"\[share\] (.+)$", RegexOptions.Multiline).Groups[1].Value;
        Assert.StartsWith("%PDF-", File.ReadAllText(shared));
    }

    /// <summary>
    /// A change order paid through PayPal offers the client its PayPal link; the client, whose
    /// approval is pending, is told to approve it before paying.
    /// </summary>
    [Fact]
    public async Task TheClientIsToldToApproveAChangeOrderBeforePayingForIt()
    {
        await OpenPendingOrderPaidThroughPayPalAsync();

        Assert.Contains("Approve this Change Order before paying for it.", _session.Act("tap PayPal"));
    }

    /// <summary>
    /// The client, its only approver, approves a change order paid through PayPal: it stays
    /// unpaid, and its PayPal link opens.
    /// </summary>
    [Fact]
    public async Task TheClientPaysAChangeOrderSheApproved()
    {
        await OpenPendingOrderPaidThroughPayPalAsync();
        _session.Act("tap Approve");
        _session.Until("Pantry plan.pdf / 2.5 MB");
        _session.Act("tap ic_unconfirmed.png", "tap Next");
        _session.Until("signaturePadDisplay");
        _session.Act("sign signaturePadDisplay", "tap Approve");
        _session.Until("Clara Client / Approved");

        Assert.Contains("[browser] https://pay.example.test/801", _session.Act("tap PayPal"));
    }

    private async Task OpenPendingOrderPaidThroughPayPalAsync()
    {
        await _session.RestartServerAsync(data => data.Replace("\"Status\": \"Submitted\"", "\"Status\": \"Pending\"")
            .Replace("\"ChangeOrderFiles\": {", "\"ChangeOrderPayPalLinks\": { \"801\": \"https://pay.example.test/801\" }, \"ChangeOrderFiles\": {"));
        _session.SignIn("client@example.test", "client1");
        _session.Until("Change Orders");
        _session.Act("tap Change Orders");
        _session.Until("Add pantry shelving / 2,400.00");
        // The row is the seventh target: after the three tabs, the toolbar, the list and the search.
        _session.Act("tap 7");
        _session.Until("Shelving / Kitchen / 2,400.00");
    }

    /// <summary>
    /// The client ticks the files (listed with their sizes) and signs: the change order is
    /// approved on the server.
    /// </summary>
    [Fact]
    public void TheClientApprovesWithASignature()
    {
        OpenPantryShelving("client@example.test", "client1", oneProject: true);
        _session.Act("tap Approve");
        var shown = _session.Until("Pantry plan.pdf / 2.5 MB");
        Assert.Contains("Pantry plan.pdf / 2.5 MB", shown);
        Assert.DoesNotContain("MB MB", shown);

        _session.Act("tap ic_unconfirmed.png", "tap Next");
        _session.Until("signaturePadDisplay");
        _session.Act("sign signaturePadDisplay", "tap Approve");
        Assert.Contains("Add pantry shelving / Approved / 2,400.00", _session.Until("Add pantry shelving / Approved"));
        var service = _session.Phone.Services.GetRequiredService<IChangeOrdersService>();
        Assert.Equal(ChangeOrderStatusType.Approved, _session.Read(service.GetChangeOrderDetails(801)).ChangeOrderDetails.Status);
    }

    /// <summary>
    /// The client signs, clears the pad and the page appears again: Approve is not offered, and
    /// the change order is still awaiting approval.
    /// </summary>
    [Fact]
    public void AClearedSignatureIsNotOfferedAgainWhenThePageAppearsAgain()
    {
        OpenPantryShelving("client@example.test", "client1", oneProject: true);
        _session.Act("tap Approve");
        _session.Until("Pantry plan.pdf / 2.5 MB");
        _session.Act("tap ic_unconfirmed.png", "tap Next");
        _session.Until("signaturePadDisplay");
        Assert.Matches(@"toolbar \[\d+\] Approve", _session.Act("sign signaturePadDisplay"));
        _session.Act("tap Clear");
        ((ChangeOrderApprovalSignaturePage)_session.Phone.CurrentPage).AppearingCommand.Execute(null);
        Assert.DoesNotMatch(@"toolbar \[\d+\] Approve", _session.Until());
        var service = _session.Phone.Services.GetRequiredService<IChangeOrdersService>();
        Assert.Equal(ChangeOrderStatusType.Submitted, _session.Read(service.GetChangeOrderDetails(801)).ChangeOrderDetails.Status);
    }
}
