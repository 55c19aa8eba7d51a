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

    [Fact]
    public void TheListShowsTheServersOrder()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Purchase Orders");
        _session.Act("tap Purchase Orders");
        Assert.Contains("PO-1 Plumbing rough-in / Paul Partner / Active / 6,500.00", _session.Until("PO-1 Plumbing rough-in"));
        Assert.IsType<PurchaseOrdersPage>(_session.Phone.CurrentPage);
    }
}
