using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Financials;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// The financials landing page loads the summary with the app's own service against the server
/// stand-in and hands it to the summary tab, which shows the totals the server computed.
/// </summary>
[Collection("CoreInitializer.Container")]
public class FinancialsTests : IAsyncLifetime
{
    private ServerSession _session;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task TheSummaryShowsTheTotalsTheServerComputes()
    {
        var navigation = Fake<INavigationHelper>.Create();
        var landing = new ProjectFinancialsLandingPageViewModel(new ProjectFinancialsHelper { CurrentProjectId = 101 },
            new ProjectFinancialsService(_session.Http), _session.Analytics, Fake<IMessageDialogService>.Create().Object, _session.UserData, navigation.Object);

        landing.Load.Execute(null);
        for (var waited = 0; !navigation.Calls.Any(c => c.Args.FirstOrDefault() is ProjectFinancialsDataTransfer) && waited < 10000; waited += 20)
            await Task.Delay(20);

        var summary = new ProjectFinancialsSummaryViewModel(_session.Persisted, Fake<ICurrentProjectHelper>.Create().Object, _session.Analytics,
            Fake<IMessageDialogService>.Create().Object, _session.UserData, Fake<INavigationHelper>.Create().Object);
        summary.ReceiveData<IProjectFinancialsLandingPageViewModel>(navigation.Calls.First(c => c.Args.FirstOrDefault() is ProjectFinancialsDataTransfer).Args[0]);
        for (var waited = 0; !summary.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);

        // Only approved change orders count: the project's one change order is pending; the chosen
        // Quartz countertop is 1,200 over its allowance.
        Assert.Equal((85000m, 0m, 86200m), (summary.BasePrice, summary.ChangeOrdersTotal, summary.TotalPrice));
    }
}
