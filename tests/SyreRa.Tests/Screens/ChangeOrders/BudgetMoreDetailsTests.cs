/*
 * Follows a budget line from the budget details view model to its more-details view model against
 * a signed-in session. The first model's navigation call is captured by a recording navigation
 * helper. Its data argument is handed to the second model, as real navigation would hand it over.
 * The more-details model then lists the line's items, and only a change order's item navigates on.
 */
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Financials;

namespace SyreRa.Tests.Screens.ChangeOrders;

/// <summary>
/// A budget line's more-details page, opened from its budget details page, lists the lines the
/// server returns for it; a change order's line opens that change order.
/// </summary>
[Collection("CoreInitializer.Container")]
public class BudgetMoreDetailsTests : IAsyncLifetime
{
    private ServerSession _session;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        // The shared static container is replaced with an empty provider, which is why the class
        // sits in a collection that keeps such tests from running at the same time.
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task TheBudgetLinesItemsShowAndAChangeOrderOpens()
    {
        var service = new ProjectFinancialsService(_session.Http);
        // Reads project 101's budget summary through the real service and takes the line whose
        // accounting code id is 10.
        var line = (await service.GetProjectFinancialsSummaryBudgetData(101)).AccountingCodeBudgetLineList.Single(l => l.AccountingCodeId == 10);
        var navigation = Fake<INavigationHelper>.Create();
        var details = new BudgetDetailsPageViewModel(Fake<IPermissionsHelper>.Create().Object, new ProjectFinancialsHelper { CurrentProjectId = 101 }, service,
            _session.Analytics, Fake<IMessageDialogService>.Create().Object, _session.UserData, navigation.Object)
            { TransferredData = new ProjectBudgetDetailsDataTransfer { SelectedBudget = line } };
        details.NavigateToMoreDetailsPage.Execute(null);
        // Polls every 20 ms for at most about 10 seconds until the command has navigated. The test
        // goes on either way and fails on the checks below.
        for (var waited = 0; navigation.Calls.All(c => c.Name != nameof(INavigationHelper.NavigateAsync)) && waited < 10000; waited += 20)
            await Task.Delay(20);

        var more = new BudgetMoreDetailsPageViewModel(new ProjectFinancialsHelper { UserCurrencySymbol = "$" }, _session.Analytics,
            Fake<IMessageDialogService>.Create().Object, _session.UserData, navigation.Object) { TransferredData = navigation.Calls.Single().Args[1] };
        more.Load.Execute(null);
        for (var waited = 0; !more.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);

        // Items come back in this order with their revised amounts, 2400 and 500.
        Assert.Equal([("Add pantry shelving", 2400m), ("Permit fees", 500m)], more.BudgetLineItemsList.Select(i => (i.DisplayName, i.RevisedBudgetAmount)));
        Assert.Equal(("Details - 01 Site work", "$"), (more.Title, more.UserCurrencySymbol));

        // Only a change order's line opens a page: that change order's details.
        more.NavigateToBudgetLineItemDetail.Execute(more.BudgetLineItemsList[1]);
        more.NavigateToBudgetLineItemDetail.Execute(more.BudgetLineItemsList[0]);
        for (var waited = 0; navigation.Calls.Count < 2 && waited < 10000; waited += 20)
            await Task.Delay(20);
        // The extra wait gives a late call from either tap time to be recorded, so the check that
        // exactly one call followed the first one means something.
        await Task.Delay(100);
        // The one navigation after the first carries the change order's data, whose id is 801.
        Assert.Equal(801, ((ChangeOrderDetailsPageDataTransfer)Assert.Single(navigation.Calls.Skip(1)).Args[1]).ChangeOrderId);
    }
}
