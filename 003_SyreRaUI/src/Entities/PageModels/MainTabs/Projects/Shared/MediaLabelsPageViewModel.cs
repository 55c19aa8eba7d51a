/*
 * Lets the user pick media labels from a list handed over by another page, filter them with the
 * search bar, and see them in groups. The full list arrives through TransferredData. Each load,
 * search or cancel narrows it into the search result list, and the grouped display list is rebuilt
 * from that. Tapping a label flips its selection and moves it into or out of the "Labels" group
 * before the display is rebuilt. Popping back sends the selected labels to the media uploader page
 * view model.
 */
using System.Windows.Input;

using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.Core.Entities.Interfaces.Platform;

using MvvmHelpers;

using StringExtensions = SyreRa.Core.Entities.Extensions.StringExtensions;

using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Interfaces.Repositories;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Shared;

public class MediaLabelsPageViewModel : SyreRaSearchViewModel, IMediaLabelsPageViewModel
{
    #region Constructors

    public MediaLabelsPageViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        // All four collections start empty, so searching, clearing and building work before any
        // data has been transferred.
        MediaLabelDisplayList = [];
        _selectedLabels = [];
        _searchedMediaLabelResults = [];
        _allMediaLabels = [];

        Load = BaseCommand.FromTask(async () => { await LoadDataAsync(); });
        LabelSelected = BaseCommand.FromTask<SelectableItemDisplayModel>(async x => { await LabelSelectedAsync(x); });
        // Retry runs the same load path as Load, so it redoes the search with the current search
        // bar text.
        Retry = BaseCommand.FromTask(async () => { await LoadDataAsync(); });
        PopToMediaUploader = BaseCommand.FromTask(async () => { await PopToMediaUploaderAsync(); });
    }

    #endregion

    #region Private Fields

    private List<SelectableItemDisplayModel> _allMediaLabels;
    private List<SelectableItemDisplayModel> _searchedMediaLabelResults;
    private List<SelectableItemDisplayModel> _selectedLabels;

    #endregion

    #region Public Properties

    public ObservableRangeCollection<Grouping<string, SelectableItemDisplayModel>> MediaLabelDisplayList { get; set; }

    public override object TransferredData
    {
        set
        {
            if (value is List<SelectableItemDisplayModel> selectedLabels)
            {
                // The incoming list is kept by reference, so IsSelected and GroupName changes made
                // here land on the caller's objects; values of any other type are ignored.
                _allMediaLabels = selectedLabels;
            }
        }
    }

    public ICommand LabelSelected { get; }
    public ICommand PopToMediaUploader { get; }

    #endregion

    #region Commands

    private async Task LoadDataAsync()
    {
        // ErrorHappened handles exceptions inside LoadDataInternalAsync, so LoadCompleted and
        // IsBusy are reset even when loading fails.
        LoadCompleted = false;
        ShowNoMatchesFoundScreen = false;
        IsBusy = true;
        await LoadDataInternalAsync();
        LoadCompleted = true;
        IsBusy = false;
    }

    private async Task LoadDataInternalAsync()
    {
        try
        {
            await PerformSearchAsync(SearchBarText);
            await SetupMediaLabelsForDisplay();

            // This line is reached only when filtering and building both succeed; any exception
            // goes to ErrorHappened instead.
            ShowErrorScreen = false;
        }
        catch (Exception e)
        {
            ErrorHappened(e);
        }
    }

    protected override async Task PerformSearchAsync(string searchBarText)
    {
        await FilterMediaLabelsBySearchStringAsync(searchBarText);
        await SetupMediaLabelsForDisplay();
    }

    protected override async Task CancelSearchAsync()
    {
        await FilterMediaLabelsBySearchStringAsync(string.Empty);
        await SetupMediaLabelsForDisplay();
    }

    private async Task FilterMediaLabelsBySearchStringAsync(string searchText)
    {
        // Blank text makes the result list the same instance as the full list rather than a copy.
        if (StringExtensions.IsBlank(searchText))
        {
            _searchedMediaLabelResults = _allMediaLabels;
            return;
        }

        searchText = searchText.ToLowerInvariant();

        // Matching is a case-insensitive substring test on Description; for example "ph" matches
        // both "Photo" and "Graph".
        _searchedMediaLabelResults = _allMediaLabels.Where(po => po.Description.Contains(searchText, StringComparison.CurrentCultureIgnoreCase)).ToList();
        
        await Task.CompletedTask;
    }

    protected override Task ClearModelData() => ResetUIAsync();

    private async Task ResetUIAsync()
    {
        // Empties the display, the full list, the results and the selection, and blanks the search
        // text, ready for fresh data.
        MediaLabelDisplayList.Clear();
        _allMediaLabels.Clear();
        _searchedMediaLabelResults.Clear();
        SearchBarText = string.Empty;
        _selectedLabels.Clear();
        await Task.CompletedTask;
    }

    private async Task SetupMediaLabelsForDisplay()
    {
        // An empty result list clears the display and shows the no-matches screen instead of
        // building any groups.
        ShowNoMatchesFoundScreen = !_searchedMediaLabelResults.Any();

        if (ShowNoMatchesFoundScreen)
        {
            MediaLabelDisplayList.Clear();
            return;
        }

        BuildLabelDisplayList();

        await Task.CompletedTask;
    }

    private void BuildLabelDisplayList()
    {
        // The selection is rebuilt from the full label list, so it replaces any labels
        // added or removed in LabelSelectedAsync.
        _selectedLabels = _allMediaLabels.Where(c => c.IsSelected).ToList();
        
        // Labels are sorted by Description, grouped by GroupName, and the groups are put in
        // descending key order; "Labels" sorts above "", so selected labels appear above those
        // deselected here.
        MediaLabelDisplayList.ReplaceRange(_searchedMediaLabelResults.OrderBy(c => c.Description)
            .GroupBy(p => p.GroupName)
            .OrderByDescending(x => x.Key)
            .Select(i => new Grouping<string, SelectableItemDisplayModel>(i.Key, i)));
    }

    private async Task LabelSelectedAsync(SelectableItemDisplayModel label)
    {
        // The tapped item is toggled first; its match in the search results is then looked up by
        // TypeId and may be the same object.
        label.IsSelected = !label.IsSelected;

        var selectedLabel = _searchedMediaLabelResults.FirstOrDefault(x => x.TypeId == label.TypeId);

        if (label.IsSelected)
        {
            if (selectedLabel != null)
            {
                selectedLabel.IsSelected = true;
                // Putting a label in the "Labels" group is what places it in the top group when
                // the list is rebuilt.
                selectedLabel.GroupName = "Labels";
                
                _selectedLabels.Add(selectedLabel);
            }
        }
        else
        {
            // Removing by TypeId drops every matching entry from the selection, including
            // duplicates.
            _selectedLabels.RemoveAll(x => x.TypeId == label.TypeId);
            
            if (_searchedMediaLabelResults.Any())
            {
                _searchedMediaLabelResults.FirstOrDefault(c => c.TypeId == label.TypeId).IsSelected = false;
                _searchedMediaLabelResults.FirstOrDefault(c => c.TypeId == label.TypeId).GroupName = string.Empty;
            }
        }

        // Rebuilding refreshes both the grouping and the selection from the IsSelected flags on
        // the full list.
        BuildLabelDisplayList();

        await Task.CompletedTask;
    }

    protected override async Task NavigateToFilterPageAsync()
    {
        // There is no filter page for labels, so this override does nothing.
        await Task.CompletedTask;
    }

    private async Task PopToMediaUploaderAsync()
    {
        // Sends the selection as it was last rebuilt to the uploader, then pops this page.
        NavigationHelper.SendDataToModel<IMediaLabelsPageViewModel, IMediaUploaderPageViewModel>(_selectedLabels);
        await NavigationHelper.PopAsync(Navigation, false);
    }

    #endregion
}
