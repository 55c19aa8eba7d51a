/*
 * Drives a page that adds or edits one time clock entry. The opening page passes a tuple of the
 * entry, a manage-permission flag and an is-new flag through TransferredData, which seeds the
 * clock-in, clock-out and total-hours fields; the lists of selectable items arrive separately
 * through ReceiveData. Choosing an employee, project, activity or entry type opens a selection
 * page, and its result comes back through ReceiveData into SetPickerDisplay, which writes it onto
 * the held entry. The time pickers keep clock-in, clock-out and total hours consistent and track
 * the logged time in milliseconds. Saving validates the entry locally, copies the display fields
 * back into it, sends it to the time clock service with one confirmed retry that allows overlaps,
 * then refetches the entry and notifies the other time clock view models before leaving the page.
 */
using System.Collections.Generic;
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.TimeClock;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.TimeClock;
using SyreRa.Core.Entities.Responses.TimeClock;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.TimeClock;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DisplayConversion;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.MainTabs.TimeClock;

public class AddEditTimeEntryPageViewModel : NavigatingViewModel, IAddEditTimeEntryPageViewModel, INavigatingViewModel
{
    private readonly IDateTimeHelper _dateTimeHelper;
    private readonly ITimeClockHelper _timeClockHelper;
    private readonly ITimeClockService _timeClockService;
    private readonly ITimeClockRepository _timeClockRepository;
    private readonly IValidationHelper _validationHelper;
    private bool _canManageTimeClock;
    private bool _isFromAddNewEntry;
    private bool _isTotalHoursNegative;
    private bool _isUserInDifferentTimeZone;
    /// <summary>
    /// Times of day shown in the pickers. Each holds hours and minutes only, with no date, and null
    /// means the picker is empty.
    /// </summary>
    private TimeSpan? _clockOutDisplay;
    private TimeSpan? _clockInDisplay;
    private TimeSpan? _totalHoursDisplay;
    /// <summary>
    /// The entry being edited. It is set from TransferredData and changed in place by the pickers
    /// and by UpdateLocalCurrentEntry, then replaced with the server copy after a successful save.
    /// </summary>
    private TimeClockEntry _currentEntry;
    /// <summary>
    /// Supplies the GMT offset and DST flag that IsEntryInDifferentTimeZone compares against the
    /// signed-in user's values.
    /// </summary>
    private TimeClockUser _currentEntryEmployee;
    private DateTime? _entryDate;
    /// <summary>
    /// Logged duration in milliseconds. It comes from a clock-in/clock-out pair or from the
    /// total-hours picker, and it is copied to the entry's LoggedTime on save. The value 0 or null
    /// fails validation unless a live entry is being edited.
    /// </summary>
    private int? _loggedTime;
    private string _reasonForChange;
    private string _selectedActivityName;
    private string _selectedProjectName;
    private string _note;
    private string _selectedEntryTypeName;
    private string _selectedEmployeeName;
    /// <summary>
    /// Lists of available employees, activities, entry types and projects, filled by ReceiveData.
    /// Every lookup into it uses "?." so that nothing fails before the lists arrive.
    /// </summary>
    private TimeClockSelectablesDataTransfer _selectableItems;
    private bool _isClockOutFieldEnabled;

    public AddEditTimeEntryPageViewModel(ITimeClockService timeClockService,
        IDateTimeHelper dateTimeHelper,
        ITimeClockHelper timeclockHelper,
        IValidationHelper validationHelper,
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService,
        IUserDataHelper userData,
        INavigationHelper navigationHelper,
        ITimeClockRepository timeClockRepository) : base(analyticsService, dialogService, userData, navigationHelper)
    {
        _timeClockService = timeClockService;
        _dateTimeHelper = dateTimeHelper;
        _timeClockHelper = timeclockHelper;
        _validationHelper = validationHelper;
        _timeClockRepository = timeClockRepository;
        // Each picker command sends its TimeSpan? to the matching update method.
        // UpdateTimeClockEntry always starts with overlaps disallowed, and the method calls itself
        // with true only after the user confirms.
        Load = BaseCommand.FromTask(async ()
            => await LoadDataAsync());
        NavigateToSelectablePage = BaseCommand.FromTask(async s
            => await NavigateToSelectablePageAsync(s));
        UpdateTimeClockEntry = BaseCommand.FromTask(async _
            => await UpdateTimeClockEntryAsync(false));
        ClockInValueSelected = BaseCommand.FromTask<TimeSpan?>(async e
            => await UpdateTimeDisplayValuesAsync(true, e));
        ClockOutValueSelected = BaseCommand.FromTask<TimeSpan?>(async e
            => await UpdateTimeDisplayValuesAsync(false, e));
        TotalHoursValueSelected = BaseCommand.FromTask<TimeSpan?>(async e
            => await UpdateDisplayValuesFromLoggedTimeAsync(e));
        LocalStorageDocuments = new List<string>();
    }

    public override object TransferredData
    {
        set
        {
            // The cast throws InvalidCastException unless the caller passes exactly
            // Tuple<TimeClockEntry, bool, bool>, in the order entry, can-manage flag, is-new flag.
            // The save path builds the same shape when it moves on to the details page.
            var transferredData = (Tuple<TimeClockEntry, bool, bool>)value;
            _currentEntry = transferredData.Item1;
            // CanManageTimeClock must be set before InitializeUIFieldsAsync runs, because
            // UpdateCurrentEmployeeLocalVariable reads it to choose where the employee's time zone
            // comes from.
            CanManageTimeClock = transferredData.Item2;
            _isFromAddNewEntry = transferredData.Item3;
            // The reason-for-change field is shown only when an existing entry is being edited,
            // not when a new one is added.
            IsReasonForChangeVisible = !_isFromAddNewEntry;
            EntryDate = _currentEntry.StartTime;
            InitializeUIFieldsAsync().ConfigureAwait(false);
        }
    }

    public bool CanManageTimeClock
    {
        get => _canManageTimeClock;
        set => SetProperty(ref _canManageTimeClock, value);
    }

    public TimeSpan? ClockInDisplay
    {
        get => _clockInDisplay;
        set
        {
            SetProperty(ref _clockInDisplay, value);
        }
    }

    public ICommand ClockInValueSelected { get; }

    public TimeSpan? ClockOutDisplay
    {
        get => _clockOutDisplay;
        set
        {
            SetProperty(ref _clockOutDisplay, value);
        }
    }

    public ICommand ClockOutValueSelected { get; }

    /// <summary>
    /// Uses the description of the contractor's date format enum, and falls back to the fixed
    /// pattern when no contractor info is present.
    /// </summary>
    public string DateFormat => ContractorUserInfo?.DateFormat
        .GetEnumDescription() ?? "ddd, MMM dd, yyyy";

    public DateTime? EntryDate
    {
        get => _entryDate;
        set
        {
            SetProperty(ref _entryDate, value);
        }
    }

    public bool IsReasonForChangeVisible { get; set; }

    public bool IsTimeZoneWarningVisible
    {
        get => _isUserInDifferentTimeZone;
        set => SetProperty(ref _isUserInDifferentTimeZone, value);
    }

    public bool IsTotalHoursNegative
    {
        get => _isTotalHoursNegative;
        set => SetProperty(ref _isTotalHoursNegative, value);
    }

    public ICommand NavigateToSelectablePage { get; }

    public string Note
    {
        get => _note;
        set => SetProperty(ref _note, value);
    }

    public string ReasonForChange
    {
        get => _reasonForChange;
        set => SetProperty(ref _reasonForChange, value);
    }

    public string SelectedActivityName
    {
        get => _selectedActivityName;
        set => SetProperty(ref _selectedActivityName, value);
    }

    public string SelectedEmployeeName
    {
        get => _selectedEmployeeName;
        set => SetProperty(ref _selectedEmployeeName, value);
    }

    public string SelectedEntryTypeName
    {
        get => _selectedEntryTypeName;
        set => SetProperty(ref _selectedEntryTypeName, value);
    }

    public string SelectedProjectName
    {
        get => _selectedProjectName;
        set => SetProperty(ref _selectedProjectName, value);
    }

    public TimeSpan? TotalHoursDisplay
    {
        get => _totalHoursDisplay;
        set
        {
            SetProperty(ref _totalHoursDisplay, value);
        }
    }

    public ICommand TotalHoursValueSelected { get; }

    /// <summary>
    /// Set to true when the entry has no end time, meaning it is still clocked in. In that case
    /// validation does not require a logged time.
    /// </summary>
    public bool IsEditingLiveEntry
    {
        get => _isClockOutFieldEnabled;
        set => SetProperty(ref _isClockOutFieldEnabled, value);
    }

    public ICommand UpdateTimeClockEntry { get; }

    /// <summary>
    /// Explicit interface implementation that forwards to the base IsBusy, so code holding an
    /// INavigatingViewModel reads and sets the same flag.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => base.IsBusy;
        set => base.IsBusy = value;
    }

    public override void ReceiveData<T>(object dataToReceive)
    {
        // Selection results are applied only when the sender type is the selectable-items page and
        // the payload is the (item type, selected item) tuple. The selectables check below is
        // independent, so it also runs for any sender.
        if (typeof(T) == typeof(ITimeClockSelectableItemsPageViewModel)
            && dataToReceive is Tuple<TimeClockSelectableItemType, SelectableItemDisplayModel> timeClockSelectableData)
        {
            SetPickerDisplay(timeClockSelectableData.Item1, timeClockSelectableData.Item2);
        }

        if (dataToReceive is TimeClockSelectablesDataTransfer selectables)
        {
            _selectableItems = selectables;
        }
    }

    /// <summary>
    /// Resets only the time fields, the date, the manage flag and the entry. The selected names,
    /// the note, the reason and the logged time keep their values until the next TransferredData
    /// call reinitializes them.
    /// </summary>
    protected override Task ClearModelData()
    {
        ClockOutDisplay = null;
        ClockInDisplay = null;
        EntryDate = null;
        CanManageTimeClock = false;
        TotalHoursDisplay = null;
        _currentEntry = null;

        return Task.CompletedTask;
    }

    /// <summary>
    /// Keeps only the hour and minute, so the date and the seconds are dropped. For example,
    /// 14:37:52 on any day becomes 14:37:00.
    /// </summary>
    private TimeSpan? ConvertDateTimeToTimeSpan(DateTime? dateTime)
        => dateTime != null ? new TimeSpan(dateTime.Value.Hour, dateTime.Value.Minute, 0) : null;

    private async Task DisplayErrorMessage(ValidationErrorModel validationError)
        => await DisplayMessage(validationError.Title, validationError.Content);

    /// <summary>
    /// Rebuilds the time fields for the current entry. A new entry stops after the common resets,
    /// and a live entry (no end time) shows only clock-in. A completed entry shows both times when
    /// its hours were calculated, and in every completed case it sets total hours from the stored
    /// start and end.
    /// </summary>
    private async Task InitializeUIFieldsAsync()
    {
        ClockOutDisplay = null;
        ClockInDisplay = null;
        ReasonForChange = string.Empty;
        Note = _currentEntry.Note;
        // DateTime.Today is midnight, so its TimeOfDay is zero and total hours start at 0:00.
        TotalHoursDisplay = DateTime.Today.TimeOfDay;
        _loggedTime = 0;
        // Must run after _currentEntry is set, because the managed path looks up the employee by
        // the entry's UserId.
        UpdateCurrentEmployeeLocalVariable();
        IsEditingLiveEntry = false;

        if (_isFromAddNewEntry)
        {
            return;
        }

        if (_currentEntry.EndTime.IsNull())
        {
            IsEditingLiveEntry = true;

            // The user-local times are preferred for display, and the raw StartTime is used only
            // when no local value exists.
            if (_currentEntry.UserLocalStartTime.HasValue)
            {
                ClockInDisplay = ConvertDateTimeToTimeSpan(_currentEntry.UserLocalStartTime);
            }
            else if (_currentEntry.StartTime.HasValue)
            {
                ClockInDisplay = ConvertDateTimeToTimeSpan(_currentEntry.StartTime);
            }

            return;
        }

        // When the hours were not calculated from clock times, the clock pickers stay empty and
        // only the total hours are shown.
        if (_currentEntry.AreHoursCalculated)
        {
            if (_currentEntry.UserLocalStartTime.HasValue)
            {
                ClockInDisplay = ConvertDateTimeToTimeSpan(_currentEntry.UserLocalStartTime);
            }
            else if (_currentEntry.StartTime.HasValue)
            {
                ClockInDisplay = ConvertDateTimeToTimeSpan(_currentEntry.StartTime);
            }

            if (_currentEntry.UserLocalEndTime.HasValue)
            {
                ClockOutDisplay = ConvertDateTimeToTimeSpan(_currentEntry.UserLocalEndTime);
            }
            else if (_currentEntry.EndTime.HasValue)
            {
                ClockOutDisplay = ConvertDateTimeToTimeSpan(_currentEntry.EndTime);
            }
        }

        _loggedTime = _currentEntry.LoggedTime;

        // Total hours are computed from the raw StartTime and EndTime, not the local ones. A
        // missing value becomes DateTime.MinValue, so a null StartTime with a real EndTime spans a
        // very large range.
        var totalHoursDisplayValueToSet = _dateTimeHelper.GetTimeClockFormattedHoursAndMinutesTimeSpan(_currentEntry.StartTime ?? DateTime.MinValue, _currentEntry.EndTime ?? DateTime.MinValue);
        // A result of exactly one day is clamped to 23:59 so that it fits a time-of-day picker.
        // Results of other lengths are used unchanged.
        TotalHoursDisplay = totalHoursDisplayValueToSet.Days == 1 ? new TimeSpan(23, 59, 0) : totalHoursDisplayValueToSet;
        await Task.CompletedTask;
    }

    /// <summary>
    /// A null employee makes both sides of the comparison differ unless the user's own values are
    /// also null, so a lookup that found no employee usually shows the warning.
    /// </summary>
    private bool IsEntryInDifferentTimeZone()
        => (_currentEntryEmployee?.GMTOffset != UserInfo.GMTOffset
            || _currentEntryEmployee?.ObservesDST != UserInfo.ObservesDST);

    private async Task LoadDataAsync()
    {
        // LoadCompleted becomes true only after UpdateUIFieldsAsync finishes without throwing, and
        // IsBusy is always cleared in finally.
        IsBusy = true;
        LoadCompleted = false;

        try
        {
            await UpdateUIFieldsAsync();
            LoadCompleted = true;
            LogEvent("Loaded Time Clock Entry Page");
        }
        catch (Exception ex)
        {
            ErrorHappened(ex);
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async Task NavigateToSelectablePageAsync(object obj)
    {
        // The command parameter is turned into a string and parsed as an enum name. A value that
        // does not match a TimeClockSelectableItemType member makes Enum.Parse throw.
        var timeClockSelectableItemType = (TimeClockSelectableItemType)Enum.Parse
            (typeof(TimeClockSelectableItemType), $"{obj}");

        var timeClockSelectableItemsInfoTransfer = new TimeClockSelectableItemDataTransfer(true)
        {
            TimeClockSelectableItemType = timeClockSelectableItemType
        };

        // Preselects the item that matches the entry's current id so the selection page can
        // highlight it. If no project matches, a "No Project" item with TypeId -1 is used, and any
        // other item type keeps the value the transfer already holds.
        timeClockSelectableItemsInfoTransfer.SelectedItem = timeClockSelectableItemType switch
        {
            TimeClockSelectableItemType.Employee => _selectableItems?.AvailableEmployees.FirstOrDefault(i => i.TypeId == _currentEntry.UserId),
            TimeClockSelectableItemType.Activity => _selectableItems?.AvailableActivities.FirstOrDefault(i => i.TypeId == _currentEntry.CostCodeId),
            TimeClockSelectableItemType.EntryType => _selectableItems?.AvailableEntryTypes.FirstOrDefault(i => i.TypeId == _currentEntry.ContractorTimeEntryTypeId),
            TimeClockSelectableItemType.Project => _selectableItems?.AvailableProjects.FirstOrDefault(i => i.TypeId == _currentEntry.ProjectId)
                                                   ?? new SelectableItemDisplayModel
                                                   {
                                                       Description = "No Project",
                                                       TypeId = -1
                                                   },
            _ => timeClockSelectableItemsInfoTransfer.SelectedItem
        };

        await NavigationHelper.NavigateAsync
        <ITimeClockSelectableItemsPageViewModel>
            (Navigation, timeClockSelectableItemsInfoTransfer);
    }

    /// <summary>
    /// Writes the chosen item onto _currentEntry. For project, activity and entry type it also
    /// records whether the id actually changed; choosing an employee never counts as a change and
    /// only updates the name, the id and the time zone source.
    /// </summary>
    private void SetPickerDisplay(TimeClockSelectableItemType itemType, SelectableItemDisplayModel selectedItem)
    {
        var hasEntryChanged = false;

        switch (itemType)
        {
            case TimeClockSelectableItemType.Employee:
                _currentEntry.UserFirstName = selectedItem.Description;
                _currentEntry.UserLastName = string.Empty;
                _currentEntry.UserId = selectedItem.TypeId;
                UpdateCurrentEmployeeLocalVariable();
                break;

            case TimeClockSelectableItemType.Project:
                // The id -1 is the "No Project" choice built in NavigateToSelectablePageAsync, so
                // the fixed label is stored instead of the item's description.
                _currentEntry.ProjectName = selectedItem.TypeId == -1 ? "No Project" : selectedItem.Description;
                // The comparison must come before ProjectId is overwritten on the next line, or
                // the change would never be detected.
                hasEntryChanged = _currentEntry.ProjectId != selectedItem.TypeId;
                _currentEntry.ProjectId = selectedItem.TypeId;
                break;

            case TimeClockSelectableItemType.Activity:
                _currentEntry.CostCodeName = selectedItem.Description;
                hasEntryChanged = _currentEntry.CostCodeId != selectedItem.TypeId;
                _currentEntry.CostCodeId = selectedItem.TypeId;
                break;

            case TimeClockSelectableItemType.EntryType:
                _currentEntry.ContractorTimeEntryTypeName = selectedItem.Description;
                hasEntryChanged = _currentEntry.ContractorTimeEntryTypeId != selectedItem.TypeId;
                _currentEntry.ContractorTimeEntryTypeId = selectedItem.TypeId;
                break;
        }

        if (hasEntryChanged)
        {
            // Reruns LoadDataAsync so the displayed names and the time zone warning reflect the
            // new ids.
            Load.Execute(null);
        }

        // The selection is forwarded to the new-time-clock view model only when an id changed or
        // when this page is adding a new entry.
        if (!hasEntryChanged && !_isFromAddNewEntry) return;
        var itemSelectResult = new Tuple<TimeClockSelectableItemType, SelectableItemDisplayModel>(itemType, selectedItem);
        NavigationHelper.SendDataToModel<IAddEditTimeEntryPageViewModel, INewTimeClockViewModel>(itemSelectResult);
    }

    private void UpdateCurrentEmployeeLocalVariable()
    {
        if (CanManageTimeClock)
        {
            _currentEntryEmployee = _timeClockHelper.AvailableEmployeesWithTimeZone
                .FirstOrDefault(user => user.ItemId == _currentEntry.UserId) ?? _currentEntryEmployee;
            return;
        }

        _currentEntryEmployee = new TimeClockUser
        {
            GMTOffset = UserInfo.GMTOffset,
            ObservesDST = UserInfo.ObservesDST
        };
    }

    /// <summary>
    /// Choosing total hours directly switches the entry to duration mode. Both clock pickers are
    /// cleared, and the logged time becomes the span in milliseconds; for example, 7:30 gives
    /// 27,000,000. When the picker is cleared, the previous _loggedTime is kept.
    /// </summary>
    private async Task UpdateDisplayValuesFromLoggedTimeAsync(TimeSpan? selectedValue)
    {
        TotalHoursDisplay = selectedValue;
        IsTotalHoursNegative = false;
        ClockInDisplay = null;
        ClockOutDisplay = null;

        if (TotalHoursDisplay != null)
        {
            _loggedTime = (int)TotalHoursDisplay.Value.TotalMilliseconds;
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Copies the display fields back onto _currentEntry just before the save. Nothing happens when
    /// no date is set, but ValidateTimeEntryAsync rejects that case before this method is called.
    /// </summary>
    private void UpdateLocalCurrentEntry()
    {
        if (EntryDate == null)
        {
            return;
        }

        var entryDate = EntryDate.Value.ToSpecificDateTimeKind(DateTimeKind.Unspecified);
        // Both flags start from whether the chosen date differs from the stored StartTime. When
        // they match, the picker times are then compared with the stored times below.
        var hasClockInTimeBeenUpdated = EntryDate != _currentEntry.StartTime;
        var hasClockOutTimeBeenUpdated = EntryDate != _currentEntry.StartTime;

        if (!hasClockInTimeBeenUpdated)
        {
            // Compares minutes since midnight. For example, a picker value of 08:30 gives 510, and
            // a stored 08:30:45 also gives 510, so the entry counts as unchanged and its seconds
            // are kept.
            hasClockInTimeBeenUpdated = ClockInDisplay != null && _currentEntry.StartTime != null
                ? (int)ClockInDisplay.Value.TotalMinutes != (int)(_currentEntry.StartTime.Value - _currentEntry.StartTime.Value.Date).TotalMinutes
                : false;
        }

        if (!hasClockOutTimeBeenUpdated)
        {
            // If there was no stored end time, any picked clock-out time counts as an update.
            hasClockOutTimeBeenUpdated = ClockOutDisplay != null && _currentEntry.EndTime != null
                ? (int)ClockOutDisplay.Value.TotalMinutes != (int)(_currentEntry.EndTime.Value - _currentEntry.EndTime.Value.Date).TotalMinutes
                : ClockOutDisplay != null;
        }

        // Any negative project id is normalized to -1, the same id used by the "No Project"
        // choice.
        _currentEntry.ProjectId = _currentEntry.ProjectId < 0 ? -1 : _currentEntry.ProjectId;
        // With no clock-in, the start becomes midnight of the entry date. An unchanged clock-in
        // keeps the stored start. Otherwise the start is the entry date plus the picked time, for
        // example the 5th plus 08:15 gives the 5th at 08:15.
        _currentEntry.StartTime =
            ClockInDisplay == null
            ? entryDate.Date
            : !hasClockInTimeBeenUpdated
            ? _currentEntry.StartTime
            : entryDate.Date.Add(ClockInDisplay.Value);
        // With no clock-out the end is cleared, so the entry stays open or is stored by duration
        // only.
        _currentEntry.EndTime =
            ClockOutDisplay == null
            ? null
            : !hasClockOutTimeBeenUpdated
            ? _currentEntry.EndTime
            : entryDate.Date.Add(ClockOutDisplay.Value);
        // Hours count as calculated only when both clock times are present. In every other case
        // the saved LoggedTime carries the duration.
        _currentEntry.AreHoursCalculated = ClockInDisplay != null && ClockOutDisplay != null;
        _currentEntry.LoggedTime = _loggedTime;
        _currentEntry.Note = Note;
    }
    private async Task UpdateTimeClockEntryAsync(bool shouldOverlapTimeEntries)
    {
        IsBusy = true;
        // This generic error is shown if the save throws or if the refetched entry is missing. Its
        // content is replaced by the server's messages when validation fails.
        var validationError = new ValidationErrorModel
        {
            Title = GetTranslation("Oops_Error_Title"),
            Content = GetTranslation("ErrorCodeTC-2001")
        };
        try
        {
            // Local validation shows its own dialog, so a false result simply ends the save.
            // IsBusy is still cleared in finally.
            if (!await ValidateTimeEntryAsync())
            {
                return;
            }

            UpdateLocalCurrentEntry();

            var operationResult = await _timeClockService.UpdateTimeClockEntry(_currentEntry, ReasonForChange, shouldOverlapTimeEntries);
            if (operationResult.ValidationError)
            {
                // The overlap prompt appears only when overlap is the single error and overlapping
                // was not yet allowed. Agreeing repeats the whole save with true, so validation
                // and the copy to the entry run again.
                if (operationResult.ValidationErrorList.Count == 1
                    && operationResult.ValidationErrorList.Contains((int)ValidationErrors.AttemptToUpdateEntryToOverlapWithOtherExistingEntries)
                    && !shouldOverlapTimeEntries)
                {
                    // IsBusy is cleared before the confirm dialog so the user can answer it. The
                    // nested call sets it again and clears it in its own finally.
                    IsBusy = false;
                    var shouldOverlapOtherEntries = await ConfirmAsync(GetTranslation("Adjust_Other_Entries_Title") + "?", GetTranslation("Adjust_Other_Entries_Body"), GetTranslation("Yes"), GetTranslation("No"));
                    if (!shouldOverlapOtherEntries)
                    {
                        return;
                    }

                    await UpdateTimeClockEntryAsync(true);
                }
                else
                {
                    if (operationResult.ValidationErrorList.Contains((int)ValidationErrors.EmployeeTimeEntryOverlapsWithExistingEntries))
                    {
                        LogEvent("TimeClockFutureOverlappingEntryExists");
                    }

                    var errorString = _validationHelper.GetTimeClockErroMessages(operationResult.ValidationErrorList?.ToList());
                    validationError.Content = errorString;
                    await DisplayErrorMessage(validationError);
                    // When the server rejects the entry because only existing entries can be
                    // edited, the three time clock view models are told to refresh, and the page
                    // is popped after the message is shown.
                    if (operationResult.ValidationErrorList.Contains((int)ValidationErrors.CanOnlyEditExistingEntries))
                    {
                        NavigationHelper.SendDataToModel<IAddEditTimeEntryPageViewModel, ITimeClockEntriesViewModel>(true);
                        NavigationHelper.SendDataToModel<IAddEditTimeEntryPageViewModel, INewTimeClockViewModel>(true);
                        NavigationHelper.SendDataToModel<IAddEditTimeEntryPageViewModel, ITimeEntryDetailsPageViewModel>(true);

                        await NavigationHelper.PopAsync(Navigation, false);
                    }

                    return;
                }
            }
            else
            {
                // The service returns the saved entry's id, which is then used to fetch the full
                // entry. A null id becomes the default value 0 for that lookup.
                _currentEntry.TimeEntryId = operationResult.ItemId;

                var updatedTimeClockEntry = await _timeClockRepository.GetTimeClockEntryDetails(_currentEntry.TimeEntryId.GetValueOrDefault());
                _currentEntry = updatedTimeClockEntry;

                if (_currentEntry == null)
                {
                    await DisplayErrorMessage(validationError);
                    return;
                }


                LogEvent("Update Time Clock Entry", UserData.UserId.ToString(), _currentEntry?.TimeEntryId.ToString());

                IsTimeZoneWarningVisible = false;
                NavigationHelper.SendDataToModel<IAddEditTimeEntryPageViewModel, ITimeClockEntriesViewModel>(true);
                NavigationHelper.SendDataToModel<IAddEditTimeEntryPageViewModel, INewTimeClockViewModel>(true);

                // A new entry moves on to its details page and replaces this page, passing the
                // same tuple shape that TransferredData expects, with the is-new flag true. An
                // edited entry sends the refreshed entry to the details page and pops back to it.
                if (_isFromAddNewEntry)
                {
                    await NavigationHelper.NavigateAndRemovePreviousAsync
                        <ITimeEntryDetailsPageViewModel>(Navigation, new Tuple<TimeClockEntry, bool, bool>(_currentEntry, CanManageTimeClock, true));
                }
                else
                {
                    NavigationHelper.SendDataToModel<IAddEditTimeEntryPageViewModel, ITimeEntryDetailsPageViewModel>(_currentEntry);
                    await NavigationHelper.PopAsync(Navigation, false);
                }
            }
        }
        catch (Exception ex)
        {
            ErrorHappened(ex);
            // ShowErrorScreen is reset after ErrorHappened runs, and the generic TC-2001 message
            // is shown as a dialog.
            ShowErrorScreen = false;
            await DisplayErrorMessage(validationError);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Applies a picked clock-in or clock-out time and recomputes total hours. Until both times are
    /// present, the total is cleared and the logged time is 0.
    /// </summary>
    private async Task UpdateTimeDisplayValuesAsync(bool isFromClockIn, TimeSpan? selectedValue)
    {
        if (isFromClockIn)
        {
            ClockInDisplay = selectedValue;
        }
        else
        {
            ClockOutDisplay = selectedValue;
        }

        if (ClockInDisplay == null || ClockOutDisplay == null)
        {
            TotalHoursDisplay = null;
            _loggedTime = 0;
            return;
        }

        // Both times are placed on today's date, so a shift that crosses midnight cannot be
        // expressed. For example, in 22:00 and out 06:00 gives a negative span and is rejected.
        var startTime = DateTime.Today.Add(ClockInDisplay.Value);
        var endTime = DateTime.Today.Add(ClockOutDisplay.Value);

        // A zero or negative span clears only the picker the user just changed, keeps the other
        // one, and turns on the negative-hours flag.
        if (endTime.Subtract(startTime).TotalMinutes <= 0)
        {
            //Invalid entry
            _loggedTime = 0;
            TotalHoursDisplay = null;

            if (isFromClockIn)
            {
                ClockInDisplay = null;
            }
            else
            {
                ClockOutDisplay = null;
            }

            IsTotalHoursNegative = true;
            return;
        }

        IsTotalHoursNegative = false;

        // For example, 08:00 to 16:30 gives 30,600,000 ms of logged time.
        _loggedTime = (int)endTime.Subtract(startTime).TotalMilliseconds;
        TotalHoursDisplay = _dateTimeHelper.GetTimeClockFormattedHoursAndMinutesTimeSpan(startTime, endTime);
        await Task.CompletedTask;
    }

    private async Task UpdateUIFieldsAsync()
    {
        // The employee name always comes from the selectable list. For activity and entry type, a
        // blank name on the entry falls back to the helper's previously selected id.
        SelectedEmployeeName = _selectableItems?.AvailableEmployees.FirstOrDefault(i => i.TypeId == _currentEntry.UserId)?.Description;
        SelectedActivityName = _currentEntry.CostCodeName.IsBlank() ? _selectableItems?.AvailableActivities.FirstOrDefault(i => i.TypeId == _timeClockHelper.PreviouslySelectedActivityId)?.Description : _currentEntry.CostCodeName;
        SelectedEntryTypeName = _currentEntry.ContractorTimeEntryTypeName.IsBlank() ? _selectableItems?.AvailableEntryTypes.FirstOrDefault(i => i.TypeId == _timeClockHelper.PreviouslySelectedEntryTypeId)?.Description : _currentEntry.ContractorTimeEntryTypeName;
        // Blank names fall back to the helper's previously selected ids, and a blank project name
        // to the entry's own project (a new entry's is the previously selected one). A project
        // that is still unresolved shows the translated "No Project" text.
        SelectedProjectName = (_currentEntry.ProjectName.IsBlank() ? _selectableItems?.AvailableProjects.FirstOrDefault(i => i.TypeId == _currentEntry.ProjectId)?.Description : _currentEntry.ProjectName) ?? GetTranslation("No Project");
        IsTimeZoneWarningVisible = IsEntryInDifferentTimeZone();
        IsTotalHoursNegative = false;

        await Task.CompletedTask;
    }

    /// <summary>
    /// The date must be present and not after today's local date. A completed entry must also have
    /// a positive logged time, and a null logged time counts as not positive. All failures are
    /// gathered into one dialog, and only after the first checks pass are the activity and entry
    /// type checked.
    /// </summary>
    private async Task<bool> ValidateTimeEntryAsync()
    {
        var errorCodes = new List<int>();
        var validationError = new ValidationErrorModel { Title = GetTranslation("Oops_Error_Title") };

        if (EntryDate == null)
        {
            errorCodes.Add((int)ValidationErrors.EmployeeMustHaveAWorkDayAssociated);
        }
        else if (EntryDate.GetValueOrDefault().Date > DateTime.Now.Date)
        {
            errorCodes.Add((int)ValidationErrors.CanNotCreateEntryInFuture);
        }

        if (!(_loggedTime > 0) && !IsEditingLiveEntry)
        {
            errorCodes.Add((int)ValidationErrors.EndTimeMustBeAfterStartTime);
        }

        if (errorCodes.Any())
        {
            validationError.Content = _validationHelper.GetTimeClockErroMessages(errorCodes);
            await DisplayErrorMessage(validationError);
            return false;
        }

        return await ValidateEntryTypeAndActivityType();
    }

    /// <summary>
    /// An activity or entry type id equal to -9999999 blocks the save. The message names whichever
    /// of the two ids have that value.
    /// </summary>
    private async Task <bool> ValidateEntryTypeAndActivityType()
    {
        var inValidTypeContent = string.Empty;
        var hasInvalidTimeEntryOrCostCodeType = false;
        switch(_currentEntry.ContractorTimeEntryTypeId)
        {
            case -9999999:
            {
                if (_currentEntry.CostCodeId == -9999999)
                {
                    hasInvalidTimeEntryOrCostCodeType = true;
                    inValidTypeContent = "Invalid Time Entry and Activity Type. Please select a valid Time Entry and Activity Type.";
                }
                else
                {
                    hasInvalidTimeEntryOrCostCodeType = true;
                    inValidTypeContent = "Invalid Time Entry Type. Please select a valid Time Entry Type.";
                }
                break;
            }
            default :
            {
                if (_currentEntry.CostCodeId == -9999999)
                {
                    hasInvalidTimeEntryOrCostCodeType = true;
                    inValidTypeContent = "Invalid Activity Type. Please select a valid Activity Type.";
                }
                break;
            }
        }

        if (!hasInvalidTimeEntryOrCostCodeType) return true;
        
        var validationError = new ValidationErrorModel { Title = GetTranslation("Oops_Error_Title"), Content = inValidTypeContent};
        await DisplayErrorMessage(validationError);

        // After logging, both selected names are cleared so that the page shows that a new
        // selection is needed. The ids on the entry are not changed here.
        LogEvent("AddEditTimeEntryPage Invalid CostCode or EntryType: ", "UserId-ProjectId", $"{UserInfo.UserOId}-{_currentEntry.ProjectId}");

        SelectedEntryTypeName = string.Empty;
        SelectedActivityName = string.Empty;
        return false;
    }
}
