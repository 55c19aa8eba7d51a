/*
 * Shows a grouped list in which several items can be toggled. Data, search, conversion, grouping
 * and result handling are supplied as delegates by a
 * DefaultOneRowMultiSelectableItemsListPageDataTransfer. TransferredData must be set before Load
 * or Retry. Loading stores the raw service result, then filter and build turn it into groups for
 * DisplayList. Selection is kept in _selectedItems as TypeIds, so it survives searches and is
 * reapplied whenever rows are rebuilt. The Done command hands the ids and the raw list to the
 * result delegate and pops the page.
 */
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.Shared;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Shared;
using SyreRa.UI.Entities.PageModels.MainTabs;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.Shared;

public class DefaultOneRowMultiSelectableItemsListPageViewModel : SyreRaSearchViewModel, IDefaultOneRowMultiSelectableItemsListPageViewModel
{   
    #region Fields

    private DefaultOneRowMultiSelectableItemsListPageDataTransfer _dataTransfer;
    private object _originalList;
    private object _searchedList;
    /// <summary>
    /// Chosen TypeIds. TransferredData replaces this with the list the payload's SelectedItems
    /// returns, so toggles edit that list.
    /// </summary>
    private List<int> _selectedItems;
    private bool _isSearchEnabled;
    private string _pageTitle;

    #endregion

    #region Constructor

    public DefaultOneRowMultiSelectableItemsListPageViewModel(
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        // Load passes the shared refresh constant and Retry passes 1 as the seconds value for the
        // service delegate.
        Load  = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
        Retry = BaseCommand.FromTask(async () => await LoadDataAsync(1));

        HandleListItemSelected = BaseCommand.FromTask<SelectableItemDisplayModel>(
            async (displayModel) => await HandleListItemSelectedAsync(displayModel));

        HandleDoneToolbarSelected = BaseCommand.FromTask(async () => 
            await HandleDoneToolbarSelectedAsync());

        _selectedItems = new List<int>();
    }
    #endregion
    
    #region Properties

    public ObservableRangeCollection<IGrouping<string, SelectableItemDisplayModel>> DisplayList { get; set; } = [];

    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }

    public bool IsSearchEnabled
    {
        get => _isSearchEnabled;
        set => SetProperty(ref _isSearchEnabled, value);
    }

    public ICommand HandleListItemSelected { get; }
    
    public ICommand HandleDoneToolbarSelected { get; }

    public override object TransferredData
    {
        set
        {
            if (value is not DefaultOneRowMultiSelectableItemsListPageDataTransfer dataTransfer) 
                return;
            
            _dataTransfer   = dataTransfer;
            SearchBarText   = string.Empty;
            // Takes the preselected ids so BuildDisplayList marks them selected on the first load.
            _selectedItems  = _dataTransfer.SelectedItems;
            IsSearchEnabled = _dataTransfer.IsSearchEnabled;
            PageTitle       = _dataTransfer.PageTitle;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// The busy and completed flags wrap LoadDataInternalAsync. That method catches every exception
    /// itself, so both flags are always restored.
    /// </summary>
    private async Task LoadDataAsync(int secondsToRefresh)
    {
        LoadCompleted   = false;
        IsBusy          = true;

        await LoadDataInternalAsync(secondsToRefresh);

        LoadCompleted   = true;
        IsBusy          = false;

        await Task.CompletedTask;
    }

    private async Task LoadDataInternalAsync(int secondsToRefresh)
    {
        try
        {
            _originalList = await _dataTransfer.ServiceCallMethod.Invoke(secondsToRefresh);
            
            FilterResponseListBySearchStringAsync(string.Empty);
            BuildDisplayList();
            
            ShowErrorScreen = false;
        }
        catch (Exception e)
        {
            DisplayList.Clear();

            ErrorHappened(e);
            // After a failure the search text is reset too, matching the unfiltered reload that a
            // retry performs.
            SearchBarText = string.Empty;
        }
    }

    protected override Task ClearModelData()
    {
        // Resets the rows, search text and title; _selectedItems is left as it is.
        DisplayList.Clear();
        SearchBarText = string.Empty;
        PageTitle     = string.Empty;
        return Task.CompletedTask;
    }

    protected override Task PerformSearchAsync(string searchBarText)
    {
        FilterResponseListBySearchStringAsync(searchBarText);
        BuildDisplayList();
        
        return Task.CompletedTask;
    }
    
    protected override Task CancelSearchAsync()
    {
        FilterResponseListBySearchStringAsync(string.Empty);
        BuildDisplayList();
        
        return Task.CompletedTask;
    }

    protected override Task NavigateToFilterPageAsync() => Task.CompletedTask;

    private void FilterResponseListBySearchStringAsync(string searchText)
    {
        if (searchText.IsBlank())
        {
            _searchedList = _originalList;
        }
        else
        {
            _searchedList = _dataTransfer.SearchMethod.Invoke(_originalList, searchText);
        }
    }

    private void BuildDisplayList()
    {
        // Only an empty IEnumerable of reference-type items counts as no matches, whether or not
        // search text is present. A null result goes to the conversion branch.
        if (_searchedList is IEnumerable<object> listToCheck && listToCheck.IsEmpty())
        {        
            ShowNoMatchesFoundScreen = true;
        }
        else
        {
            ShowNoMatchesFoundScreen = false;
            
            // Passing _selectedItems lets the converter mark rows already chosen, so selections
            // made before a search appear again after it.
            var displayItems = _dataTransfer.DisplayModelConversionMethod.Invoke(_searchedList, _selectedItems);
            
            // Groups are keyed by string as CustomGroupingMethod decides, and they replace the
            // whole collection in one range update.
            var customGroupedDisplayItems = _dataTransfer.CustomGroupingMethod.Invoke(displayItems);
            
            DisplayList.ReplaceRange(customGroupedDisplayItems);
        }
    }

    // Private commands' methods
    
    private async Task HandleListItemSelectedAsync(SelectableItemDisplayModel displayItem)
    {
        // Flips the row's visible state and the id list together. Example: with ids [3, 7],
        // tapping 7 leaves [3], then tapping 5 gives [3, 5].
        displayItem.IsSelected = !displayItem.IsSelected;
        
        if (_selectedItems.Contains(displayItem.TypeId))
            _selectedItems.Remove(displayItem.TypeId);
        else _selectedItems.Add(displayItem.TypeId);
        
        await Task.CompletedTask;
    }
    
    private async Task HandleDoneToolbarSelectedAsync()
    {
        IsBusy = true;
        
        // The full raw list goes to the result delegate along with the ids, so items hidden by the
        // current search can still be resolved.
        _dataTransfer.GetUpdatedSelectedItemsMethod.Invoke(_selectedItems, _originalList);
        
        IsBusy = false;
        
        // Pops the page every time, once the result delegate has returned.
        await NavigationHelper.PopAsync(Navigation, isModal: false);
    }
    #endregion
}
