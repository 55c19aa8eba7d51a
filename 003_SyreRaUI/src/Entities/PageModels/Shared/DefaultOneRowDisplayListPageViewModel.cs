/*
 * Shows a single-selection list whose data, search, display conversion and selection handling all
 * come from delegates in a DefaultOneRowDisplayListPageDataTransfer. TransferredData must be set
 * first. Load or Retry then calls the service delegate, stores the raw result, and runs filter
 * then build to fill DisplayList. Searching and cancelling rerun that same filter-then-build pair
 * on the stored raw list without calling the service again. Tapping an item hands its TypeId and
 * the unfiltered list to the selection delegate and may pop the page.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.Shared;
using SyreRa.UI.Entities.Enums.Shared;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Shared;
using SyreRa.UI.Entities.PageModels.MainTabs;
using SyreRa.Components.DisplayModels;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.Shared;

/// <summary>
/// Page model for displaying a list of types with single selection and optional search functionality.
/// </summary>
public class DefaultOneRowDisplayListPageViewModel : SyreRaSearchViewModel, IDefaultOneRowDisplayListPageViewModel
{
    #region Fields

    private string _pageTitle;
    private string _projectCurrencySymbol;
    /// <summary>
    /// Raw result of the last successful service call. Searches always filter this, not the
    /// previous filtered list, so the search can both narrow and widen.
    /// </summary>
    private object _originalList;
    private object _searchedList;

    private DefaultOneRowDisplayListPageDataTransfer _dataTransfer;
    private DefaultOneRowListPageType _pageType ;
    private bool _isSearchEnabled;
    private bool _showNoItemsScreen;

    #endregion

    #region Constructor

    public DefaultOneRowDisplayListPageViewModel(
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        // Load and Retry differ only in the seconds value handed to the service delegate: the
        // shared refresh constant versus 1.
        Load  = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
        Retry = BaseCommand.FromTask(async () => await LoadDataAsync(1));

        HandleListItemSelected = BaseCommand.FromTask<SelectableItemDisplayModel>
        (
            async (displayModel) => await HandleListItemSelectedAsync(displayModel)
        );
    }

    #endregion

    #region Properties

    public ObservableRangeCollection<SelectableItemDisplayModel> DisplayList { get; set; } = [];

    public string ProjectCurrencySymbol
    {
        get => _projectCurrencySymbol;
        set => SetProperty(ref _projectCurrencySymbol, value);
    }
    
    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }

    public DefaultOneRowListPageType PageType
    {
        get => _pageType;
        set => SetProperty(ref _pageType, value);
    }

    public bool IsSearchEnabled
    {
        get => _isSearchEnabled;
        set => SetProperty(ref _isSearchEnabled, value);
    }

    public ICommand HandleListItemSelected { get; }

    public bool ShowNoItemsScreen
    {
        get => _showNoItemsScreen;
        set => SetProperty(ref _showNoItemsScreen, value);
    }

    public override object TransferredData 
    {
        set
        {
            // A payload of any other type is ignored and leaves the previous configuration in
            // place.
            if (value is not DefaultOneRowDisplayListPageDataTransfer dataTransfer) 
                return;
            
            _dataTransfer         = dataTransfer;
            PageTitle             = dataTransfer.PageTitle;
            ProjectCurrencySymbol = dataTransfer.ProjectCurrencySymbol;
            PageType              = dataTransfer.PageType;
            IsSearchEnabled       = dataTransfer.IsSearchEnabled;
            // Each new payload starts with no search text, so the first build treats the list as
            // unfiltered.
            SearchBarText         = string.Empty;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Needs TransferredData to be set. Otherwise reading _dataTransfer throws, and that failure
    /// goes through the catch block like any service error.
    /// </summary>
    private async Task LoadDataAsync(int secondsToRefresh)
    {
        IsBusy        = true;
        LoadCompleted = false;

        try
        {
            _originalList = await _dataTransfer.ServiceCallMethod.Invoke(secondsToRefresh);
            
            // Empty text makes the shown list the full raw list, so a reload ignores any earlier
            // search results.
            FilterResponseListBySearchStringAsync(string.Empty);
            BuildDisplayList();
            
            ShowErrorScreen = false;
        }
        catch (Exception e)
        {
            // Clears the old rows so a failed load does not leave previous data behind the error
            // state.
            DisplayList.Clear();
            
            ErrorHappened(e);
        }

        // Reached on both paths because the catch handles every exception, so the busy flag cannot
        // stay set.
        IsBusy        = false;
        LoadCompleted = true;
    }

    protected override Task ClearModelData()
    {
        DisplayList.Clear();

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
    
    // Private methods
    
    private void FilterResponseListBySearchStringAsync(string searchText)
    {
        // Blank text means no filtering: the raw list is shown and the no-matches state is
        // cleared.
        if (searchText.IsBlank())
        {
            _searchedList             = _originalList;
            ShowNoMatchesFoundScreen  = false;
        }
        else
        {
            // If no SearchMethod was supplied, the result is null, which BuildDisplayList treats
            // as nothing found.
            _searchedList = _dataTransfer.SearchMethod?.Invoke(_originalList, searchText);
        }
    }

    private void BuildDisplayList()
    {
        // Null counts as empty. The emptiness test only applies to an IEnumerable of
        // reference-type items, because covariance does not cover value types.
        var noItemsFoundForSearch = _searchedList is null || (_searchedList is IEnumerable<object> listToCheck && listToCheck.IsEmpty());
        
        if (noItemsFoundForSearch)
        {        
            // An empty result picks one screen by search text. With text "abc" the no-matches
            // screen shows; with no text the no-items screen shows.
            ShowNoMatchesFoundScreen = !string.IsNullOrEmpty(SearchBarText);
            ShowNoItemsScreen        = string.IsNullOrEmpty(SearchBarText);
        }
        else
        {
            ShowNoMatchesFoundScreen = false;
            ShowNoItemsScreen        = false;
            
            var displayModels = _dataTransfer.DisplayModelConversionMethod.Invoke(_searchedList);
            
                    
            DisplayList.ReplaceRange(displayModels);
        }
    }
    
    // Private commands' methods

    private async Task HandleListItemSelectedAsync(SelectableItemDisplayModel displayModel)
    {
        // Passes the unfiltered list so the delegate can resolve the TypeId even while a search
        // hides other rows.
        _dataTransfer.GetSelectedItemMethod?.Invoke(displayModel.TypeId, _originalList);
        
        // Closes the page only when the payload asks for it; otherwise the list stays open.
        if (_dataTransfer.ShouldPopOutAfterSelect)
            await NavigationHelper.PopAsync(Navigation, isModal: false);
    }
    #endregion
}
