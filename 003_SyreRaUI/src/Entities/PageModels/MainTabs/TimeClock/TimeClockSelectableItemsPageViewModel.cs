using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.TimeClock;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using Microsoft.Maui.Controls;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.TimeClock;

/// <summary>
/// View model for the page that lets the user pick a time clock item
/// (employee, activity, entry type or project) from a grouped, searchable list.
/// </summary>
public class TimeClockSelectableItemsPageViewModel
    : NavigatingViewModel, ITimeClockSelectableItemsPageViewModel
{
    #region FIELDS
    private readonly IPersistedDataWrapper _persistedDataHelper;
    private readonly List<SelectableItemDisplayModel> _selectableTimeClockList;
    private TimeClockSelectableItemDataTransfer? _dataTransfered;
    private string _defaultItemDescription;
    private bool _isDefaultItemSelected;
    private bool _isDefaultItemVisible;
    private string _pageTitle;
    private string _searchBarText;
    private bool _showNoMatchesScreen;
    private TimeClockSelectablesDataTransfer _selectables;
    #endregion // End Fields

    #region CONSTRUCTOR
    public TimeClockSelectableItemsPageViewModel(IPersistedDataWrapper persistedDataHelper,
        INavigationHelper navigationHelper)
        : base(null, null, null, navigationHelper)
    {
        _persistedDataHelper = persistedDataHelper;
        _selectableTimeClockList = [];
        CancelSearch = BaseCommand.FromTask(CancelSearchAsync);
        SelectableTimeClockItems = [];
        IsDefaultItemVisible = false;
        Load = BaseCommand.FromTask(LoadSelectableItemsAsync);
        GroupedItemSelected = BaseCommand.FromTask<SelectableItemDisplayModel>(TimeClockSelectableItemSelected);
        DefaultItemSelected = BaseCommand.FromTask(SetSelectedItemToDefault);
        SearchBarText = string.Empty;
        SearchEntries = BaseCommand.FromTask<object>(s => SearchSelectableItemsAsync((string)s));

        LocalStorageDocuments = [
            "tc_001",
        ];
    }
    #endregion // End Construtor

    #region PROPERTIES  
    ///<inheritdoc/>
    public override object? TransferredData
    {
        set
        {
            // Values of any other type are ignored and leave the previous transfer in place.
            if (value is not TimeClockSelectableItemDataTransfer transfer) return;
            _dataTransfered = transfer;
            var timeClockSelectableItemType = _dataTransfered.TimeClockSelectableItemType;
            // The page title is the translation of the enum's description, and the enum name is
            // the fallback.
            var translationKey = timeClockSelectableItemType.GetEnumDescription(timeClockSelectableItemType.ToString());
            PageTitle = GetTranslation(translationKey);
        }
    }

    ///<inheritdoc/>
    public ICommand CancelSearch { get; }

    ///<inheritdoc/>
    public string DefaultItemDescription
    {
        get => _defaultItemDescription;
        set => SetProperty(ref _defaultItemDescription, value);
    }

    ///<inheritdoc/>
    public ICommand DefaultItemSelected { get; }

    ///<inheritdoc/>
    public ICommand GroupedItemSelected { get; }

    ///<inheritdoc/>
    public bool IsDefaultItemSelected
    {
        get => _isDefaultItemSelected;
        set => SetProperty(ref _isDefaultItemSelected, value);
    }

    ///<inheritdoc/>
    public bool IsDefaultItemVisible
    {
        get => _isDefaultItemVisible;
        set => SetProperty(ref _isDefaultItemVisible, value);
    }

    ///<inheritdoc/>
    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }

    ///<inheritdoc/>
    public string SearchBarText
    {
        get => _searchBarText;
        set => SetProperty(ref _searchBarText, value);
    }

    ///<inheritdoc/>
    public ICommand SearchEntries { get; }

    ///<inheritdoc/>
    public ObservableRangeCollection<Grouping<string, SelectableItemDisplayModel>> SelectableTimeClockItems { get; set; }

    ///<inheritdoc/>
    public bool ShowNoMatchesScreen
    {
        get => _showNoMatchesScreen;
        set => SetProperty(ref _showNoMatchesScreen, value);
    }
    #endregion // End Properties

    #region METHODS
    /// <summary>
    /// Clears all data from the view model.
    /// </summary>
    /// <returns>A task that represents the asynchronous clear operation.</returns>
    protected override Task ClearModelData()
    {
        // Clearing the transfer data makes a later Load do nothing until new data arrives.
        // _selectables is not cleared here.
        _dataTransfered = null;
        _selectableTimeClockList.Clear();
        IsDefaultItemSelected = IsDefaultItemVisible = false;
        DefaultItemDescription = PageTitle = string.Empty;
        SelectableTimeClockItems.Clear();
        SearchBarText = string.Empty;
        ShowNoMatchesScreen = false;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Cancels the search asynchronously.
    /// </summary>
    /// <returns>A task representing the asynchronous cancel operation.</returns>
    private async Task CancelSearchAsync()
    {
        SearchBarText = string.Empty;
        await Task.CompletedTask;
    }
    /// <summary>
    /// Loads grouped selectable time clock items asynchronously.
    /// </summary>
    /// <returns>A task representing the asynchronous load operation.</returns>
    private async Task LoadSelectableItemsAsync()
    {
        try
        {
            IsBusy = true;
            LoadCompleted = false;

            // With no transfer data the page has no item type to show, so the load only toggles
            // the busy flags.
            if (_dataTransfered is not null)
            {
                // The UI is reset before the list is rebuilt, so the groups from an earlier visit
                // never mix with the new ones.
                await ResetUIAsync();
                await SetLocalDataAsync();
                await SetupScreenDisplay(_selectableTimeClockList);
            }
        }
        catch (Exception ex)
        {
            ErrorHappened(ex);
        }
        finally
        {
            IsBusy = false;
            // LoadCompleted is set to true even when loading fails, so the page never stays in a
            // loading state.
            LoadCompleted = true;
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Resets UI.
    /// </summary>
    /// <returns>A task representing the asynchronous load operation.</returns>
    private async Task ResetUIAsync()
    {
        SelectableTimeClockItems.Clear();
        IsDefaultItemVisible = false;
        IsDefaultItemSelected = false;
        DefaultItemDescription = "";
        SearchBarText = string.Empty;
        ShowNoMatchesScreen = false;

        await Task.CompletedTask;
    }

    /// <summary>
    /// Searches selectable time clock items based on the provided search string.
    /// </summary>
    /// <remarks>
    /// This method filters selectable time clock items based on the search string
    /// and sets the grouping data based on the filter.
    /// </remarks>
    /// <param name="searchString">The search string used to filter selectable time clock items.</param>
    /// <returns>A task representing the asynchronous search operation.</returns>
    private async Task SearchSelectableItemsAsync(string searchString)
    {
        // Until something has loaded there is nothing to filter, so the search is ignored.
        if (!_selectableTimeClockList.Any()) return;

        // A blank search restores the full grouped list and the "No Project" row.
        if (searchString.IsBlank())
        {
            ShowNoMatchesScreen = false;
            await SetupScreenDisplay(_selectableTimeClockList);
            return;
        }

        // The match is a case-insensitive substring search on Description that uses invariant
        // culture. For example, "proj" matches "New Project".
        var itemsToFilter = _selectableTimeClockList.Where(item => item.Description
                .Contains(searchString, StringComparison.InvariantCultureIgnoreCase))
                .ToList();

        if (!itemsToFilter.Any())
        {
            SelectableTimeClockItems.Clear();
            IsDefaultItemVisible = false;
            ShowNoMatchesScreen = true;
            return;
        }

        await SetupScreenDisplay(itemsToFilter);
        // The "No Project" row is hidden while a search is showing results, because
        // SetupScreenDisplay has just made it visible again for projects.
        IsDefaultItemVisible = false;
        ShowNoMatchesScreen = false;
        await Task.CompletedTask;
    }

    /// <summary>
    /// Sets the local data based on <see cref="TimeClockSelectableItemDataTransfer.TimeClockSelectableItemType"/>.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation.</returns>
    /// <remarks>
    /// This method sets the local data based on the <see cref="TimeClockSelectableItemDataTransfer.TimeClockSelectableItemType"/> property of the data transferred.
    /// If the item type is <see cref="TimeClockSelectableItemType.Employee"/>, it adds the available employees ordered by description.
    /// If the item type is <see cref="TimeClockSelectableItemType.Activity"/>, it adds the recent and available activities.
    /// If the item type is <see cref="TimeClockSelectableItemType.EntryType"/>, it adds the recent and available entry types.
    /// If the item type is <see cref="TimeClockSelectableItemType.Project"/>, it adds the recent and available projects.
    /// Finally, it marks the associated item as selected or not selected by looping through the <see cref="_selectableTimeClockList"/>.
    /// </remarks>
    private async Task SetLocalDataAsync()
    {
        _selectableTimeClockList.Clear();

        switch (_dataTransfered?.TimeClockSelectableItemType)
        {
            case TimeClockSelectableItemType.Employee:
                // Employees are sorted by description and have no "Recent" group. Every other type
                // keeps the order in which the caller passed its items.
                _selectableTimeClockList.AddRange(_selectables.AvailableEmployees.OrderBy(i => i.Description));
                break;

            case TimeClockSelectableItemType.Activity:
                var activities = _selectables.AvailableActivities;
                // Recents have to be added before the available items, because the fallback
                // selection takes the first entry in the list.
                await SetRecentTimeClockItemsAsync("RecentSelectedActivities", activities);
                _selectableTimeClockList.AddRange(activities);
                break;

            case TimeClockSelectableItemType.EntryType:
                var availableEntryTypes = _selectables.AvailableEntryTypes;
                await SetRecentTimeClockItemsAsync("RecentSelectedEntryTypes", availableEntryTypes);
                _selectableTimeClockList.AddRange(availableEntryTypes);
                break;

            case TimeClockSelectableItemType.Project:
                var availableProjects = _selectables.AvailableProjects;
                await SetRecentTimeClockItemsAsync("RecentSelectedProjects", availableProjects);
                _selectableTimeClockList.AddRange(availableProjects);
                break;
        } // End of switch.
        
        // When nothing was passed in as selected, the first item in the list becomes the selected
        // one. For Activity, EntryType and Project, that first item is a "Recent" entry if any
        // recents exist, because recents are added before the available items. First() throws if
        // the list is empty, and the catch in LoadSelectableItemsAsync then reports the error.
        var id = _dataTransfered?.SelectedItem?.TypeId ?? _selectableTimeClockList.First().TypeId;
        // Only the copy in the normal group is marked, never the "Recent" duplicate, so one id
        // shows a single tick even when it appears in both groups.
        foreach (var s in _selectableTimeClockList) s.IsSelected = s.TypeId == id && s.GroupName != "Recent";

        await Task.CompletedTask;
    }

    /// <summary>
    /// Sets the recent time clock items based on the provided key and time clock helper list.
    /// </summary>
    /// <remarks>
    /// This method retrieves the recent selected items from the persisted data based on the provided key.
    /// It then converts the recent items to <see cref="SelectableItemDisplayModel"/> objects,
    /// sets the group name as "Recent" for each item,
    /// and adds them to the selectable time clock list.
    /// </remarks>
    /// <param name="key">The key used to retrieve the recent items from the persisted data.</param>
    /// <param name="timeClockHelperList">The list of time clock items.</param>
    private async Task SetRecentTimeClockItemsAsync(string key, List<SelectableItemDisplayModel> timeClockHelperList)
    {
        if (string.IsNullOrEmpty(key)) return;

        // Recent items are read from persisted storage, and an empty list is the default when the
        // key has never been saved.
        var listOfRecentSelectedItems = _persistedDataHelper.GetObject(key, new List<RecentSelectedItemDisplayModel>());
        foreach (var selectableItem in  listOfRecentSelectedItems
            .Select(recentItem => new SelectableItemDisplayModel
            {
                Description = timeClockHelperList?.FirstOrDefault(item => item.TypeId == recentItem.SelectedItemId)?.Description ?? string.Empty,
                TypeId = recentItem.SelectedItemId,
                GroupName = "Recent",
                IsSelected = false
            }))
        {
            _selectableTimeClockList.Add(selectableItem);
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Sets the selected time clock current item to the default.
    /// </summary>
    /// <remarks>
    /// If the time clock selectable item type is <see cref="TimeClockSelectableItemType.Project"/>, this method sends a "No Project" item
    /// to the appropriate model and pops the current page from the navigation stack. Other item types are ignored.
    /// </remarks>
    /// <returns>A task that represents the asynchronous operation.</returns>
    private async Task SetSelectedItemToDefault()
    {
        switch (_dataTransfered?.TimeClockSelectableItemType)
        {
            case TimeClockSelectableItemType.Project:
                // The id -1 is how this page marks "No Project" when it sends the choice back to
                // the calling model.
                var selectedItem = new SelectableItemDisplayModel { Description = "No Project", TypeId = -1 };
                // The choice is sent to whichever model opened the page. The flag chooses between
                // the add/edit entry page and the new time clock page.
                if (_dataTransfered.IsFromAddEditEntryPage)
                {
                    NavigationHelper.SendDataToModel<ITimeClockSelectableItemsPageViewModel,
                        IAddEditTimeEntryPageViewModel>(new Tuple<TimeClockSelectableItemType,
                            SelectableItemDisplayModel>(_dataTransfered.TimeClockSelectableItemType, selectedItem));
                }
                else
                {
                    NavigationHelper.SendDataToModel<ITimeClockSelectableItemsPageViewModel,
                        INewTimeClockViewModel>(new Tuple<TimeClockSelectableItemType,
                            SelectableItemDisplayModel>(_dataTransfered.TimeClockSelectableItemType, selectedItem));
                }
                // For any type other than Project, this command does nothing and the page stays
                // open.
                await NavigationHelper.PopAsync(Navigation, false);

                break;
        } // End of switch.
    }

    /// <summary>
    /// Sets up the display for the screen.
    /// </summary>
    /// <remarks>
    /// This method sets up the display for the screen, including setting the visibility of the default item and its selected state.
    /// It also groups the selectable items by group name.
    /// </remarks>
    /// <param name="selectableTimeClockItemsList">The list of selectable items.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    private async Task SetupScreenDisplay(List<SelectableItemDisplayModel> selectableTimeClockItemsList)
    {
        if (_dataTransfered?.TimeClockSelectableItemType == TimeClockSelectableItemType.Project)
        {
            IsDefaultItemVisible = true;
            // The "No Project" row counts as selected only when no item in the list passed in is
            // selected. During a search this list is the filtered one, but the row is hidden again
            // right after, so the value only matters for the full list.
            IsDefaultItemSelected = !selectableTimeClockItemsList.Any(item => item.IsSelected);
            DefaultItemDescription = GetTranslation("No Project");
        }

        // When the list is empty, the groups already shown are kept as they are. The callers
        // either clear SelectableTimeClockItems beforehand or never pass an empty list.
        if (!selectableTimeClockItemsList.Any()) return;

        var grouped = selectableTimeClockItemsList.GroupBy(x => x.GroupName)
           .Select(x => new Grouping<string, SelectableItemDisplayModel>(x.Key, x))
           .ToList();

        // Groups are sorted by name first, and then "Recent" is moved to the front. For example,
        // the keys "B", "Recent", "A" end up ordered as "Recent", "A", "B".
        grouped = grouped?.OrderBy(i => i.Key).ToList();
        var recentItems = grouped?.FirstOrDefault(list => list.Key == "Recent");
        if (recentItems is not null)
        {
            // The grouped list is never null at this point, since ToList never returns null, so
            // this line and the null checks around it never take effect.
            grouped ??= new List<Grouping<string, SelectableItemDisplayModel>>();
            grouped.Remove(recentItems);
            grouped.Insert(0, recentItems);
        }

        // ReplaceRange swaps the whole collection in one step instead of raising a change
        // notification for each group.
        SelectableTimeClockItems.ReplaceRange(grouped ?? Enumerable.Empty<Grouping<string,SelectableItemDisplayModel>>());

        await Task.CompletedTask;
    }

    /// <summary>
    /// Handles the selection event of a time clock selectable item.
    /// </summary>
    /// <remarks>
    /// This method sends the selected item to the appropriate model based on where the page was opened from.
    /// It then pops the current page from the navigation stack.
    /// </remarks>
    /// <param name="selectedItem">The selected time clock selectable item.</param>
    /// <returns>A task that represents the asynchronous operation.</returns>
    private async Task TimeClockSelectableItemSelected(SelectableItemDisplayModel selectedItem)
    {
        if (_dataTransfered is null) return;

        try
        {
            if (_dataTransfered.IsFromAddEditEntryPage)
            {
                NavigationHelper.SendDataToModel<ITimeClockSelectableItemsPageViewModel,
                    IAddEditTimeEntryPageViewModel>(new Tuple<TimeClockSelectableItemType,
                        SelectableItemDisplayModel>(_dataTransfered.TimeClockSelectableItemType, selectedItem));
            }
            else
            {
                NavigationHelper.SendDataToModel<ITimeClockSelectableItemsPageViewModel,
                    INewTimeClockViewModel>(new Tuple<TimeClockSelectableItemType,
                        SelectableItemDisplayModel>(_dataTransfered.TimeClockSelectableItemType, selectedItem));
            }
        }
        finally
        {
            // The page is popped even when sending the data throws, so the user is never left
            // stuck on this screen.
            await NavigationHelper.PopAsync(Navigation, false);
        }
    }
    #endregion // End Methods

    #region DATA RECEIVING METHODS
    /// <inheritdoc/>
    public override void ReceiveData<T>(object dataToReceive)
    {
        // Other payloads are ignored. _selectables has to be received before Load runs, or
        // SetLocalDataAsync will dereference a null value.
        if (dataToReceive is not TimeClockSelectablesDataTransfer dataFromPreviousModel) return;
        _selectables = dataFromPreviousModel;
    }
    #endregion
}
