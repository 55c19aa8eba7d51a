using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Enums.MainTabs.Projects.Financials;
using SyreRa.Core.Entities.Enums.MainTabs.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories.ContractorSettings;
using SyreRa.Core.Repositories.FinancialService;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.DisplayModels.Projects.Financials;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Selections;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// A selection's cost line added and then edited on its screen, with the contractor's accounting
/// settings and the project's estimate from the server stand-in; the line goes back to the
/// selection page.
/// </summary>
[Collection("CoreInitializer.Container")]
public class SelectionCostLineTests : IAsyncLifetime
{
    /// <summary>
    /// A new session per test, created in InitializeAsync and disposed in DisposeAsync.
    /// </summary>
    private ServerSession _session;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        // Replaces the shared static container with an empty provider; the collection attribute
        // keeps other tests that touch it from running at the same time.
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task ACostLineIsAddedAndThenEdited()
    {
        var added = await SaveAsync(new AddEditSpecAndSelectionCostLineDataTransfer { LineItemState = SpecAndSelectionLineItemState.New }, model =>
        {
            model.CostLineDisplayModel.Description = "Pendant lights";
            model.CostLineDisplayModel.AccountingCodeDisplayModel = new SelectableItemDisplayModel { TypeId = 10, Description = "01 Site work" };
            model.CostLineDisplayModel.Quantity = 3;
            model.CostLineDisplayModel.UnitCost = 120;
        });
        Assert.Equal(("Pendant lights", 10, 360m, 701, 1), (added.CostLineToSave.Description, added.CostLineToSave.CostCodeOId,
            added.CostLineToSave.ExtendedCost, added.CostLineToSave.EstimateId, added.CostLineToSave.ContractorUnitOfMeasureId));

        // Resubmits the saved transfer in Edit state, so the page loads the existing line rather
        // than a blank one.
        added.LineItemState = SpecAndSelectionLineItemState.Edit;
        var edited = await SaveAsync(added, model => model.CostLineDisplayModel.Quantity = 4);
        // Only the quantity changed, so 4 × 120 = 480 and the description carries over.
        Assert.Equal(("Pendant lights", 480m), (edited.CostLineToSave.Description, edited.CostLineToSave.ExtendedCost));
    }

    [Fact]
    public async Task ALineWhoseProfitsTaxRatesAddUpToAHundredIsPricedAndSaved()
    {
        var added = await SaveAsync(new AddEditSpecAndSelectionCostLineDataTransfer { LineItemState = SpecAndSelectionLineItemState.New }, model =>
        {
            model.CostLineDisplayModel.Description = "Pendant lights";
            model.CostLineDisplayModel.AccountingCodeDisplayModel = new SelectableItemDisplayModel { TypeId = 10, Description = "01 Site work" };
            // Two profits-tax columns whose rates, 60 + 40, total exactly 100.
            model.CostLineDisplayModel.MarkupMarginAndTaxDisplayList.AddRange([
                new MarkupMarginAndTaxEditorDisplayModel { EstimateUserColumnId = 1, MarkupMarginCalculationType = MarkupMarginType.ProfitsTax, PercentageRate = 60 },
                new MarkupMarginAndTaxEditorDisplayModel { EstimateUserColumnId = 2, MarkupMarginCalculationType = MarkupMarginType.ProfitsTax, PercentageRate = 40 }]);
            model.CostLineDisplayModel.UnitCost = 120;
        });

        // With those rates the expected sell price equals the extended cost of 120.
        Assert.Equal((120m, 120m), (added.CostLineToSave.ExtendedCost, added.CostLineToSave.SellPrice));
    }

    private async Task<AddEditSpecAndSelectionCostLineDataTransfer> SaveAsync(AddEditSpecAndSelectionCostLineDataTransfer transfer,
        Action<AddEditSpecAndSelectionCostLinePageViewModel> edit)
    {
        // The list-item map of the app's Automap (003's Automap.cs is not built yet).
        var mapping = new MapperConfigurationExpression();
        // Maps ItemId to TypeId and ItemText to Description, so the page can turn server list
        // items into selectable accounting codes.
        mapping.CreateMap<GenericListItem, SelectableItemDisplayModel>()
            .ForMember(d => d.TypeId, o => o.MapFrom(s => s.ItemId)).ForMember(d => d.Description, o => o.MapFrom(s => s.ItemText));
        var navigation = Fake<INavigationHelper>.Create();
        var model = new AddEditSpecAndSelectionCostLinePageViewModel(Fake<IValidationHelper>.Create().Object, Fake<ICustomAlertHelper>.Create().Object,
            new FinancialServiceRepository(new ProjectFinancialsService(_session.Http), _session.UserData),
            Fake<ICurrentProjectHelper>.Create().Returns("get_" + nameof(ICurrentProjectHelper.ProjectId), 101).Object, new MapperConfiguration(mapping).CreateMapper(),
            new SettingsServiceRepository(new SettingsService(_session.Analytics, _session.Device, _session.Http), _session.UserData),
            _session.Analytics, Fake<IMessageDialogService>.Create().Object, _session.UserData, navigation.Object) { TransferredData = transfer };
        model.Load.Execute(null);
        // Polls every 20 ms for up to 10 s; a timeout ends the loop silently, and the test then
        // fails at a later step.
        for (var waited = 0; !model.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);

        edit(model);
        model.SaveCostLine.Execute(null);
        // A save is finished once the page has called SendDataToModel, which it uses to hand the
        // line back to the selection page.
        for (var waited = 0; navigation.Calls.All(c => c.Name != nameof(INavigationHelper.SendDataToModel)) && waited < 10000; waited += 20)
            await Task.Delay(20);
        // Single throws unless exactly one such call was made; its first argument is the saved
        // transfer.
        return (AddEditSpecAndSelectionCostLineDataTransfer)navigation.Calls.Single(c => c.Name == nameof(INavigationHelper.SendDataToModel)).Args[0];
    }
}
