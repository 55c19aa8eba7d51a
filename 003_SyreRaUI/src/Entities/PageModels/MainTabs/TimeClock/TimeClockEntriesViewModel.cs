/*
 * Shows the last 30 days of time clock entries, grouped by day, and lets the user filter them by
 * employee and search them by text. A load fetches the days from the time clock repository into
 * _timeClockDayEntries. SearchEntriesAsync then narrows them by the search text, and
 * SetupScreenDisplay narrows them by _currentEntryFilter and builds the grouped rows that the view
 * binds to. Other pages feed data back through ReceiveData: a new filter, the employee list, or a
 * refresh flag. Permission messages decide whether the search bar and the employee filter are
 * offered. Within the refresh interval no fetch happens, and a changed filter re-renders from the
 * cached days instead.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.Messaging;
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DisplayModels;
using SyreRa.UI.Entities.DisplayModels.TimeClock;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.TimeClock;
using SyreRa.Core.Entities.Responses.TimeClock;
using SyreRa.Core.Repositories;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.Authorization;

namespace SyreRa.UI.Entities.PageModels.MainTabs.TimeClock;

public class TimeClockEntriesViewModel : NavigatingViewModel, ITimeClockEntriesViewModel, INavigatingViewModel
{
    #region Fields

    private readonly IPermissionsHelper _permissionsHelper;
    private readonly ITimeClockRepository _timeClockService;

    /// <summary>
    /// Holds the current entry filter. TypeId is matched against each entry's UserId, and -2
    /// selects every entry. It is null until the first load and again after a reset, and
    /// LoadEntriesInternalAsync fills in a default before any rendering.
    /// </summary>
    private SelectableItemDisplayModel _currentEntryFilter;

    /// <summary>
    /// Set by ReceiveData when a different filter target arrives. It is cleared only when
    /// SetupScreenDisplay builds groups, so a render that finds no days leaves it set.
    /// </summary>
    private bool _filterChanged;
    private string _searchBarText;
    private bool _showNoMatchesFoundScreen;
    private bool _showSearchBar;
    private bool _showNoEntriesScreen;
    /// <summary>
    /// The options handed to the filter page. UpdateActiveUsers rebuilds this list during each
    /// server load for users who can manage the time clock.
    /// </summary>
    private readonly List<SelectableItemDisplayModel> _activeUsers = [];
    /// <summary>
    /// Received through ReceiveData. It reaches _activeUsers only on the next UpdateActiveUsers
    /// call.
    /// </summary>
    private List<SelectableItemDisplayModel> _availableEmployees = [];
    /// <summary>
    /// The last result from the server. It is null before the first load and is the only source for
    /// searching, re-rendering and looking up entry details.
    /// </summary>
    private TimeClockDayEntries _timeClockDayEntries;

    #endregion
    
    #region Constructors

    public TimeClockEntriesViewModel(
        IPermissionsHelper permissionsHelper,
        ITimeClockRepository timeClockService,
        IAnalyticsService analyticsService,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper)
        : base(analyticsService, null, userDataHelper, navigationHelper)
    {
        _timeClockService = timeClockService;
        _permissionsHelper = permissionsHelper;

        CancelSearch = BaseCommand.FromTask(CancelSearchAsync);
        EntriesDisplayList = [];
        Load = BaseCommand.FromTask(LoadTabDataAsync);
        NavigateToEntryDetails = BaseCommand.FromTask<TimeEntryDisplayModel>(NavigateToEntryDetailsAsync);
        NavigateToFilterPage = BaseCommand.FromTask(NavigateToFilterPageAsync);
        Retry = BaseCommand.FromTask(RetryLoadingDataAsync);
        RefreshData = BaseCommand.FromTask(RefreshDataAsync);
        SearchBarText = string.Empty;
        SearchEntries = BaseCommand.FromTask((object searchString) => SearchEntriesAsync((string)searchString));
        UpdateSearchUI = BaseCommand.FromTask((object isFocused) => UpdateSearchUIAsync((bool)isFocused));
        
        // PermissionsChanged updates the search bar and the filter users whenever the
        // PermissionsHelper publishes new permissions.
        MessagingCenter.Instance.Subscribe<PermissionsHelper, UserPermissions>(
            this,
            "Permissions Have Changed",
            PermissionsChanged);

        LocalStorageDocuments = ["tc_002"];
    }

    #endregion
    
    #region Commands
    public ICommand CancelSearch { get; }
    public ObservableRangeCollection<Grouping<StringGroupModel, TimeEntryDisplayModel>> EntriesDisplayList { get; }
    public ICommand NavigateToEntryDetails { get; }
    public ICommand NavigateToFilterPage { get; }
    public ICommand RefreshData { get; }
    public string SearchBarText
    {
        get => _searchBarText;
        set => SetProperty(ref _searchBarText, value);
    }
    public ICommand SearchEntries { get; }
    public bool ShowNoMatchesFoundScreen
    {
        get => _showNoMatchesFoundScreen;
        set => SetProperty(ref _showNoMatchesFoundScreen, value);
    }
    public bool ShowSearchBar 
    {
        get => _showSearchBar;
        set => SetProperty(ref _showSearchBar, value);
    }
    public ICommand UpdateSearchUI { get; }
    public bool ShowNoEntriesScreen
    {
        get => _showNoEntriesScreen;
        set => SetProperty(ref _showNoEntriesScreen, value);
    }

    /// <summary>
    /// Explicit interface implementation that forwards to the base IsBusy, so both names share one
    /// flag.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => base.IsBusy;
        set => base.IsBusy = value;
    }
    #endregion

    #region Methods

    public override void HandleAppStatusChanged(object statusConstants)
    {
        base.HandleAppStatusChanged(statusConstants);
        
        // Only a change to "Online" can trigger a load. Any other status stops after the base
        // handling.
        if (statusConstants is not "Online")
        {
            return;
        }

        // Loads only when nothing has been loaded yet. Coming back online after a successful load
        // does not fetch again.
        if (Load.CanExecute(null) && _timeClockDayEntries.IsNull())
        {
            Load.Execute(null);
        }
    }

    public override void ReceiveData<T>(object dataToReceive)
    {
        switch (dataToReceive)
        {
            case SelectableItemDisplayModel selectableItemDisplayModel:
                // Only a change of filter target marks the list for rebuilding.
                // LoadEntriesInternalAsync then re-renders cached data without a server call.
                // After a reset (_currentEntryFilter null) any selection counts as a change.
                _filterChanged = selectableItemDisplayModel.TypeId != _currentEntryFilter?.TypeId;
                _currentEntryFilter = selectableItemDisplayModel;
                return;
            // DateTime.MinValue gives the next NeedsToRefresh check the oldest possible refresh
            // time. An immediate reload happens only when the sender type is the entry details
            // page. In every other case the reset takes effect on the next load.
            case bool refresh when refresh:
                LastRefreshTime = DateTime.MinValue;
                if (typeof(T) == typeof(ITimeEntryDetailsPageViewModel))
                {
                    // Not awaited, so ReceiveData returns before the load finishes, and exceptions
                    // surface only through the error handling inside LoadEntriesInternalAsync.
                    LoadTabDataAsync()
                        .ConfigureAwait(false);
                }
                return;
            case List<SelectableItemDisplayModel> availableEmployees:
                _availableEmployees = availableEmployees;
                return;
            default:
                // Any other data, including a false refresh flag, drops the filter. The next load
                // then recreates the default for the user's permissions.
                _currentEntryFilter = null!;
                break;
        }
    }

    /// <summary>
    /// Clears the visible state and the filter but keeps _timeClockDayEntries and _filterChanged.
    /// After a clear, a load inside the refresh interval can therefore return without rebuilding
    /// the list.
    /// </summary>
    protected override Task ClearModelData()
    {
        EntriesDisplayList.Clear();
        ShowSearchBar = false;
        SearchBarText = string.Empty;
        ShowNoMatchesFoundScreen = false;
        ShowNoEntriesScreen = false;
        _currentEntryFilter = null!;

        return Task.CompletedTask;
    }

    /// <summary>
    /// Rounds LoggedTime to a whole minute: a seconds part above 30 rounds up, and 30 or less
    /// rounds down. For example, 155,000 ms has a seconds part of 35, so 25,000 ms is added, giving
    /// 180,000. For 125,000 ms the seconds part is 5, so 5,000 ms is taken off, giving 120,000.
    /// </summary>
    private static long CalculateEntryTime(TimeClockEntry timeClockEntry)
    {
        var millisecondsToRoundUp = (timeClockEntry.LoggedTime / 1000 % 60) switch
        {
            > 30 => (60 - (timeClockEntry.LoggedTime / 1000 % 60)) * 1000,
            _ => -((timeClockEntry.LoggedTime / 1000 % 60) * 1000)
        };
        return Convert.ToInt64(timeClockEntry.LoggedTime + millisecondsToRoundUp);
    }

    /// <summary>
    /// Zero time shows the translated "ClockedIn" label instead of a duration. Whole days are
    /// folded into the hours, so 9,000,000 ms gives "2:30" and 90,000,000 ms gives "25:00".
    /// </summary>
    private static string FormatChevronTextTimeDuration(long milliseconds)
    {
        if (milliseconds == 0)
        {
            return GetTranslation("ClockedIn");
        }
        
        var timeSpan = TimeSpan.FromMilliseconds(milliseconds);
            
        var seconds = timeSpan.Seconds;
        var minutes = timeSpan.Minutes;
        minutes = seconds > 30 ? minutes + 1 : minutes;
        var hours = (timeSpan.Days * 24) + timeSpan.Hours;
        return $"{hours:D1}" + ":" + minutes.ToString("00");
    }
    
    /// <summary>
    /// Sums the day's rounded entry times for the group header. Seconds are dropped rather than
    /// rounded, and zero gives "0:00".
    /// </summary>
    private static string FormatSecondaryHeaderTimeDuration(long milliseconds)
    {
        if (milliseconds == 0)
        {
            return "0:00";
        }
        
        var timeSpan = TimeSpan.FromMilliseconds(milliseconds);
            
        var minutes = timeSpan.Minutes;
        var hours = (timeSpan.Days * 24) + timeSpan.Hours;
        return $"{hours:D1}" + ":" + minutes.ToString("00");
    }

    /// <summary>
    /// Times use a 12-hour clock with the leading zero trimmed, so 09:05 AM becomes "9:05 AM". An
    /// entry with no end time shows the translated "Current" label in place of the end.
    /// </summary>
    private static string FormatThirdLabelTimeSpan(DateTime? clockIn, DateTime? clockOut)
    {
        var clockInString = clockIn?.ToString("hh:mm tt").ToUpper().TrimStart('0') + " - ";
        var clockOutString = clockOut == null ?
            GetTranslation("Current", true, false) :
            clockOut.Value.ToString("hh:mm tt")
                .ToUpper().TrimStart('0');
            
        return clockInString + clockOutString;
    }

    private static string GetProjectString(TimeClockEntry timeClockEntry)
    {
        return timeClockEntry.ProjectName.IsBlank() ?
            GetTranslation("No Project") :
            timeClockEntry.ProjectName;
    }

    private async Task CancelSearchAsync()
    {
        SearchBarText = string.Empty;
            
        await Task.CompletedTask;
    }

    /// <summary>
    /// The format comes from the user's DateFormat enum description, with the given pattern as the
    /// fallback. The comparison with DateTime.Today compares the full value, so only a date at
    /// exactly midnight today gets the "Today" prefix.
    /// </summary>
    private string FormatPrimaryHeaderDay(DateTime? entryDate)
    {
        if (entryDate.IsNull())
            return string.Empty;

        var dateFormat = ContractorUserInfo.DateFormat.GetEnumDescription("ddd, MMM dd, yyyy");

        return !entryDate!.Equals(DateTime.Today) ?
            entryDate.Value.ToString(dateFormat) :
            GetTranslation("Today") + " " + entryDate.Value.ToString(dateFormat);
    }


    /// <summary>
    /// Needs _currentEntryFilter to be set, which LoadEntriesInternalAsync does before any
    /// rendering.
    /// </summary>
    private TimeEntryDisplayModel GetDisplayModel(
        TimeClockEntry entry,
        long entryTime,
        bool isEntrySynced)
    {
        var projectString = GetProjectString(entry);
        // When the filter is the signed-in user, the employee name would repeat on every row, so
        // only the project is shown. Other filters prefix the employee's name.
        var firstString = _currentEntryFilter.TypeId == UserData.UserId ?
            projectString :
            $"{entry.UserFirstName} {entry.UserLastName} - {projectString}";
        // The start–end range is shown only for entries whose hours are calculated or that are
        // still open. Other entries leave the third label empty.
        var thirdString = entry is null || entry.AreHoursCalculated || !entry.EndTime.HasValue ?
                            FormatThirdLabelTimeSpan(entry!.StartTime, entry.EndTime) : 
                            string.Empty;
        return new TimeEntryDisplayModel
        {
            FirstLabelText = firstString,
            SecondLabelText = entry.CostCodeName,
            ThirdLabelText = thirdString,
            ShowChevron = true,
            ChevronText = FormatChevronTextTimeDuration(entryTime),
            TimeEntryId = entry.TimeEntryId.GetValueOrDefault(),
            EntryGUID = entry.EntryGUID,
            StartTime = entry.StartTime,
            EndTime = entry.EndTime,
            IsSynced = isEntrySynced
        };
    }
    
    /// <summary>
    /// secondsBetweenLoads is the minimum age the data must reach before a server fetch; tab loads
    /// pass the client constant, while refresh and retry pass 1. Pull-to-refresh drives
    /// IsRefreshing and leaves IsBusy alone, so only one kind of spinner shows.
    /// </summary>
    private async Task LoadEntriesInternalAsync(int secondsBetweenLoads, bool fromPullToRefresh = false)
    {
        var canManageTimeClock = _permissionsHelper.Permissions?.CanManageTimeClock ?? false;

        // Users who can manage the time clock start on all entries (-2), and everyone else starts
        // on their own UserId.
        _currentEntryFilter ??= new SelectableItemDisplayModel
        {
            TypeId = canManageTimeClock ? -2 : UserData.UserId,
            IsSelected = true,
            GroupName = "1"
        };
        
        var needsToRefresh = NeedsToRefresh(TimeSpan.FromSeconds(secondsBetweenLoads));
        
        try
        {
            // Within the refresh interval the server is not called. A changed filter is applied to
            // the cached _timeClockDayEntries through the search, so a typed search stays applied;
            // otherwise nothing happens.
            if (!needsToRefresh)
            {
                if (!_filterChanged)
                {
                    return;
                }

                LogEvent("LoadingExistingTimeClockEntriesAfterNewFilterisApplied");
                await SearchEntriesAsync(SearchBarText);

                LoadCompleted = true;
                return;
            }

            if (fromPullToRefresh)
            {
                IsRefreshing = true;
            }
            else
            {
                IsBusy = true;
                LoadCompleted = false;
            }

            LogEvent("LoadingTimeClockEntriesPageFromServer");

            // Runs before the fetch so that ShowSearchBar is current when SearchEntriesAsync uses
            // it to decide on employee-name matching.
            await UpdateForManageTimeClock(canManageTimeClock);
            var today = DateTime.Today;
            // The range runs from 30 days before today's midnight to today's midnight. The empty
            // list is passed as the repository's third argument.
            var endDate = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0, DateTimeKind.Unspecified);
            var startDate = endDate.Subtract(TimeSpan.FromDays(30));

            _timeClockDayEntries = await _timeClockService.GetTimeClockDayEntries(
                startDate,
                endDate,
                []);

            // An offline load with no data returns without setting LastRefreshTime or
            // LoadCompleted, so the next load tries the server again.
            if (_timeClockDayEntries.IsNull() && IsAppOffline)
            {
                return;
            }

            await SearchEntriesAsync(SearchBarText);

            LastRefreshTime = DateTime.UtcNow;
            ShowErrorScreen = false;

            LoadCompleted = true;
        }
        catch (Exception exception)
        {
            // Errors go to the base ErrorHappened. The finally block still clears whichever
            // spinner this call started.
            ErrorHappened(exception);
        }
        finally
        {
            if (fromPullToRefresh)
            {
                IsRefreshing = false;
            }
            else
            {
                IsBusy = false;
            }
        }
    }

    private async Task LoadTabDataAsync()
    {
        await LoadEntriesInternalAsync(ClientConstants.NeedsToRefreshTimeInSeconds);
    }
    
    /// <summary>
    /// Taps are ignored while a load is running.
    /// </summary>
    private async Task NavigateToEntryDetailsAsync(TimeEntryDisplayModel selectedEntryModel)
    {
        if (IsBusy)
            return;

        var days = _timeClockDayEntries.EntryDayList;
        // Searches every day for the first entry whose server id or non-empty GUID matches the
        // tapped row. This finds entries that were created offline and do not have an id yet.
        var entry = days.Select(day =>
                day.EntryList.FirstOrDefault(e =>
                    (e.TimeEntryId.HasValue && e.TimeEntryId == selectedEntryModel.TimeEntryId)
                    || (e.EntryGUID != Guid.Empty && e.EntryGUID == selectedEntryModel.EntryGUID)))
            .FirstOrDefault(temp => temp != null);
        // Writes the row's start and end times back onto the cached entry before it is passed on.
        SetDateAndTimeFromDisplayModel(ref entry, selectedEntryModel);

        if (entry is null)
            return;
        
        LogEvent("NavigatingtoEntryDetailsPage", UserData.UserId.ToString(), entry.TimeEntryId.ToString()!);
        // The details page receives the entry, whether the search bar is visible, and whether the
        // entry has synced.
        await NavigationHelper.NavigateAsync<ITimeEntryDetailsPageViewModel>(
            Navigation,
            new Tuple<TimeClockEntry, bool, bool>(entry, ShowSearchBar, selectedEntryModel.IsSynced));
    }

    private async Task NavigateToFilterPageAsync()
    {
        LogEvent("NavigatingtoEntryFilterPage");

        // Marks as selected only the option matching the current filter, so the filter page opens
        // with that choice highlighted.
        if (_currentEntryFilter.IsAssigned())
            _activeUsers.ForEach(a => a.IsSelected = a.TypeId == _currentEntryFilter.TypeId);
        else
            _activeUsers.ForEach(a => a.IsSelected = false);

        await NavigationHelper.NavigateAsync<ITimeClockEntriesFilterPageViewModel>(Navigation, _activeUsers);
    }

    private async Task RefreshDataAsync()
    {
        await LoadEntriesInternalAsync(1, true);
    }

    private async Task RetryLoadingDataAsync()
    {
        HideBanner();
        await LoadEntriesInternalAsync(1); //We refresh the data
    }

    /// <summary>
    /// A blank search, or no cached data, renders all cached days, and the result counts as
    /// filtering only when the text is not blank. Otherwise an entry matches on its project, its
    /// cost code, or, when the search bar is shown, its employee name, all without regard to case.
    /// </summary>
    private async Task SearchEntriesAsync(string searchString)
    {
        var filteredTimeClockDayEntries = new TimeClockDayEntries();
        var filteredTimeClockDayEntriesList = new List<TimeClockDayEntry>();
        var filteredTimeClockEntryList = new List<TimeClockEntry>();

        if (searchString.IsBlank() ||
            _timeClockDayEntries.IsNull() ||
            _timeClockDayEntries.EntryDayList.IsEmpty())
        {
            await SetupScreenDisplay(_timeClockDayEntries, !searchString.IsBlank());
            return;
        }

        var noProject = GetTranslation("No Project");
        // A search that is part of the translated "No Project" text, such as "proj", also matches
        // entries with a blank project name.
        var isSearchingNoProject = noProject.ToLowerInvariant().Contains(searchString.ToLowerInvariant());

        foreach (var timeClockDayEntryList in _timeClockDayEntries.EntryDayList)
        {
            foreach (var entryDay in timeClockDayEntryList.EntryList)
            {
                var employeeName = (entryDay.UserFirstName + " " + entryDay.UserLastName).ToLowerInvariant();
                var isInNoProject = entryDay.ProjectName.IsBlank() & isSearchingNoProject;
                var isInProject = entryDay.ProjectName?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true;
                var isInCostCode = entryDay.CostCodeName.Contains(searchString, StringComparison.OrdinalIgnoreCase);
                var isInEmployee = ShowSearchBar && employeeName.Contains(searchString, StringComparison.OrdinalIgnoreCase);
                
                if (isInNoProject || isInProject || isInCostCode || isInEmployee)
                {
                    filteredTimeClockEntryList.Add(entryDay);
                }
            }
            if (!filteredTimeClockEntryList.Any())
            {
                continue;
            }
            
                
            // The day total is copied from the unfiltered day, but SetupScreenDisplay recalculates
            // header totals from the rows it keeps.
            filteredTimeClockDayEntriesList.Add(new TimeClockDayEntry
            {
                EntryDate = timeClockDayEntryList.EntryDate,
                EntryList = filteredTimeClockEntryList.ToList(),
                TimeTotalInMilliseconds = timeClockDayEntryList.TimeTotalInMilliseconds
            });
            
            // ToList above copied the matches, so the shared buffer can be cleared for the next
            // day.
            filteredTimeClockEntryList.Clear();
        }
                
        filteredTimeClockDayEntries.EntryDayList.AddRange(filteredTimeClockDayEntriesList);
            
        await SetupScreenDisplay(filteredTimeClockDayEntries, true);
    }

    /// <summary>
    /// Applies the employee filter on top of the search result and builds one group per day that
    /// has rows left.
    /// </summary>
    private async Task SetupScreenDisplay(TimeClockDayEntries timeClockDayEntries, bool isFiltering)
    {
        if (timeClockDayEntries is null || timeClockDayEntries.EntryDayList.IsEmpty())
        {
            EntriesDisplayList.Clear();
            // With nothing loaded at all, the empty-state flags keep their previous values rather
            // than showing a message.
            if (!_timeClockDayEntries.IsNull())
            {
                ShowNoMatchesFoundScreen = isFiltering;
                ShowNoEntriesScreen = !isFiltering;
            }
            return;
        }

        var entriesDisplayList = new List<Grouping<StringGroupModel, TimeEntryDisplayModel>>();
        var currentFilterIsAllEntries = _currentEntryFilter?.TypeId == -2;

        // Fetched once for each render and shared by every IsTimeEntrySynced call below.
        var timeClockQueueMessages = await _timeClockService.GetSavedTimeClockQueuedMessages();

        foreach (var day in timeClockDayEntries.EntryDayList)
        {
            long loggedTime = 0;
            var threeRowDisplayModelList = new List<TimeEntryDisplayModel>();
            
            foreach (var entry in day.EntryList)
            {
                var currentFilterMatchesEntryUserId = _currentEntryFilter?.TypeId == entry.UserId;
                if (!currentFilterIsAllEntries && !currentFilterMatchesEntryUserId)
                {
                    continue;
                }

                var entryTime = CalculateEntryTime(entry);
                var isEntrySynced = await _timeClockService.IsTimeEntrySynced(entry, timeClockQueueMessages);

                var defaultThreeRowDisplayModel = GetDisplayModel(entry, entryTime, isEntrySynced);
                
                threeRowDisplayModelList.Add(defaultThreeRowDisplayModel);
                
                // The header total adds up the minute-rounded entry times of the rows shown, not
                // the day's stored total.
                loggedTime += entryTime;
            }

            if (threeRowDisplayModelList.Count <= 0)
            {
                continue;
            }
            
            var groupModel = new StringGroupModel(FormatPrimaryHeaderDay(day.EntryDate),
                    FormatSecondaryHeaderTimeDuration(loggedTime));

            var groupedThreeRowDisplayModel = new Grouping<StringGroupModel, TimeEntryDisplayModel>(
                groupModel,
                threeRowDisplayModelList);

            entriesDisplayList.Add(groupedThreeRowDisplayModel);
        }

        _filterChanged = false;

        // Replaces the whole list in one call instead of adding the groups one by one.
        EntriesDisplayList.ReplaceRange(entriesDisplayList);
        // The two empty screens are exclusive: a search that finds nothing shows the no-matches
        // screen, and an empty list without a search shows the no-entries screen.
        ShowNoMatchesFoundScreen = isFiltering && EntriesDisplayList.Count == 0;
        ShowNoEntriesScreen = !isFiltering && EntriesDisplayList.Count == 0;

        await Task.CompletedTask;
    }

    /// <summary>
    /// The first two options are fixed, followed by the received employees. A null user gives
    /// "MyEntries" a TypeId of 0.
    /// </summary>
    private void UpdateActiveUsers(UserData currentUser)
    {
        _activeUsers.Clear();
        _activeUsers.Add(new SelectableItemDisplayModel
        {
            GroupName = "1", IsSelected = false, Description = GetTranslation("MyEntries"), TypeId = currentUser?.UserId ?? 0
        });

        // -2 is used to define an entry filter for "All Entries", all other indexes are for actual employees.
        _activeUsers.Add(new SelectableItemDisplayModel
        {
            GroupName = "1", IsSelected = false, Description = GetTranslation("AllTeamMembers"), TypeId = -2
        });

        _activeUsers.AddRange(_availableEmployees);
    }

    private async Task UpdateForManageTimeClock(bool canManageTimeClock)
    {
        if (canManageTimeClock)
        {
            ShowSearchBar = true;
            UpdateActiveUsers(UserData);
        }
        else
        {
            ShowSearchBar = false;
            // Sets the backing field directly, so no property change notification is raised for
            // the cleared text.
            _searchBarText = string.Empty;
        }
        await Task.CompletedTask;
    }

    private async Task UpdateSearchUIAsync(bool isFocused)
    {
        if (isFocused)
        {
            LogEvent("UserStartsSearchingHisEntries");
        }

        await Task.CompletedTask;
    }
    
    /// <summary>
    /// The returned task is not awaited. UpdateForManageTimeClock contains no real awaits before
    /// its end, so its work is done by the time the call returns.
    /// </summary>
    private void PermissionsChanged(PermissionsHelper sender, UserPermissions permissions)
    {
        var isAbleToManageTimeClock = permissions?.CanManageTimeClock ?? false;
        UpdateForManageTimeClock(isAbleToManageTimeClock)
            .ConfigureAwait(false);
    }
    
    /// <summary>
    /// Recalculates LoggedTime only when an end time exists. For example, a start of 8:00 and an
    /// end of 9:30 gives 5,400,000 ms. An open entry keeps its previous LoggedTime.
    /// </summary>
    private void SetDateAndTimeFromDisplayModel(ref TimeClockEntry entry, TimeEntryDisplayModel selectedEntryModel)
    {
        if (entry is null)
            return;

        entry.StartTime = selectedEntryModel.StartTime;
        entry.EndTime = selectedEntryModel.EndTime;
        if (entry.EndTime is not null)
            entry.LoggedTime = (entry.EndTime - entry.StartTime)?.TotalMilliseconds.ToInt();
    }

    #endregion
}
