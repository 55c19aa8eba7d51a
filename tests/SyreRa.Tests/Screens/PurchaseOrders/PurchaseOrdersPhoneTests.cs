using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;
using SyreRa.Tests.Start;
using SyreRa.UI.Pages.MainTabs.Projects.PurchaseOrders;

namespace SyreRa.Tests.Screens.PurchaseOrders;

/// <summary>
/// A project's purchase orders on the phone stand-in against the server stand-in: the grouped list
/// (whose group header is an empty cell) shows the server's order.
/// </summary>
[Collection(nameof(StartTests))]
public class PurchaseOrdersPhoneTests : IAsyncLifetime
{
    private PhoneSession _session;

    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("purchase-orders");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    private string OpenList(Action signedIn = null)
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        signedIn?.Invoke();
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Purchase Orders");
        _session.Act("tap Purchase Orders");
        return _session.Until("PO-1 Plumbing rough-in");
    }

    [Fact]
    public void TheListShowsTheServersOrder()
    {
        Assert.Contains("PO-1 Plumbing rough-in / Paul Partner / Active / 6,500.00", OpenList());
        Assert.IsType<PurchaseOrdersPage>(_session.Phone.CurrentPage);
        Assert.Contains("Lakeside Remodel\n    Purchase orders\n", _session.Screen.Render().Replace("\r", ""));
    }

    [Fact]
    public void TheSeededLineIsInEach()
    {
        OpenList();
        _session.Act("tap PO-1 Plumbing rough-in / Paul Partner / Active / 6,500.00");
        _session.Until("Labour and pipe / 1 Each x 6,500.00 / 6,500.00");
        _session.Act("tap Labour and pipe / 1 Each x 6,500.00 / 6,500.00");
        Assert.Contains("Unit: Each", _session.Until("Unit: Each"));
        // Part of the row's text lands on the row, not on the page around it.
        Assert.Contains("==== Choose Accounting code ====", _session.Act("tap Cost type"));
    }

    /// <summary>
    /// An order the manager accepts for the partner names her, on his behalf, and the day.
    /// </summary>
    [Fact]
    public void AnAcceptedOrderNamesWhoAcceptedItAndWhen()
    {
        OpenList();
        _session.Act("tap PO-1 Plumbing rough-in / Paul Partner / Active / 6,500.00");
        // The page fetches the accepted order again only when its last load is a second old.
        _session.Act("wait", "tap Accept", "answer Accept");
        var row = $"Maria Manager / on behalf of Paul Partner / {DateTime.UtcNow.ToString("MMM d, yyyy", CultureInfo.InvariantCulture)}";
        Assert.Contains(row, _session.Until(row));
    }

    /// <summary>
    /// A status the manager, five hours behind UTC, sets is in the order's history at her time.
    /// </summary>
    [Fact]
    public async Task AStatusSetIsInTheHistoryAtTheManagersTime()
    {
        await _session.DisposeAsync();
        _session = await PhoneSession.StartAsync("purchase-orders", data => data.Replace("\"LastName\": \"Manager\", \"GMTOffset\": 0", "\"LastName\": \"Manager\", \"GMTOffset\": -5"));
        OpenList();
        _session.Act("tap PO-1 Plumbing rough-in / Paul Partner / Active / 6,500.00");
        var before = DateTime.UtcNow.AddHours(-5);
        _session.Act("wait", "tap Accept", "answer Accept");
        _session.Until("Maria Manager / on behalf of Paul Partner");

        _session.Act("tap History");
        var shown = _session.Until("Maria Manager set the status to Accepted");
        var after = DateTime.UtcNow.AddHours(-5);
        Assert.True(shown.Contains($"{before:ddd, MMM dd, yyyy h:mm tt}") || shown.Contains($"{after:ddd, MMM dd, yyyy h:mm tt}"), shown);
    }

    /// <summary>
    /// A status set after the order's history was read is in its history when opened again.
    /// </summary>
    [Fact]
    public void AStatusSetAfterTheHistoryWasReadIsInItWhenOpenedAgain()
    {
        OpenList();
        _session.Act("tap PO-1 Plumbing rough-in / Paul Partner / Active / 6,500.00");
        _session.Until("History");
        _session.Act("tap History");
        _session.Until("PO-1 Plumbing rough-in History");
        _session.Act("back", "wait", "tap Accept", "answer Accept");
        _session.Until("Maria Manager / on behalf of Paul Partner");

        _session.Act("tap History");
        Assert.Contains("Maria Manager set the status to Accepted", _session.Until("Maria Manager set the status to Accepted"));
    }

    /// <summary>
    /// An order's history opened again after a sign-out keeps its title.
    /// </summary>
    [Fact]
    public void AnOrdersHistoryOpenedAgainAfterASignOutKeepsItsTitle()
    {
        OpenList();
        _session.Act("tap PO-1 Plumbing rough-in / Paul Partner / Active / 6,500.00");
        _session.Until("History");
        _session.Act("tap History");
        _session.Until("PO-1 Plumbing rough-in History");
        _session.Act("back", "back", "back", "back", "tap More", "tap Sign out", "type Email = manager@northwind.test", "type Password = manager1", "tap Sign In");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Purchase Orders");
        _session.Act("tap Purchase Orders");
        _session.Until("PO-1 Plumbing rough-in");
        _session.Act("tap PO-1 Plumbing rough-in / Paul Partner / Active / 6,500.00");
        _session.Until("History");

        Assert.Contains("==== PO-1 Plumbing rough-in History ====", _session.Act("tap History"));
    }

    /// <summary>
    /// A comment posted on an order is counted, and shown as its latest, on the order's details.
    /// </summary>
    [Fact]
    public void ACommentPostedOnAnOrderIsCountedOnItsDetails()
    {
        OpenList();
        _session.Act("tap PO-1 Plumbing rough-in / Paul Partner / Active / 6,500.00");
        _session.Until("View/add comments (0)");
        _session.Act("tap View/add comments (0)", "type Message = Start Monday?", "tap Send");
        _session.Until("M / Start Monday?");
        _session.Act("back");

        Assert.Matches(@"Start Monday\?\s+button \[\d+\] View/add comments \(1\)", _session.Until("View/add comments (1)"));
    }

    /// <summary>
    /// A comment on an order, between the contractor and its trade partner, is not the client's.
    /// </summary>
    [Fact]
    public void ACommentOnAnOrderIsNotShownToTheClient()
    {
        OpenList();
        _session.Act("tap PO-1 Plumbing rough-in / Paul Partner / Active / 6,500.00");
        _session.Until("View/add comments (0)");
        _session.Act("tap View/add comments (0)", "type Message = Start Monday?", "tap Send");
        _session.Until("M / Start Monday?");
        _session.Act("back", "tap More", "tap Sign out", "type Email = client@example.test", "type Password = client1", "tap Sign In");
        _session.Until("Lakeside Remodel / 12 Lake Road", "[2] Inbox");
        _session.Act("tap Inbox", "tap Lakeside Remodel / Maria Manager");
        Assert.DoesNotContain("Start Monday?", _session.Until("Demolition starts Monday."));
    }

    /// <summary>
    /// A file added to an order with Trade partners off (the contractor's default) is the
    /// manager's, not on the order as its partner (here one who may see financials) opens it.
    /// </summary>
    [Fact]
    public async Task AFileNotSharedWithTradePartnersIsNotOnThePartnersOrder()
    {
        await _session.DisposeAsync();
        _session = await PhoneSession.StartAsync("purchase-orders", data => Regex.Replace(data, @"(""Partner"",[^}]*""Permissions"": )\{\}", "$1{ \"CanViewFinancials\": true }"));
        OpenList();
        _session.Act("tap ic_plus.png", "type Title = Gates", "tap Create line item", "type Description = Hinges", "tap Cost type", "tap 02 Framing", "tap Done",
            "tap Add files", "tap Select files", "choose document.pdf", "type descriptionDisplay = Gate hinge spec", "tap Upload", "tap Trade partner");
        _session.Until("Paul Partner");
        _session.Act("tap Paul Partner", "tap Released");
        const string order = "2 Gates / Paul Partner / Active / 0.00";
        _session.Until(order);
        _session.Act("tap " + order);
        Assert.Contains("document.pdf / Gate hinge spec", _session.Until("document.pdf / Gate hinge spec"));
        _session.Act("tap More", "tap Sign out", "type Email = partner@example.test", "type Password = partner1", "tap Sign In");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road", "tap Purchase Orders");
        _session.Until(order);
        _session.Act("tap " + order);
        Assert.DoesNotContain("Gate hinge spec", _session.Until("2 Gates", "No files attached"));
    }

    /// <summary>
    /// A photo of a saved draft, deleted on the draft before it is released, is not on the
    /// released order.
    /// </summary>
    [Fact]
    public void APhotoDeletedFromADraftIsNotOnTheReleasedOrder()
    {
        OpenList();
        _session.Act("tap ic_plus.png", "type Title = Gates", "tap Add photos", "tap Select photos", "answer Choose picture", "choose photo.png", "tap Upload");
        var photo = Regex.Match(_session.Until(".png / Delete"), @"(\d+\.png) / Delete").Groups[1].Value;
        Assert.NotEmpty(photo);
        _session.Act("tap Draft");
        _session.Until("2 Gates /");
        _session.Act("tap 2 Gates");
        _session.Until(photo + " / Delete");
        _session.Act("tap Delete");
        Assert.DoesNotContain(photo, _session.Until("Add photos"));
        _session.Act("tap Create line item", "type Description = Hinges", "tap Cost type", "tap 02 Framing", "tap Done", "tap Trade partner");
        _session.Until("Paul Partner");
        _session.Act("tap Paul Partner", "tap Released");
        const string order = "2 Gates / Paul Partner / Active / 0.00";
        _session.Until(order);
        _session.Act("tap " + order);
        Assert.DoesNotContain(photo, _session.Until("2 Gates", "Unbilled"));
    }

    /// <summary>
    /// An order saved without bills keeps an empty bill list, and its details offer no bills to
    /// view, also after another order's bills were viewed.
    /// </summary>
    [Fact]
    public void AnOrderWithoutBillsOffersNoBills()
    {
        OpenList(() =>
        {
            var service = _session.Phone.Services.GetRequiredService<IPurchaseOrderService>();
            var id = _session.Read(service.UpdatePurchaseOrderAsync(new PurchaseOrderDetails { ProjectOId = 101, Title = "Cabinets", ContractorPartnerId = 4, PurchaseOrderStatusType = PurchaseOrderStatusType.Active }, false)).OperationResult.ItemId;
            Assert.Empty(_session.Read(service.GetPurchaseOrderDetailsAsync(id)).PurchaseOrderDetails.PurchaseOrderBillList);
        });
        _session.Act("tap PO-1 Plumbing rough-in / Paul Partner / Active / 6,500.00");
        _session.Until("View bills");
        _session.Act("tap View bills");
        _session.Until("Bill number B-1001");
        _session.Act("back", "back");
        _session.Until("2 Cabinets / Paul Partner / Active / 0.00");
        _session.Act("tap 2 Cabinets / Paul Partner / Active / 0.00");
        Assert.DoesNotContain("View bills", _session.Until("Unbilled"));
    }

    /// <summary>
    /// A status row tapped in the filter is chosen: the list shows only that status's orders.
    /// </summary>
    [Fact]
    public void AStatusChosenInTheFilterNarrowsTheList()
    {
        OpenList();
        string Filtered(string status)
        {
            // The search view lets Android's first filter tap after its state changes go by.
            for (var taps = 0; _session.Phone.CurrentPage is not PurchaseOrdersFilterPage && taps < 2; taps++)
                _session.Act("tap Filter");
            _session.Until("Any status");
            return _session.Act("tap " + status, "tap Done");
        }

        Assert.DoesNotContain("PO-1 Plumbing rough-in / Paul Partner / Active / 6,500.00", Filtered("Voided"));
        Assert.Contains("PO-1 Plumbing rough-in / Paul Partner / Active / 6,500.00", Filtered("Released"));
        Assert.Contains("Showing: Released", _session.Screen.Render());
    }

    /// <summary>
    /// A status no order has gives No results found, not a blank page.
    /// </summary>
    [Fact]
    public void AStatusNoOrderHasShowsNoResults()
    {
        OpenList();
        _session.Act("tap Filter");
        _session.Until("Any status");
        _session.Act("tap Draft", "tap Done");
        Assert.Contains(PhoneSession.Translation("NoResultsFound"), _session.Until(PhoneSession.Translation("NoResultsFound")));
    }
}
