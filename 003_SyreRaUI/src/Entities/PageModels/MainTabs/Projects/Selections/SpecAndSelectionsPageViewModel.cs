using System.Windows.Input;
using MvvmHelpers;
using SyreRa.Components.Accordion;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.SpecsAndSelections;
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.Interfaces.Navigation;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Selections;

/// <summary>
/// A project's specs and selections, opened from its overview with the project id: one accordion
/// branch per category holding its selections, narrowed by the search text; a selection opens its
/// details. Loading stores the selection settings and details the details pages read locally.
/// </summary>
public class SpecAndSelectionsPageViewModel : SyreRaSearchViewModel, ISpecAndSelectionsPageViewModel
{
    private readonly ISpecsAndSelectionsRepository _specsAndSelectionsRepository;
    private readonly ISpecsAndSelectionsServiceRepository _specsAndSelectionsServiceRepository;
    private readonly ICurrentProjectHelper _currentProjectHelper;
    private int _projectId;
    private List<SpecAndSelectionCategory> _categories = [];
    private List<EstimateSpecAndSelectionItem> _selections = [];
    private string _pageTitle;
    private string _pageSubTitle;
    private ObservableRangeCollection<AccordionItemBranchDisplayModel> _accordionItems;
    private bool _isAccordionRefreshing;

    public SpecAndSelectionsPageViewModel(ISpecsAndSelectionsRepository specsAndSelectionsRepository,
        ISpecsAndSelectionsServiceRepository specsAndSelectionsServiceRepository, ICurrentProjectHelper currentProjectHelper,
        IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _specsAndSelectionsRepository = specsAndSelectionsRepository;
        _specsAndSelectionsServiceRepository = specsAndSelectionsServiceRepository;
        _currentProjectHelper = currentProjectHelper;
        AccordionItems = new ObservableRangeCollection<AccordionItemBranchDisplayModel>();

        Load = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
        Retry = BaseCommand.FromTask(async () => await LoadDataAsync(1));
        RefreshAccordion = BaseCommand.FromTask(RefreshAccordionAsync);
        NavigateToSelectionDetails = BaseCommand.FromTask<AccordionLeafDisplayModel>(NavigateToSelectionDetailsAsync);
    }

    public override object TransferredData
    {
        set
        {
            if (value is not int projectId)
                return;

            if (_projectId != projectId)
                LastRefreshTime = DateTime.MinValue;
            _projectId = projectId;
            PageTitle = GetTranslation("Selections");
            PageSubTitle = _currentProjectHelper.ProjectName;
            LocalStorageDocuments = new List<string>
            {
                SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionBasicInfoListDocumentId(projectId),
                SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionDetailsListDocumentId(projectId)
            };
        }
    }

    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }

    public string PageSubTitle
    {
        get => _pageSubTitle;
        set => SetProperty(ref _pageSubTitle, value);
    }

    public ICommand NavigateToSelectionDetails { get; }

    public ObservableRangeCollection<AccordionItemBranchDisplayModel> AccordionItems
    {
        get => _accordionItems;
        set => SetProperty(ref _accordionItems, value);
    }

    public bool IsAccordionRefreshing
    {
        get => _isAccordionRefreshing;
        set => SetProperty(ref _isAccordionRefreshing, value);
    }

    public ICommand RefreshAccordion { get; }

    /// <summary>
    /// A change order's line item that made a new selection makes the next load read the list again.
    /// </summary>
    public override void ReceiveData<T>(object dataToReceive) => LastRefreshTime = DateTime.MinValue;

    /// <summary>
    /// The project has no selections at all (a search that matches none shows the no-matches
    /// screen instead).
    /// </summary>
    public bool ShowNoSpecsScreen => LoadCompleted && !_selections.Any();

    private async Task LoadDataAsync(int secondsToRefresh)
    {
        LoadCompleted = false;
        IsBusy = true;
        try
        {
            if (NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh)))
            {
                _categories = await _specsAndSelectionsServiceRepository.GetProjectSpecsAndSelectionCategories(_projectId, secondsToRefresh) ?? [];
                // The settings go first: the detail list asks for the selections they name.
                var basicInfos = await _specsAndSelectionsRepository.GetSelectionItemBasicInfosAsync(_projectId);
                var details = (await _specsAndSelectionsRepository.GetSelectionItemDetailList(_projectId))?.SelectionDetailList ?? [];
                // The detail list is kept 15 minutes: the page lists what the fresh basic list
                // names, fetching the details it lacks.
                _selections = [];
                foreach (var id in basicInfos?.SelectionItemBasicInfoDTOList?.Select(b => b.SelectionItemId) ?? details.Select(s => s.SelectionId))
                    if ((details.FirstOrDefault(s => s.SelectionId == id) ?? await _specsAndSelectionsRepository.GetSelectionItemDetails(id, _projectId, true)) is { } selection)
                        _selections.Add(selection);
                LastRefreshTime = DateTime.UtcNow;
            }
            BuildAccordion(SearchBarText);
            ShowErrorScreen = false;
        }
        catch (Exception e)
        {
            LogEvent(PresentationConstants.EventName.SpecsAndSelectionsPageFailed);
            ErrorHappened(e);
        }
        finally
        {
            IsBusy = false;
            LoadCompleted = true;
            OnPropertyChanged(nameof(ShowNoSpecsScreen));
        }
    }

    private async Task RefreshAccordionAsync()
    {
        IsAccordionRefreshing = true;
        await LoadDataAsync(1);
        IsAccordionRefreshing = false;
    }

    private void BuildAccordion(string searchBarText)
    {
        var search = searchBarText?.Trim() ?? string.Empty;
        // Categories in name order, each with the selections whose name holds the search text;
        // a category left without one is not shown. A selection counts as done once an option is
        // chosen or it is declined.
        var branches = _categories.OrderBy(c => c.Name).Select(category => new AccordionItemBranchDisplayModel
        {
            ItemId = category.ItemId.ToString(),
            HeaderText = category.Name,
            IsExpanded = search.Length > 0,
            Leaves = _selections.Where(s => s.CategoryId == category.ItemId && (s.Name ?? string.Empty).Contains(search, StringComparison.OrdinalIgnoreCase))
                .OrderBy(s => s.Name)
                .Select(s => new AccordionLeafDisplayModel { Id = s.SelectionId, Name = s.Name, IsCompleted = s.IsDeclined || s.SelectionOptionList.Any(o => o.IsSelected) })
                .ToList()
        }).Where(branch => branch.Leaves.Any()).ToList();

        AccordionItems.Clear();
        AccordionItems.AddRange(branches);
        ShowNoMatchesFoundScreen = search.Length > 0 && !branches.Any();
    }

    protected override Task PerformSearchAsync(string searchBarText)
    {
        BuildAccordion(searchBarText);
        return Task.CompletedTask;
    }

    protected override Task CancelSearchAsync()
    {
        BuildAccordion(string.Empty);
        return Task.CompletedTask;
    }

    /// <summary>
    /// The selections list has no filter page.
    /// </summary>
    protected override Task NavigateToFilterPageAsync() => Task.CompletedTask;

    private async Task NavigateToSelectionDetailsAsync(AccordionLeafDisplayModel leaf)
    {
        if (leaf == null)
            return;

        LogEvent(PresentationConstants.EventName.LoadingSpec, "Selection ID", leaf.Id.ToString());
        // The details page closes itself with PopModalAsync.
        await NavigationHelper.NavigateModalAsync<ISpecAndSelectionDetailsPageViewModel>(Navigation,
            new SpecAndSelectionDetailsPageDataTransfer { SelectionId = leaf.Id, SelectionName = leaf.Name }, true);
    }
}
