/*
 * Runs the selection page models against the specs-and-selections service and repository over a
 * signed-in session, with the repository's local storage kept in an in-memory dictionary. Page
 * models are built directly, loaded through Loaded, and chained the way the app chains them: a
 * page's navigation call is read from the shared navigation Fake, and its transferred data is
 * handed to the next page model. Called polls a Fake's recorded calls for one by name, so the
 * helpers clear the navigation calls after each hop, or Single would also see an earlier call.
 * Server state is checked through the service afterwards, not through the page models.
 */
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using SyreRa.Components.Accordion;
using SyreRa.Core.Data;
using SyreRa.Core.Entities.Interfaces.Common;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories;
using SyreRa.Core.Repositories.FinancialService;
using SyreRa.Core.Repositories.SpecsAndSelections;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.DataTransfer.Shared;
using SyreRa.UI.Entities.DisplayModels.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.Implementations.Common;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Selections;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// A project's selections with the app's repositories against the server stand-in, the phone's
/// offline storage on (the selection screens read the settings and details the list stored).
/// </summary>
[Collection("CoreInitializer.Container")]
public class SelectionsTests : IAsyncLifetime
{
    private ServerSession _session;
    private SpecsAndSelectionsService _service;
    private SpecsAndSelectionsRepository _repository;
    /// <summary>
    /// One current-project helper is shared by every page model; its dollar symbol is the one the
    /// formatted prices asserted below use.
    /// </summary>
    private readonly CurrentProjectHelper _project = new() { ProjectId = 101, ProjectName = "Lakeside Remodel", ProjectCurrencySymbol = "$" };
    /// <summary>
    /// xUnit creates a new class instance for each test, so these recorded calls never carry over
    /// from one test to another.
    /// </summary>
    private readonly Fake<INavigationHelper> _navigation = Fake<INavigationHelper>.Create();
    private readonly Fake<IMessageDialogService> _dialog = Fake<IMessageDialogService>.Create();

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
        // Each document is kept as the JSON of its own type, as the local database keeps it.
        var documents = new Dictionary<string, (Type Type, string Json)>();
        // The wrapper answers true for IsOfflineStorageEnabled and otherwise returns the default
        // passed as its second argument; the proxy stores documents in the dictionary above, keyed
        // by the save's second argument and by the read's first, and a missing key reads as null.
        var storage = new DataStorageServices(
            Fake<IPersistedDataWrapper>.Create().On(nameof(IPersistedDataWrapper.GetObject), args => (string)args[0] == "IsOfflineStorageEnabled" ? true : args[1]).Object,
            Fake<IAppStatusHelper>.Create().Object, _session.Analytics,
            Fake<ILocalDBProxy>.Create().Returns(nameof(ILocalDBProxy.InitializeDatabase), true)
                .On(nameof(ILocalDBProxy.SaveLocalStorageDocument), args => documents[(string)args[1]] = (args[0].GetType(), JsonConvert.SerializeObject(args[0])))
                .On(nameof(ILocalDBProxy.GetLocalStorageDocument), args => documents.TryGetValue((string)args[0], out var d) ? JsonConvert.DeserializeObject(d.Json, d.Type) : null).Object);
        // The store is set up before the repository that uses it is built.
        storage.InitializeLocalDataStoreForUser("key", 1);
        _service = new SpecsAndSelectionsService(_session.Http);
        _repository = new SpecsAndSelectionsRepository(_service, storage, _session.Analytics);
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task ASelectionIsAddedAndThenListedUnderItsCategoryWithItsChoice()
    {
        var add = AddSelection();
        await Loaded(add);
        // The category is picked through the category list's own callbacks, as a tap there would
        // pick it.
        await ChooseCategoryAsync(add, "Kitchen");
        (add.SelectionName, add.Description, add.TotalAmount) = ("Backsplash", "Subway tile", 900);
        add.SaveSelection.Execute(null);
        // The save sends the new line item back through navigation; its Name, Choice and Price
        // come from the selection's name, description and total.
        var lineItem = (ChangeOrderLineItem)(await Called(nameof(INavigationHelper.SendDataToModel))).Args[0];
        Assert.Equal(("Backsplash", "Subway tile", 900m), (lineItem.Name, lineItem.Choice, lineItem.Price));

        // A new list page loads from the server, so the added selection must be stored there to be
        // listed.
        var details = await OpenDetailsAsync("Kitchen", "Backsplash");
        var option = Assert.Single(details.SelectionOptionDisplayList);
        // The single option shows the description, the price formatted with the project's dollar
        // symbol, and the success icon.
        Assert.Equal(("Subway tile", "$900.00", "ic_success_rounded.png"), (option.SecondaryText, option.ChevronText, option.RightImageSource));
    }

    [Fact]
    public async Task AnotherOptionChosenOnItsDetailsIsKeptOnTheServer()
    {
        var details = await OpenDetailsAsync("Kitchen", "Countertop");
        // Once loaded, the page refreshes its options from the server and rebuilds the list meanwhile.
        SelectionBasicOptionDisplayModel laminate = null;
        // Reading the list while it is rebuilt can throw InvalidOperationException; that is
        // swallowed and retried every 20 ms for up to ten seconds.
        for (var waited = 0; laminate is null && waited < 10000; waited += 20)
        {
            try { laminate = details.SelectionOptionDisplayList.FirstOrDefault(o => o.SecondaryText == "Laminate"); }
            catch (InvalidOperationException) { }
            if (laminate is null) await Task.Delay(20);
        }
        details.NavigateToSelectionOptionDetailsPage.Execute(laminate);
        // The details page's navigate call passes the option's data as its second argument, and
        // the option page model takes that as its own.
        var option = new SelectionOptionDetailsPageViewModel(_repository, _project, new ValidationHelper(Fake<IResourcesHelper>.Create().Object),
            _session.Analytics, _dialog.Object, _session.UserData, _navigation.Object) { TransferredData = (await Called(nameof(INavigationHelper.NavigateAsync))).Args[1] };
        await Loaded(option);
        // The option page's title is its selection's name, and the total is shown formatted.
        Assert.Equal(("Countertop", "$2,500.00", true), (option.PageTitle, option.SelectionOptionDetailsDisplayModel.FormttedTotalOptionPrice,
            option.SelectionOptionDetailsDisplayModel.CanUserMakeSelection));

        option.MakeSelection.Execute(null);
        // The choice counts as saved once the page lets the user clear it.
        for (var waited = 0; !option.SelectionOptionDetailsDisplayModel.CanUserClearChoice && waited < 10000; waited += 20)
            await Task.Delay(20);

        var stored = (await _service.GetSelectionDetails(311, 101)).SelectionItemDetail;
        Assert.Equal(["Laminate"], stored.SelectionOptionList.Where(o => o.IsSelected).Select(o => o.Description));
        // No dialog may have been shown, so an error message during the choice fails the test.
        Assert.Empty(_dialog.Calls);
    }

    [Fact]
    public async Task TheDescriptionTypedForAFreeFormChoiceIsKeptWithTheChoiceAndClearedWithIt()
    {
        // The list is fetched first so the repository's local store holds the selections before a
        // choice is made on one.
        await _repository.GetSelectionItemDetailList(101);
        await _repository.MakeSelection(312, 101, 323, "Walnut 40 in");
        Assert.Equal("Walnut 40 in", (await _service.GetSelectionDetails(312, 101)).SelectionItemDetail.SelectionOptionList.Single().Description);

        // Clearing the free-form choice also empties its description, to an empty string rather
        // than null.
        await _repository.ClearSelection(312, 101, 323, false);
        Assert.Equal("", (await _service.GetSelectionDetails(312, 101)).SelectionItemDetail.SelectionOptionList.Single().Description);
    }

    [Fact]
    public async Task SavingWithoutANameShowsTheSelectionsOwnMessageAndAddsNothing()
    {
        var add = AddSelection();
        await Loaded(add);
        await ChooseCategoryAsync(add, "Bath");
        // No SelectionName is set; only the category and the description are.
        add.Description = "Oak 48 in";
        add.SaveSelection.Execute(null);

        var shown = await Called(nameof(IMessageDialogService.ShowMessage), _dialog);
        // The expected title and content are built by a validation helper made the same way as the
        // page's, for the same error code.
        var expected = new ValidationHelper(Fake<IResourcesHelper>.Create().Object).GetSpecsAndSelectionSaveErrorMessage([-1623]);
        Assert.Equal((expected.Title, expected.Content), ((string)shown.Args[0], (string)shown.Args[1]));
        // The project still has its two selections afterwards, so nothing was added.
        Assert.Equal(2, (await _service.GetSelectionItemInfoForProject(101)).SelectionItemBasicInfoDTOList.Count);
    }

    /// <summary>
    /// The add page gets the service itself, the repository wrapping it and a financial repository,
    /// all over the same session.
    /// </summary>
    private AddEditSelectionPageViewModel AddSelection() => new(_service,
        new FinancialServiceRepository(new ProjectFinancialsService(_session.Http), _session.UserData), new ValidationHelper(Fake<IResourcesHelper>.Create().Object),
        Fake<ICustomAlertHelper>.Create().Object, new SpecsAndSelectionsServiceRepository(_service, _session.UserData), _project,
        _session.Analytics, _dialog.Object, _session.UserData, _navigation.Object);

    /// <summary>
    /// Opens the category list the page navigates to and picks the category there.
    /// </summary>
    private async Task ChooseCategoryAsync(AddEditSelectionPageViewModel add, string category)
    {
        add.NavigateToCategorySelectionPage.Execute(null);
        var list = (DefaultOneRowDisplayListPageDataTransfer)(await Called(nameof(INavigationHelper.NavigateAsync))).Args[1];
        // ServiceCallMethod loads page 1 of the categories, which are converted to display items
        // to find the named one.
        var categories = await list.ServiceCallMethod(1);
        // The matching item's TypeId goes back with the loaded list through GetSelectedItemMethod,
        // as the list page would pass it on a tap.
        list.GetSelectedItemMethod(list.DisplayModelConversionMethod(categories).Single(c => c.Description == category).TypeId, categories);
        // Cleared so the next Called on navigation finds only the next hop's call.
        _navigation.Calls.Clear();
    }

    /// <summary>
    /// The project's selections list, its category opened, the selection tapped and its details
    /// page loaded.
    /// </summary>
    private async Task<SpecAndSelectionDetailsPageViewModel> OpenDetailsAsync(string category, string selection)
    {
        var list = new SpecAndSelectionsPageViewModel(_repository, new SpecsAndSelectionsServiceRepository(_service, _session.UserData), _project,
            _session.Analytics, _dialog.Object, _session.UserData, _navigation.Object) { TransferredData = 101 };
        await Loaded(list);
        // Single throws if the category or the selection is missing or appears twice.
        var leaf = list.AccordionItems.Single(b => b.HeaderText == category).Leaves.Single(l => l.Name == selection);
        list.NavigateToSelectionDetails.Execute(leaf);
        var details = new SpecAndSelectionDetailsPageViewModel(Fake<IShareFileService>.Create().Object, Fake<IFileDownloadService>.Create().Object,
            _project, _repository, _session.Analytics, _dialog.Object, _session.UserData, _navigation.Object, new ValidationHelper(Fake<IResourcesHelper>.Create().Object))
            { TransferredData = (await Called(nameof(INavigationHelper.NavigateModalAsync))).Args[1] };
        // Cleared once the details page's data has been taken, before the details load can
        // navigate again.
        _navigation.Calls.Clear();
        await Loaded(details);
        return details;
    }

    /// <summary>
    /// Starts the load command and polls LoadCompleted every 20 ms for up to ten seconds; a load
    /// that never finishes simply returns, leaving the following assertions to fail.
    /// </summary>
    private static async Task Loaded(INavigatingViewModel model)
    {
        model.Load.Execute(null);
        for (var waited = 0; !model.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);
    }

    /// <summary>
    /// Returns the one recorded call with that name; after the timeout, or when two calls match,
    /// Single throws.
    /// </summary>
    private async Task<(string Name, object[] Args)> Called<T>(string name, Fake<T> fake) where T : class
    {
        for (var waited = 0; fake.Calls.All(c => c.Name != name) && waited < 10000; waited += 20)
            await Task.Delay(20);
        return fake.Calls.Single(c => c.Name == name);
    }

    /// <summary>
    /// Shorthand for waiting on the navigation Fake.
    /// </summary>
    private Task<(string Name, object[] Args)> Called(string name) => Called(name, _navigation);
}
