using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Projects.Hours;
using SyreRa.Core.Initializers;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Hours;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Hours;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// The budgeted hours screen with the app's own service against the server stand-in.
/// </summary>
[Collection("CoreInitializer.Container")]
public class HoursTests : IAsyncLifetime
{
    private ServerSession _session;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        // Tests in the same xUnit collection never run in parallel, so resetting this static
        // container here cannot affect another test in that collection while it runs.
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        // Every test needs the manager's sign-in, so a failed sign-in fails setup.
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task BudgetedHoursShowTheRemainingHoursTheServerComputes()
    {
        // The fake stubs property getters by their accessor names, so ProjectId reads 101 and
        // ProjectName reads "Lakeside".
        var project = Fake<ICurrentProjectHelper>.Create().Returns("get_" + nameof(ICurrentProjectHelper.ProjectId), 101)
            .Returns("get_" + nameof(ICurrentProjectHelper.ProjectName), "Lakeside");
        var model = new BudgetedHoursPageViewModel(new BudgetedHoursService(_session.Http), project.Object, _session.Analytics,
            Fake<IMessageDialogService>.Create().Object, _session.UserData, Fake<INavigationHelper>.Create().Object);

        model.Load.Execute(null);
        // A timeout does not fail the test by itself; the asserts below then fail on the unloaded
        // model.
        for (var waited = 0; !model.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);

        // The total is the sum of the two rows, 35.50 + 80.00 = 115.50.
        Assert.Equal("115.50", model.TotalHoursDisplayText);
        Assert.Equal(["35.50", "80.00"], model.BudgetedHoursDisplayList.Select(r => r.ChevronText));
        Assert.False(model.IsBudgetHoursListEmpty);
        Assert.Equal("Lakeside", model.PageSubTitle);
    }

    [Fact]
    public async Task AnEditedBudgetHourIsKeptByTheServer()
    {
        var project = Fake<ICurrentProjectHelper>.Create().Returns("get_" + nameof(ICurrentProjectHelper.ProjectId), 101);
        var service = new BudgetedHoursService(_session.Http);
        var navigation = Fake<INavigationHelper>.Create();
        // The hour for cost code 10 comes from the server first, so the details model starts from
        // stored values.
        var hour = (await service.GetBudgetHoursToActualsAsync(101)).BudgetHoursToActuals.BudgetHourList.First(h => h.CostCodeId == 10);
        var model = new BudgetedHourDetailsPageViewModel(service, project.Object, Fake<IValidationHelper>.Create().Object, _session.Analytics,
            Fake<IMessageDialogService>.Create().Object, _session.UserData, navigation.Object) { TransferredData = hour };
        model.Load.Execute(null);
        for (var waited = 0; !model.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);

        model.Notes = "Framing crew starts Monday";
        model.UpdateBudgetHour.Execute(null);
        // The model calls SendDataToModel once the save finishes, so that call marks completion.
        for (var waited = 0; navigation.Calls.All(c => c.Name != nameof(INavigationHelper.SendDataToModel)) && waited < 10000; waited += 20)
            await Task.Delay(20);

        Assert.Equal(true, navigation.Calls.Single(c => c.Name == nameof(INavigationHelper.SendDataToModel)).Args[0]);
        // Reading the hour again from the server shows that the notes were stored, not only held
        // by the model.
        var stored = (await service.GetBudgetHoursToActualsAsync(101)).BudgetHoursToActuals.BudgetHourList.First(h => h.CostCodeId == 10);
        Assert.Equal("Framing crew starts Monday", stored.Notes);
    }

    [Fact]
    public void FurtherSaveTapsWhileASaveRunsSendItOnce()
    {
        // The save finishes only after a second, so all three taps below run while it is still
        // pending.
        var saving = Task.Delay(1000).ContinueWith(_ => new OperationResult());
        var service = Fake<IBudgetedHoursService>.Create().Returns(nameof(IBudgetedHoursService.UpdateBudgetHourAsync), saving);
        var model = new BudgetedHourDetailsPageViewModel(service.Object, Fake<ICurrentProjectHelper>.Create().Object,
            Fake<IValidationHelper>.Create().Object, _session.Analytics, Fake<IMessageDialogService>.Create().Object, _session.UserData,
            Fake<INavigationHelper>.Create().Object) { TransferredData = new BudgetHourDetails() };

        model.UpdateBudgetHour.Execute(null);
        model.UpdateBudgetHour.Execute(null);
        model.UpdateBudgetHour.Execute(null);

        Assert.Single(service.Calls, c => c.Name == nameof(IBudgetedHoursService.UpdateBudgetHourAsync));
        // The pending save keeps the model busy, and that busy state is what turns away the second
        // and third taps.
        Assert.True(model.IsBusy);
    }
}
