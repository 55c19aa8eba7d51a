/*
 * Runs a time-clock tab. It loads time-clock data from a repository and shows either a clock-in
 * form, when there is no current entry, or a clock-out view with running timers. From there the
 * user can clock in, clock out, or switch the running entry to another project, activity or entry
 * type. The Load command runs LoadDataAsync, which either reuses cached data or resets the UI and
 * calls SetupUIAsync. SetupUIAsync fetches the data, builds _timeClockDataTransfer and picks
 * DisplayClockInViewAsync or DisplayClockOutViewAsync. Picks made on other pages return through
 * ReceiveData into the SetSelected methods, which persist the last and recent ids and refresh the
 * map pins. _currentTimeClockData and _timeClockDataTransfer are shared by most methods, so
 * SetupUIAsync must run before the display, picker and timer code.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;
using AutoMapper;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.TimeClock;
using SyreRa.Core.Entities.Messages;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.TimeClock;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.TimeClock;
using SyreRa.UI.Entities.Interfaces.DisplayConversion;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Location;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Maps;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.TimeClock;

/// <summary>
/// Load, LastRefreshTime, IsBusy, ShouldContinueTimeClockTimer, IsAppOffline, UserData and
/// NeedsToRefresh are not declared here and come from NavigatingViewModel; the timer loop and
/// several state checks depend on them.
/// </summary>
public sealed class NewTimeClockViewModel : NavigatingViewModel, INewTimeClockViewModel
{
    #region Fields

    /// <summary>
    /// Shown in the current-entry timer whenever no entry is running: in the clock-in view, after a
    /// clock-out, and when a clock-out finds the user already clocked out.
    /// </summary>
    private const string DefaultDayLoggedTime = "--:--";

    /// <summary>
    /// Compared against OperationResult.ValidationErrorList; in DisplayErrorMessage this code picks
    /// the already-clocked-in dialog and forces a reload.
    /// </summary>
    private const int TimeSheetsUserAlreadyClockedIn = -1701;
    /// <summary>
    /// In DisplayErrorMessage this code picks the already-clocked-out dialog and stops the timer;
    /// in ClockOutInternalAsync during a switch it lets a clock-out with errors still count as
    /// done.
    /// </summary>
    private const int TimeSheetsUserNotClockedIn = -1713;

    private readonly IDateTimeHelper _dateTimeHelper;

    private readonly IDevice _device;

    private readonly INewLocationHelper _locationHelper;

    private readonly IMapper _mapper;

    private readonly IPersistedDataWrapper _persistedData;

    private readonly ITimeClockHelper _timeClockHelper;

    private readonly ITimeClockRepository _timeClockRepository;

    private readonly IToastHelper _toastHelper;

    /// <summary>
    /// Becomes true during a switch once the user picks an item that differs from the one saved
    /// when the switch started; CompleteSwitchAsync, CancelSwitchAsync and ResetUIAsync set it back
    /// to false.
    /// </summary>
    private bool _canSwitchEntry;

    /// <summary>
    /// UpdateUserLocationAsync sets this to null before each lookup, so it stays null when
    /// permission is not granted or no position comes back; clock-in, clock-out and the map pins
    /// all read it.
    /// </summary>
    private Position _currentLocation;

    /// <summary>
    /// Null until the first load; HandleAppStatusChanged and LoadDataAsync use that to tell a first
    /// load from a revisit. A null CurrentEntry means the user is not clocked in.
    /// </summary>
    private TimeClockData _currentTimeClockData;

    /// <summary>
    /// Marks that the timer was started for the current entry, so a cached revisit in LoadDataAsync
    /// can restart the loop after ShouldContinueTimeClockTimer has been turned off.
    /// </summary>
    private bool _didStartTimer;

    /// <summary>
    /// Generation counter for StartTimerForCurrentEntry: each start increments it, and any older
    /// loop ends when it sees a different value.
    /// </summary>
    private int _timerRun;

    private bool _isMapVisible;

    private bool _isMissingRequiredData;

    private bool _hasRequiredData;

    private bool _isSwitchInProgress;

    private bool _isUserLocationVisible;

    private string _loggedTimeForCurrentEntry;

    private string _loggedTimeForTheDay;

    private string _loggedTimeForTheWeek;

    private MapSpan _moveMapTo;

    private string _notesText;

    /// <summary>
    /// Reused buffer for the project and clock-in pins; UpdateMapPinsAsync clears and refills it on
    /// every call, and it alone is pushed into PinDisplayModels.
    /// </summary>
    private readonly List<CustomPinDisplayModel> _customPinsToAdd = [];

    private SelectableItemDisplayModel _selectedActivity;

    private SelectableItemDisplayModel _selectedEntryType;

    private SelectableItemDisplayModel _selectedProject;

    /// <summary>
    /// Pin at the selected project's coordinates; null when the project has no valid position or no
    /// project is selected.
    /// </summary>
    private CustomPinDisplayModel _selectedProjectPin;

    /// <summary>
    /// Pin at the running entry's clock-in position; DisplayClockInViewAsync clears it, and
    /// DisplayClockOutViewAsync rebuilds it only when it is null.
    /// </summary>
    private CustomPinDisplayModel _clockInPin;

    private bool _showClockInView;

    private bool _showClockOutView;

    /// <summary>
    /// This and the three fields below hold the selections and the running entry captured by
    /// StartSwitchAsync. CanUserSwitchEntry compares picks against them, CancelSwitchAsync restores
    /// the entry, and CompleteSwitchAsync clocks that entry out.
    /// </summary>
    private SelectableItemDisplayModel _tempActivity;

    private SelectableItemDisplayModel _tempEntryType;

    private SelectableItemDisplayModel _tempProject;

    private TimeClockEntry _tempTimeClockEntry;

    /// <summary>
    /// Selectable lists built from _currentTimeClockData by UpdateTimeClockSelectableData; it is
    /// null until SetupUIAsync runs, and the SetSelected methods and UpdateDefaultSelectedIds read
    /// it directly.
    /// </summary>
    private TimeClockSelectablesDataTransfer _timeClockDataTransfer;

    #endregion Fields

    #region Constructors

    public NewTimeClockViewModel(
        INewLocationHelper locationHelper
      , IPersistedDataWrapper persistedData
      , ITimeClockHelper timeClockHelper
      , IDateTimeHelper dateTimeHelper
      , IToastHelper toastHelper
      , IDevice device
      , IAnalyticsService analyticsService
      , IMessageDialogService dialogService
      , IUserDataHelper userDataHelper
      , INavigationHelper navigationHelper
      , IMapper mapper
      , ITimeClockRepository timeClockRepository) : base(analyticsService
                                                       , dialogService
                                                       , userDataHelper
                                                       , navigationHelper)
    {
        _mapper = mapper;
        _locationHelper = locationHelper;
        _persistedData = persistedData;
        _timeClockHelper = timeClockHelper;
        _dateTimeHelper = dateTimeHelper;
        _toastHelper = toastHelper;
        _device = device;
        _timeClockRepository = timeClockRepository;
        // Load is built here, and UpdateUserLocationAsync and
        // ForceUserToAllowLocationServicesAsync rebuild it after clearing it to null for the
        // duration of a location check.
        Load = BaseCommand.FromTask(async () => await LoadTabDataAsync());
        // Clock-ins and clock-outs queued offline and sent after the tab loaded (at the next start,
        // the tab loading first) change what the server answers, so the tab loads again.
        WeakReferenceMessenger.Default.Register<TimeClockQueueMessageServiceFinishedProcessingMessage>(this, (_, _) =>
        {
            // LastRefreshTime is set to MinValue, as elsewhere in this class, so the load below is
            // not treated as a recent repeat and runs the full reload path.
            LastRefreshTime = DateTime.MinValue;
            Load?.Execute(null);
        });
        // The busy predicate on this and the next three commands is re-evaluated through the
        // OnPropertyChanged override whenever IsBusy changes.
        ClockIn = BaseCommand.FromTask(async () => await ClockInAsync(), () => !IsBusy);
        ClockOut = BaseCommand.FromTask(async () => await ClockOutAsync(), () => !IsBusy);
        NotesClicked = BaseCommand.FromTask(async () => await NavigateToNotesPageAsync(), () => !IsBusy);
        Retry = BaseCommand.FromTask(async () => await RetryLoadingDataAsync(), () => !IsBusy);
        // The picker, switch and location commands have no busy predicate, so they stay enabled
        // while a load or clock action runs.
        NavigateToSelectablePage = BaseCommand.FromTask(async s => await NavigateToSelectablePageAsync(s));
        StartSwitch = BaseCommand.FromTask(async () => await StartSwitchAsync());
        CancelSwitch = BaseCommand.FromTask(async () => await CancelSwitchAsync());
        CompleteSwitch = BaseCommand.FromTask(async () => await CompleteSwitchAsync());
        PinDisplayModels = [];
        RequestUserLocationPermission = BaseCommand.FromTask(async () => await ForceUserToAllowLocationServicesAsync());
        IsBusy = false;
        LocalStorageDocuments = new List<string> { "tc_001" };
    }
    #endregion Constructors

    /// <summary>
    /// The commands that wait while the tab is busy are asked again when it stops or starts, so
    /// the buttons bound to them follow.
    /// </summary>
    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
    {
        base.OnPropertyChanged(propertyName);
        if (propertyName == nameof(IsBusy))
            foreach (var command in new[] { ClockIn, ClockOut, NotesClicked, Retry }.OfType<BaseCommand>())
                command.RaiseCanExecuteChanged();
    }

    #region Properties

    public override object TransferredData
    {
        set
        {
        }
    }
    public ICommand CancelSwitch { get; }

    public bool CanSwitchEntry
    {
        get => _canSwitchEntry;
        set => SetProperty(ref _canSwitchEntry, value);
    }

    public ICommand ClockIn { get; }

    public ICommand ClockOut { get; }

    public ICommand CompleteSwitch { get; }

    /// <summary>
    /// ShowTimers reads this value, so both names are raised on every set, even when the value does
    /// not change.
    /// </summary>
    public bool HasRequiredData
    {
        get => _hasRequiredData;
        set
        {
            _hasRequiredData = value;
            OnPropertyChanged(nameof(HasRequiredData));
            OnPropertyChanged(nameof(ShowTimers));
        }
    }

    public bool IsMapVisible
    {
        get => _isMapVisible;
        set => SetProperty(ref _isMapVisible, value);
    }

    /// <summary>
    /// Keeps HasRequiredData as its inverse: setting true forces HasRequiredData to false and the
    /// other way round. ResetUIAsync then sets HasRequiredData false explicitly, leaving both
    /// false.
    /// </summary>
    public bool IsMissingRequiredData
    {
        get => _isMissingRequiredData;
        set
        {
            _isMissingRequiredData = value;
            HasRequiredData = !value;
            OnPropertyChanged(nameof(IsMissingRequiredData));
            OnPropertyChanged(nameof(ShowTimers));
        }
    }

    public bool IsNavigatingToProjects { get; set; }

    /// <summary>
    /// Cleared at the start of ReceiveData and NavigateToSelectablePageAsync; UpdateProjectPinAsync
    /// sets it to true when a picked project differs from the current SelectedProject.
    /// </summary>
    public bool IsSelectedProjectChanged { get; set; }

    /// <summary>
    /// Hides the timers while a switch is being set up; ShowTimers is raised after the field is
    /// set.
    /// </summary>
    public bool IsSwitchInProgress
    {
        get => _isSwitchInProgress;
        set
        {
            SetProperty(ref _isSwitchInProgress, value);
            OnPropertyChanged(nameof(ShowTimers));
        }
    }

    public bool IsUserLocationVisible
    {
        get => _isUserLocationVisible;
        set => SetProperty(ref _isUserLocationVisible, value);
    }

    public string LoggedTimeForCurrentEntry
    {
        get => _loggedTimeForCurrentEntry;
        set => SetProperty(ref _loggedTimeForCurrentEntry, value);
    }

    public string LoggedTimeForTheDay
    {
        get => _loggedTimeForTheDay;
        set => SetProperty(ref _loggedTimeForTheDay, value);
    }

    public string LoggedTimeForTheWeek
    {
        get => _loggedTimeForTheWeek;
        set => SetProperty(ref _loggedTimeForTheWeek, value);
    }

    public MapSpan MoveMapTo
    {
        get => _moveMapTo;
        set => SetProperty(ref _moveMapTo, value);
    }


    public ICommand NavigateToSelectablePage { get; }
    public ICommand NotesClicked { get; }

    public string NotesText
    {
        get => _notesText;
        set => SetProperty(ref _notesText, value);
    }

    public ObservableRangeCollection<CustomPinDisplayModel> PinDisplayModels { get; }

    public ICommand RequestUserLocationPermission { get; }

    public SelectableItemDisplayModel SelectedActivity
    {
        get => _selectedActivity;
        set => SetProperty(ref _selectedActivity, value);
    }

    public SelectableItemDisplayModel SelectedEntryType
    {
        get => _selectedEntryType;
        set => SetProperty(ref _selectedEntryType, value);
    }


    public SelectableItemDisplayModel SelectedProject
    {
        get => _selectedProject;
        set => SetProperty(ref _selectedProject, value);
    }

    /// <summary>
    /// Also sets ShowClockOutView to the opposite value, so one view shows at a time. Only a direct
    /// ShowClockOutView set afterwards, as in ResetUIAsync, can leave both false.
    /// </summary>
    public bool ShowClockInView
    {
        get => _showClockInView;
        set
        {
            _showClockInView = value;
            ShowClockOutView = !value;
            OnPropertyChanged(nameof(ShowClockInView));
        }
    }

    public bool ShowClockOutView
    {
        get => _showClockOutView;
        set => SetProperty(ref _showClockOutView, value);
    }

    /// <summary>
    /// Worked case: during a switch IsSwitchInProgress is true, so this is false whatever the data
    /// flags hold. After ResetUIAsync both data flags are false, which gives (true || false)
    /// &amp;&amp; true, so this is true.
    /// </summary>
    public bool ShowTimers => (!IsMissingRequiredData || HasRequiredData) && !IsSwitchInProgress;

    public ICommand StartSwitch { get; }
    #endregion Properties

    #region Methods

    /// <summary>
    /// Statuses arrive as plain strings. Going "Online" with no data loaded yet starts a load, and
    /// the add-button message is off for "Offline" and "LocalOnly".
    /// </summary>
    public override void HandleAppStatusChanged(object statusConstants)
    {
        base.HandleAppStatusChanged(statusConstants);
        if (statusConstants is "Online" && Load?.CanExecute(null) == true && _currentTimeClockData.IsNull())
        {
            Load.Execute(null);
        }
        switch (statusConstants)
        {
            case "Offline":
            case "LocalOnly":
                SendAddButtonMessage(false);
                break;
            case "Online":
                // Online, manual adding is allowed only when data has loaded and has both
                // activities and entry types.
                SendAddButtonMessage(_currentTimeClockData is not null && IsRequiredDataPresent(_currentTimeClockData));
                break;
        }
    }

    /// <summary>
    /// Dispatches on the sending view model type T together with the payload's runtime type; a
    /// pairing that matches no branch is ignored.
    /// </summary>
    public override void ReceiveData<T>(object dataToReceive)
    {
        IsSelectedProjectChanged = false;
        if (typeof(T) == typeof(ITimeClockSelectableItemsPageViewModel)
        && dataToReceive is Tuple<TimeClockSelectableItemType, SelectableItemDisplayModel> tappedTimeClockItem)
        {
            // CanSwitchEntry only moves from false to true here, so once a differing pick is made,
            // later picks do not turn it off before the switch ends.
            if (IsSwitchInProgress && !CanSwitchEntry)
                CanSwitchEntry = CanUserSwitchEntry(tappedTimeClockItem.Item1, tappedTimeClockItem.Item2);

            // The picker display is updated on every pick, whether or not a switch is in progress.
            SetPickerDisplay(tappedTimeClockItem.Item1, tappedTimeClockItem.Item2);
        }
        else if (typeof(T) == typeof(IAddEditTimeEntryPageViewModel)
               && dataToReceive is Tuple<TimeClockSelectableItemType, SelectableItemDisplayModel> manualAddSelectableItemEntry)
        {
            SetPickerDisplay(manualAddSelectableItemEntry.Item1, manualAddSelectableItemEntry.Item2);
            // A pick coming from the manual add or edit page also marks the data as stale, so the
            // next load reloads it.
            LastRefreshTime = DateTime.MinValue;
        }
        else if (typeof(T) == typeof(IClockOutNotesPageViewModel) && dataToReceive is string savedNotes)
        {
            // An empty note from the notes page shows the "Add Notes" translation as the
            // placeholder instead.
            NotesText = savedNotes == string.Empty ? GetTranslation("Add Notes") : savedNotes;
        }
        else if ((typeof(T) == typeof(ITimeEntryDetailsPageViewModel) || typeof(T) == typeof(IAddEditTimeEntryPageViewModel))
              && dataToReceive is bool isFromClockOut && isFromClockOut)
        {
            // A true flag from the entry details or add/edit page means an entry was clocked out
            // there, so the next load must reload.
            LastRefreshTime = DateTime.MinValue;
        }
    }

    /// <summary>
    /// Clears the refresh time and the helper, then ResetUIAsync clears the view state;
    /// ResetUIAsync also calls ResetHelper again.
    /// </summary>
    protected override Task ClearModelData()
    {
        LastRefreshTime = DateTime.MinValue;
        _timeClockHelper.ResetHelper();
        return ResetUIAsync();
    }

    /// <summary>
    /// A project counts as placed only when it exists and neither Latitude nor Longitude converts
    /// to -1 through Convert.ToInt32; otherwise UpdateProjectPinAsync sets no project pin.
    /// </summary>
    private static bool IsProjectPositionValid(ProjectBasicInfo project) => project is not null
                                                                           && Convert.ToInt32(project.Longitude) != -1
                                                                           && Convert.ToInt32(project.Latitude) != -1;

    /// <summary>
    /// Acts only while the clock-in form from StartSwitchAsync is showing. It puts back the running
    /// entry captured at switch start before DisplayClockOutViewAsync reads CurrentEntry.
    /// </summary>
    private async Task CancelSwitchAsync()
    {
        if (!ShowClockInView)
            return;
        IsSwitchInProgress = false;
        _currentTimeClockData.CurrentEntry = _tempTimeClockEntry;
        CanSwitchEntry = false;
        _tempTimeClockEntry = null;
        _tempActivity = _tempEntryType = _tempProject = null;
        await DisplayClockOutViewAsync();
        await Task.CompletedTask;
    }

    /// <summary>
    /// Example: a switch starts with activity 7; tapping activity 7 gives false and tapping 9 gives
    /// true. The null check covers only _tempActivity; StartSwitchAsync sets the other two
    /// snapshots at the same time, and an unknown item type gives false.
    /// </summary>
    private bool CanUserSwitchEntry(TimeClockSelectableItemType itemType, SelectableItemDisplayModel selectedItem)
    {
        return _tempActivity is not null
            && itemType switch
            {
                TimeClockSelectableItemType.Activity => _tempActivity.TypeId != selectedItem.TypeId,
                TimeClockSelectableItemType.Project => _tempProject.TypeId != selectedItem.TypeId,
                TimeClockSelectableItemType.EntryType => _tempEntryType.TypeId != selectedItem.TypeId,
                _ => false
              };
    }

    /// <summary>
    /// Fetches fresh data to check that activities and entry types exist before posting the
    /// clock-in, then shows any error. The finally block always refreshes _currentTimeClockData in
    /// the background, even after a failure or exception.
    /// </summary>
    private async Task ClockInAsync()
    {
        try
        {
            IsBusy = true;
            // This fetch only gates the clock-in; _currentTimeClockData is not replaced here, and
            // ClockInInternalAsync writes its new entry into the existing object.
            var timeClockData = await _timeClockRepository.GetTimeClockData(true);
            if (!IsRequiredDataPresent(timeClockData))
            {
                SendAddButtonMessage(false);
                await SetUIAsMissingRequiredData();
                return;
            }
            SendAddButtonMessage(true);
            var result = await ClockInInternalAsync();
            if (result is null)
            {
                // A null result means the call produced nothing; an empty error list sends
                // DisplayErrorMessage to the generic clock-in error.
                result = new OperationResult { ValidationErrorList = [] };
                await DisplayErrorMessage(result);
            }
            else if (result.ValidationErrorList.HasItems() || result.ValidationError)
            {
                await DisplayErrorMessage(result);
            }
        }
        catch (Exception ex)
        {
            LogEvent("ClockInFailed", "UserId: " + UserData.UserId, ex.Message);
            _didStartTimer = false;
            ShouldContinueTimeClockTimer = false;
            ErrorHappened(ex);
        }
        finally
        {
            IsBusy = false;
#pragma warning disable CS4014
            // Not awaited, so the UI is released at once; UpdateTimeClockData then replaces
            // _currentTimeClockData whenever the fetch ends.
            Task.Run(UpdateTimeClockData);
#pragma warning restore CS4014
        }
    }

    /// <summary>
    /// PopulateClockInEntry overwrites CurrentEntry with an entry built from the current selections
    /// before it is posted. On success the data is fetched again, and the clock-out state is set up
    /// here directly rather than through DisplayClockOutViewAsync.
    /// </summary>
    private async Task<OperationResult> ClockInInternalAsync()
    {
        await PopulateClockInEntry();
        var result = await _timeClockRepository.ClockInAsync(_currentTimeClockData.CurrentEntry, IsAppOffline);
        if (result is null)
            return null;
        // A result flagged ValidationError goes back to ClockInAsync unchanged, which shows the
        // matching dialog.
        if (result.ValidationError)
            return result;
        // The flag must be on before StartTimerForCurrentEntry runs, or its loop exits at once.
        ShouldContinueTimeClockTimer = true;
        LogEvent("ClockedInSuccessfully", string.Empty);
        var existingEntry = await _timeClockRepository.GetTimeClockData(true);
        _currentTimeClockData = existingEntry;
        _didStartTimer = true;
        LoggedTimeForCurrentEntry = "00:00";
        ShowClockInView = false;
        // Not awaited: the loop keeps updating the timers every second until the flag drops or a
        // newer start replaces it.
        StartTimerForCurrentEntry();
        await UpdateClockInPinAsync(existingEntry.CurrentEntry.ClockInPosition);
        // Tells the entries list view model that entries changed.
        NavigationHelper.SendDataToModel<INewTimeClockViewModel, ITimeClockEntriesViewModel>(true);
        // Seeds the persisted notes from the new entry and shows the notes text or its
        // placeholder.
        SetAndGetClockOutNotes();
        return result;
    }

    /// <summary>
    /// Clocks out the current entry. On success SetupUIAsync reloads the data, and because
    /// CurrentEntry is then null it shows the clock-in view; errors go to DisplayErrorMessage in
    /// clock-out mode.
    /// </summary>
    private async Task ClockOutAsync()
    {
        try
        {
            IsBusy = true;
            OperationResult result = await ClockOutInternalAsync(_currentTimeClockData.CurrentEntry);
            if (result is null)
            {
                result = new ClockOutOperationResult { ValidationErrorList = [] };
                await DisplayErrorMessage(result, false);
            }
            else if (result.ValidationError || result.ValidationErrorList.Any())
            {
                await DisplayErrorMessage(result, false);
            }
            else
                await SetupUIAsync();
        }
        catch (Exception ex)
        {
            LogEvent("ClockOutFailed", string.Empty);
            _didStartTimer = false;
            ShouldContinueTimeClockTimer = false;
            ErrorHappened(ex);
        }
        finally
        {
            IsBusy = false;
#pragma warning disable CS4014
            Task.Run(UpdateTimeClockData);
#pragma warning restore CS4014
        }
    }

    /// <summary>
    /// Notes come from the persisted "LastSavedNotes" value. The location is read fresh, with a
    /// dialog if none is available; without a location, the entry's clock-out position fields are
    /// left as they were.
    /// </summary>
    private async Task SetNotesAndLocationToTimeEntry(TimeClockEntry entry)
    {
        entry.Note = SetAndGetClockOutNotes();
        await UpdateUserLocationAsync(true);
        if (_currentLocation is not null)
        {
            entry.ClockOutPosition = _currentLocation;
            entry.ClockOutGpsAccuracyRadius = Convert.ToInt32(_currentLocation.Accuracy);
        }
    }

    /// <summary>
    /// With isFromSwitch, errors are accepted when any of them is TimeSheetsUserNotClockedIn. For
    /// example, a list holding only that code continues, a list holding only
    /// TimeSheetsUserAlreadyClockedIn returns null, and an empty list continues.
    /// </summary>
    private async Task<OperationResult> ClockOutInternalAsync(TimeClockEntry entry, bool isFromSwitch = false)
    {
        await SetNotesAndLocationToTimeEntry(entry);
        var result = await _timeClockRepository.ClockOutAsync(entry, IsAppOffline);
        if (result is null)
            return null;
        if (isFromSwitch)
        {
            if (result.ValidationErrorList.Any()
             && result.ValidationErrorList.All(i => i != TimeSheetsUserNotClockedIn))
            {
                return null;
            }
        }
        else if (result.ValidationError)
        {
            return result;
        }

        // From here the entry counts as clocked out: the timer loop stops on its next check and
        // the current-entry timer shows the placeholder.
        ShouldContinueTimeClockTimer = false;
        _didStartTimer = false;
        LoggedTimeForCurrentEntry = DefaultDayLoggedTime;
        if (result.WillClockOutResultInMultipleEntries)
        {
            LogEvent("ClockoutResultedinMultipleEntries", string.Empty);
            await _toastHelper.DisplayAlert(GetTranslation("MultipleDay_SameUser_ClockOut_ToastMessage"), ToastDuration.Long);
        }

        LogEvent("ClockedOutSuccessfully", string.Empty);
        NavigationHelper.SendDataToModel<INewTimeClockViewModel, ITimeClockEntriesViewModel>(true);
        // Removing the saved notes lets SetAndGetClockOutNotes seed from the next entry's own note
        // instead of reusing this one.
        _persistedData.RemoveValue("LastSavedNotes");
        return result;
    }

    /// <summary>
    /// Stamps notes and location on the entry captured at switch start, builds a new entry from the
    /// current selections, and sends both in one repository call. Success mirrors a clock-in;
    /// failure shows the generic error and rebuilds the UI through SetupUIAsync.
    /// </summary>
    private async Task CompleteSwitchAsync()
    {
        try
        {
            IsBusy = true;
            await SetNotesAndLocationToTimeEntry(_tempTimeClockEntry);
            await PopulateClockInEntry();
            var switchResult = await _timeClockRepository.SwitchTimeEntryAsync(_tempTimeClockEntry, _currentTimeClockData.CurrentEntry, IsAppOffline);
            // Both switch flags are cleared whatever the result, before either branch redraws the
            // view.
            IsSwitchInProgress = false;
            CanSwitchEntry = false;
            if (switchResult is not null && !switchResult.ValidationError)
            {
                // The saved notes belonged to the old entry, so they are removed before
                // SetAndGetClockOutNotes seeds from the new entry.
                _persistedData.RemoveValue("LastSavedNotes");
                ShouldContinueTimeClockTimer = true;
                LogEvent("ClockedInSuccessfully", "");
                var existingEntry = await _timeClockRepository.GetTimeClockData(false);
                _currentTimeClockData = existingEntry;
                _didStartTimer = true;
                LoggedTimeForCurrentEntry = "00:00";
                ShowClockInView = false;
                StartTimerForCurrentEntry();
                await UpdateClockInPinAsync(existingEntry.CurrentEntry.ClockInPosition);
                SetAndGetClockOutNotes();
                // Redraws the clock-out view for the new entry, which also refreshes the
                // selections and the add-button state.
                await DisplayClockOutViewAsync();
                LogEvent("SwitchTimeEntrySuccessful", string.Empty);
                if (switchResult.WillCreateMultipleTimeEntries)
                {
                    LogEvent("ClockoutResultedinMultipleEntries", string.Empty);
                    await _toastHelper.DisplayAlert(GetTranslation("MultipleDay_SameUser_ClockOut_ToastMessage"), ToastDuration.Long);
                }
            }
            else
            {
                await DisplayDefaultErrorMessage();
                LogEvent("SwitchTimeEntryUnsuccessfull", String.Empty);
                await SetupUIAsync();
            }
            // The entries list is told to refresh after both success and failure.
            NavigationHelper.SendDataToModel<INewTimeClockViewModel, ITimeClockEntriesViewModel>(true);
        }
        catch (Exception ex)
        {
            // On an exception only the error dialog shows; SetupUIAsync is not called, and the
            // finally block still clears IsBusy.
            LogEvent("SwitchTimeEntryUnsuccessfull", $"{UserData.UserId} : {ex.Message}");
            await DisplayDefaultErrorMessage();
            return;
        }
        finally
        {
            IsBusy = false;
        }
        await Task.CompletedTask;
    }

    /// <summary>
    /// The timer flag is turned off only outside a switch. During a switch the loop keeps running,
    /// but with ShowClockInView true UpdateTimerValuesAsync shows only the stored totals and the
    /// placeholder.
    /// </summary>
    private async Task DisplayClockInViewAsync()
    {
        LogEvent("LoadingClockInPage", UserData.UserId.ToString());
        if (!IsSwitchInProgress)
            ShouldContinueTimeClockTimer = false;
        // Missing activities or entry types switch to the missing-data layout and stop here,
        // before UpdateDefaultSelectedIds, which calls First() on those lists.
        if (!IsRequiredDataPresent(_currentTimeClockData))
        {
            SendAddButtonMessage(false);
            await SetUIAsMissingRequiredData();
            return;
        }
        // The clock-in pin is dropped, and the pins are redrawn through SetSelectedProject, whose
        // UpdateProjectPinAsync call rebuilds the map.
        _clockInPin = null;
        UpdateDefaultSelectedIds();
        SetSelectedProject(_timeClockHelper.PreviouslySelectedProjectId);
        SetSelectedActivity(_timeClockHelper.PreviouslySelectedActivityId);
        SetSelectedEntryType(_timeClockHelper.PreviouslySelectedEntryTypeId);
        IsMissingRequiredData = false;
        ShowClockInView = true;
        await UpdateTimerValuesAsync();
        SendAddButtonMessage(true);
        await Task.CompletedTask;
    }

    /// <summary>
    /// Selections come from the entry's ids. The passed names keep the entry's project and activity
    /// visible when an id is not in the available lists; entry type gets no name, so an unknown id
    /// leaves SelectedEntryType unchanged.
    /// </summary>
    private async Task DisplayClockOutViewAsync()
    {
        LogEvent("LoadingClockOutPage", UserData.UserId.ToString());
        var entry = _currentTimeClockData.CurrentEntry;
        // UpdateDefaultSelectedIds calls First() on the activity and entry-type lists, so it runs
        // only when both are non-empty.
        if (IsRequiredDataPresent(_currentTimeClockData))
            UpdateDefaultSelectedIds();
        SetSelectedProject(entry.ProjectId.GetValueOrDefault(), entry.ProjectName);
        SetSelectedActivity(entry.CostCodeId.GetValueOrDefault(), entry.CostCodeName);
        SetSelectedEntryType(entry.ContractorTimeEntryTypeId.GetValueOrDefault());
        // Order matters: the flag is on before the loop starts, and ShowClockInView is false
        // before UpdateTimerValuesAsync, so it takes the running-entry branch.
        ShouldContinueTimeClockTimer = true;
        _didStartTimer = true;
        SetAndGetClockOutNotes();
        ShowClockInView = false;
        await UpdateTimerValuesAsync();
        StartTimerForCurrentEntry();
        // The pin is rebuilt only when none exists, for example after a cancelled switch, because
        // DisplayClockInViewAsync cleared it.
        if (_clockInPin.IsNull())
            await UpdateClockInPinAsync(entry.ClockInPosition);
        SendAddButtonMessage(IsRequiredDataPresent(_currentTimeClockData));
        await Task.CompletedTask;
    }

    /// <summary>
    /// Shows the generic clock-in error; the switch flow uses it for both a failed result and an
    /// exception.
    /// </summary>
    private async Task DisplayDefaultErrorMessage()
    {
        var validationError = new ValidationErrorModel
                              {
                                Title = GetTranslation("Default_Error_Title"),
                                Content = GetTranslation("ClockInError")
                              };
        await DisplayMessage(validationError.Title, validationError.Content);
    }

    /// <summary>
    /// Picks the dialog text from the origin and the error code. The already-clocked-in and
    /// already-clocked-out codes mean the view's state disagrees with the repository, so after the
    /// dialog it reloads with a one-second refresh threshold.
    /// </summary>
    private async Task DisplayErrorMessage(OperationResult result, bool fromClockIn = true)
    {
        var shouldSwitchContext = false;
        ValidationErrorModel validationError;
        if (fromClockIn)
        {
            if (result.ValidationErrorList.Contains(TimeSheetsUserAlreadyClockedIn))
            {
                LogEvent("ClockInUnSuccessfullAsUserAlreadyClockedIn", UserData.UserId.ToString());
                validationError = new ValidationErrorModel
                                  {
                                    Title = GetTranslation("Already_ClockedInError_Title"),
                                    Content = GetTranslation("Already_ClockedInError_Body"),
                                  };
                shouldSwitchContext = true;
            }
            else
            {
                LogEvent("ClockInUnSuccessfull", UserData.UserId.ToString());
                validationError = new ValidationErrorModel
                                  {
                                    Title = GetTranslation("Default_Error_Title"),
                                    Content = GetTranslation("ClockInError"),
                                  };
            }
        }
        else
        {
            if (result.ValidationErrorList.Contains(TimeSheetsUserNotClockedIn))
            {
                // The user is already clocked out, so the timer stops and the current-entry timer
                // shows the placeholder before the reload.
                ShouldContinueTimeClockTimer = false;
                _didStartTimer = false;
                LoggedTimeForCurrentEntry = DefaultDayLoggedTime;
                LogEvent("ClockOutUnSuccessfullfromEntryDetailasUserAlreadyClockedout", UserData.UserId.ToString());
                validationError = new ValidationErrorModel
                                  {
                                    Title = GetTranslation("Already_ClockedOutError_Title"),
                                    Content = GetTranslation("Already_ClockedOutError_Body"),
                                  };
                shouldSwitchContext = true;

            }
            else
            {
                LogEvent("ClockOutUnSuccessfull", UserData.UserId.ToString());
                validationError = new ValidationErrorModel
                                  {
                                    Title = GetTranslation("Default_Error_Title"),
                                    Content = GetTranslation("ClockOutError"),
                                 };
            }
        }
        await DisplayMessage(validationError.Title, validationError.Content);
        if (shouldSwitchContext)
        {
            LastRefreshTime = DateTime.MinValue;
            await LoadDataAsync(1);
        }
    }

    /// <summary>
    /// Both activities and entry types must be non-null and non-empty; projects are not required.
    /// </summary>
    private bool IsRequiredDataPresent(TimeClockData timeClockData) => timeClockData.Activities is not null && timeClockData.Activities.Any() &&
                                                                       timeClockData.EntryTypes is not null && timeClockData.EntryTypes.Any();

    private async Task LoadTabDataAsync()
    {
        // Regular loads use the shared refresh interval; the retry path and forced reloads pass 1
        // second instead.
        await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds);
    }

    /// <summary>
    /// If data exists and no refresh is due, it keeps that data: it restarts the timer when an
    /// entry was running but its flag was turned off, and refreshes the location and pins.
    /// Otherwise it resets the UI, reads the location, rebuilds everything through SetupUIAsync and
    /// stamps LastRefreshTime in UTC.
    /// </summary>
    private async Task LoadDataAsync(int secondsBetweenLoads)
    {
        try
        {
            IsBusy = true;
            if (!_currentTimeClockData.IsNull()
             && !NeedsToRefresh(TimeSpan.FromSeconds(secondsBetweenLoads)))
            {
                if (_didStartTimer
                 && _currentTimeClockData?.CurrentEntry is not null
                 && !ShouldContinueTimeClockTimer)
                {
                    await UpdateTimerValuesAsync();
                    StartTimerForCurrentEntry();
                }
                await UpdateUserLocationAsync();
                if (IsUserLocationVisible)
                    await UpdateMapPinsAsync();
                // The cached path returns early, so IsBusy and LoadCompleted are set here; the
                // finally block clears IsBusy again.
                IsBusy = false;
                LoadCompleted = true;
                return;
            }
            // ResetUIAsync clears timers, views and switch state before a full rebuild, so nothing
            // from the previous data survives.
            await ResetUIAsync();
            IsBusy = true;
            LoadCompleted = false;
            await UpdateUserLocationAsync();
            await SetupUIAsync();
            LastRefreshTime = DateTime.UtcNow;
            ShowErrorScreen = false;
            LoadCompleted = true;
            // Shows the placeholder when setup left no notes text, for example in the clock-in
            // view, where SetAndGetClockOutNotes is not called.
            if (NotesText.IsBlank())
            {
                NotesText = GetTranslation("Add Notes");
            }
        }
        catch (Exception ex)
        {
            // On failure the add button is disabled and the timer loop stopped before the base
            // error handling runs.
            LogEvent("TimeClockLoadingPageFailed", UserData.UserId + "/n" + ex.Message);
            SendAddButtonMessage(false);
            _didStartTimer = false;
            ShouldContinueTimeClockTimer = false;
            ErrorHappened(ex);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// UpdateTimeClockSelectableData must run before the display methods, since they look up
    /// selections in _timeClockDataTransfer.
    /// </summary>
    private async Task SetupUIAsync()
    {
        _currentTimeClockData = await _timeClockRepository.GetTimeClockData(false);
        await UpdateTimeClockSelectableData();
        if (_currentTimeClockData.CurrentEntry.IsNull())
            await DisplayClockInViewAsync();
        else
            await DisplayClockOutViewAsync();
    }

    /// <summary>
    /// The notes page receives the whole data object, and the saved text comes back through
    /// ReceiveData as a string.
    /// </summary>
    private async Task NavigateToNotesPageAsync()
    {
        LogEvent("NavigatingtoNotesPageFromClockOutPage", UserData.UserId.ToString());
        await NavigationHelper.NavigateAsync<IClockOutNotesPageViewModel>(Navigation, _currentTimeClockData);
    }

    /// <summary>
    /// The command parameter is parsed by name into TimeClockSelectableItemType, and a name that
    /// does not parse makes Enum.Parse throw. The picker opens on the current selection, and the
    /// choice returns through ReceiveData.
    /// </summary>
    private async Task NavigateToSelectablePageAsync(object obj)
    {
        var pickerType = (TimeClockSelectableItemType)Enum.Parse(typeof(TimeClockSelectableItemType), obj.ToString());
        var dataTransfer = new TimeClockSelectableItemDataTransfer
                           {
                               TimeClockSelectableItemType = pickerType
                           };
        IsSelectedProjectChanged = false;
        switch (pickerType)
        {
            case TimeClockSelectableItemType.Activity:
                LogEvent("NavigatingtoTimeClockActivitiesFromClockOutPage", UserData.UserId.ToString());
                dataTransfer.SelectedItem = SelectedActivity;
                break;
            case TimeClockSelectableItemType.EntryType:
                LogEvent("NavigatingtoTimeClockEntryTypesFromClockOutPage", UserData.UserId.ToString());
                dataTransfer.SelectedItem = SelectedEntryType;
                break;
            case TimeClockSelectableItemType.Project:
                IsNavigatingToProjects = true;
                LogEvent("NavigatingtoTimeClockProjectsFromClockOutPage", UserData.UserId.ToString());
                dataTransfer.SelectedItem = SelectedProject;
                break;
        }
        await NavigationHelper.NavigateAsync<ITimeClockSelectableItemsPageViewModel>(Navigation, dataTransfer);
    }

    /// <summary>
    /// Replaces CurrentEntry with a new entry built from the selected items and the user data. In a
    /// switch the running entry is kept in _tempTimeClockEntry. Without a location the clock-in
    /// position fields keep their defaults.
    /// </summary>
    private async Task PopulateClockInEntry()
    {
        await UpdateUserLocationAsync(true);
        _currentTimeClockData.CurrentEntry = new TimeClockEntry();
        if (_currentLocation is not null)
        {
            _currentTimeClockData.CurrentEntry.ClockInPosition = _currentLocation;
            _currentTimeClockData.CurrentEntry.ClockInGpsAccuracyRadius = Convert.ToInt32(_currentLocation.Accuracy);
        }
        _currentTimeClockData.CurrentEntry.ContractorId = UserData.ContractorId;
        _currentTimeClockData.CurrentEntry.UserId = UserData.UserId;
        _currentTimeClockData.CurrentEntry.CostCodeId = SelectedActivity.TypeId;
        _currentTimeClockData.CurrentEntry.ContractorTimeEntryTypeId = SelectedEntryType.TypeId;
        _currentTimeClockData.CurrentEntry.ContractorTimeEntryTypeName = SelectedEntryType.Description;
        _currentTimeClockData.CurrentEntry.ProjectId = SelectedProject.TypeId;
        _currentTimeClockData.CurrentEntry.ProjectName = SelectedProject.Description;
        _currentTimeClockData.CurrentEntry.EnteredById = UserData.UserId;
        _currentTimeClockData.CurrentEntry.UserFirstName = UserInfo.FirstName;
        _currentTimeClockData.CurrentEntry.UserLastName = UserInfo.LastName;
        _currentTimeClockData.CurrentEntry.CostCodeName = SelectedActivity.Description;
        await Task.CompletedTask;
    }

    /// <summary>
    /// Removes an id that is no longer in the current lists from the stored recent list; if the id
    /// is not there, nothing is written.
    /// </summary>
    private void RemoveRecentSelectableItem(int selectedItemId, string key)
    {
        var recentSelectedItems = _persistedData.GetObject(key, new List<RecentSelectedItemDisplayModel>());
        var recentItem = recentSelectedItems.FirstOrDefault(item => item.SelectedItemId == selectedItemId);
        if (recentItem.IsNull())
            return;
        recentSelectedItems.Remove(recentItem);
        _persistedData.PersistObject(key, recentSelectedItems);
    }

    private async Task ResetUIAsync()
    {
        _timeClockHelper.ResetHelper();
        LoggedTimeForTheDay = string.Empty;
        LoggedTimeForCurrentEntry = string.Empty;
        LoggedTimeForTheWeek = string.Empty;
        _didStartTimer = false;
        IsUserLocationVisible = false;
        ShouldContinueTimeClockTimer = false;
        IsMissingRequiredData = false;
        HasRequiredData = false;
        ShowClockInView = false;
        ShowClockOutView = false;
        _tempActivity = _tempEntryType = _tempProject = null;
        _clockInPin = null;
        _tempTimeClockEntry = null;
        IsSwitchInProgress = false;
        CanSwitchEntry = false;
        await Task.CompletedTask;
    }

    private async Task RetryLoadingDataAsync()
    {
        HideBanner();
        await LoadDataAsync(1);
    }

    /// <summary>
    /// Keeps a list of at most five recent items, newest first. Example: with five stored, a new id
    /// makes six; after sorting by date the oldest is removed. Picking an id already in the list
    /// only updates its date, which moves it to the front.
    /// </summary>
    private void SaveRecentSelectedItem(int selectedItemId, string key)
    {
        //Not available and not a user selection
        if (selectedItemId == -1)
            return;
        var recentSelectedItems = _persistedData.GetObject(key, new List<RecentSelectedItemDisplayModel>());
        var recentItem = recentSelectedItems.FirstOrDefault(item => item.SelectedItemId == selectedItemId);
        if (recentItem is not null)
            recentItem.SelectedDate = DateTime.Now;
        else
            recentSelectedItems.Add(new RecentSelectedItemDisplayModel
                                    {
                                        SelectedItemId = selectedItemId,
                                        SelectedDate = DateTime.Now
                                    });

        recentSelectedItems = recentSelectedItems.OrderByDescending(item => item.SelectedDate).ToList();
        if (recentSelectedItems.Count > 5)
            recentSelectedItems.RemoveAt(recentSelectedItems.Count - 1);
        _persistedData.PersistObject(key, recentSelectedItems);
    }

    private void SendAddButtonMessage(bool isAddingManualEntryAllowed)
    {
        // Broadcast through the default WeakReferenceMessenger to any page listening for whether
        // manual entries may be added.
        WeakReferenceMessenger.Default.Send(new AddingManualEntryAllowedMessage(isAddingManualEntryAllowed));
    }

    /// <summary>
    /// Once saved, persisted notes take priority over the entry's note. Only the first call after
    /// the key is removed seeds it from CurrentEntry, so CurrentEntry must be non-null. Returns the
    /// trimmed text, while NotesText shows a placeholder when blank.
    /// </summary>
    private string SetAndGetClockOutNotes()
    {
        if (!_persistedData.Contains("LastSavedNotes"))
            _persistedData.PersistValue("LastSavedNotes", _currentTimeClockData.CurrentEntry.Note);
        // A new entry has no note yet, which counts as empty.
        var notes = (_persistedData.GetValueOrDefault("LastSavedNotes", _currentTimeClockData.CurrentEntry.Note) ?? string.Empty).Trim();
        NotesText = notes.IsBlank() ? GetTranslation("AddTeamMemberNotes") : notes;
        return notes;
    }

    /// <summary>
    /// One fetch of active users feeds both the display list with its "All" option and the helper's
    /// list of employees with time zones.
    /// </summary>
    private async Task SetAvailableEmployeesAsync()
    {
        var timeClockUsers = await _timeClockRepository.GetActiveTimeClockUsers();
        _timeClockDataTransfer.AvailableEmployees = timeClockUsers
                                                   .Select(i => ((GenericListItem)i).ConvertToDisplayModel(_mapper, "All"))
                                                   .ToList();
        _timeClockHelper.AvailableEmployeesWithTimeZone.Clear();
        _timeClockHelper.AvailableEmployeesWithTimeZone.AddRange(timeClockUsers);
        OnPropertyChanged(nameof(_timeClockHelper.AvailableEmployeesWithTimeZone));
    }

    /// <summary>
    /// Item types other than the three handled here are ignored.
    /// </summary>
    private void SetPickerDisplay(TimeClockSelectableItemType itemType, SelectableItemDisplayModel selectedItem)
    {
        switch (itemType)
        {
            case TimeClockSelectableItemType.Project:
                SetSelectedProject(selectedItem.TypeId);
                break;
            case TimeClockSelectableItemType.Activity:
                SetSelectedActivity(selectedItem.TypeId);
                break;
            case TimeClockSelectableItemType.EntryType:
                SetSelectedEntryType(selectedItem.TypeId);
                break;
        }
    }

    /// <summary>
    /// If the id is available, it becomes the selection, the last-selected value and the persisted
    /// id, and moves to the front of the recent list. Otherwise the id leaves the recent list, and
    /// a given name shows as a name-only item; with no name the previous selection stays.
    /// </summary>
    private void SetSelectedActivity(int activityId, string activityName = "")
    {
        var activity = _timeClockDataTransfer.AvailableActivities.FirstOrDefault(i => i.TypeId == activityId);
        if (activity is not null)
        {
            SelectedActivity = activity;
            _timeClockDataTransfer.LastSelectedActivity = SelectedActivity;
            _persistedData.PersistValue("LastSelectedActivityId", activityId);
            SaveRecentSelectedItem(activity.TypeId, "RecentSelectedActivities");
        }
        else
        {
            RemoveRecentSelectableItem(activityId, "RecentSelectedActivities");
            if (activityName != string.Empty)
                SelectedActivity = new SelectableItemDisplayModel { Description = activityName }; 
        }
    }

    /// <summary>
    /// Same rules as SetSelectedActivity, applied to entry types and their own persisted keys.
    /// </summary>
    private void SetSelectedEntryType(int entryTypeId, string entryTypeName = "")
    {
        var entryType = _timeClockDataTransfer.AvailableEntryTypes.FirstOrDefault(i => i.TypeId == entryTypeId);
        if (entryType is not null)
        {
            SelectedEntryType = entryType;
            _timeClockDataTransfer.LastSelectedEntryType = SelectedEntryType;
            _persistedData.PersistValue("LastSelectedEntryTypeId", entryTypeId);
            SaveRecentSelectedItem(entryType.TypeId, "RecentSelectedEntryTypes");
        }
        else
        {
            RemoveRecentSelectableItem(entryTypeId, "RecentSelectedEntryTypes");
            if (entryTypeName != string.Empty)
                SelectedEntryType = new SelectableItemDisplayModel { Description = entryTypeName };
        }
    }

    /// <summary>
    /// Same as the other two setters, except that with neither a match nor a name it falls back to
    /// "No Project" with id -1 and persists that -1. Example: the default -99999999 from
    /// UpdateDefaultSelectedIds matches nothing and ends there.
    /// </summary>
    private void SetSelectedProject(int projectId, string projectName = "")
    {
        var project = _timeClockDataTransfer.AvailableProjects.FirstOrDefault(i => i.TypeId == projectId);
        // Called before SelectedProject changes, because UpdateProjectPinAsync compares the pick
        // with the old SelectedProject to decide whether to rebuild the pin; it is not awaited.
        UpdateProjectPinAsync(project).ConfigureAwait(false);
        if (project is not null)
        {
            SelectedProject = project;
            _timeClockDataTransfer.LastSelectedProject = SelectedProject;
            _persistedData.PersistValue("LastSelectedProjectId", projectId);
            SaveRecentSelectedItem(project.TypeId, "RecentSelectedProjects");
        }
        else
        {
            RemoveRecentSelectableItem(projectId, "RecentSelectedProjects");
            if (!projectName.IsBlank())
            {
                SelectedProject = new SelectableItemDisplayModel { Description = projectName };
            }
            else
            {
                SelectedProject = new SelectableItemDisplayModel() { TypeId = -1, Description = "No Project" };
                _persistedData.PersistValue("LastSelectedProjectId", -1);
                _timeClockDataTransfer.LastSelectedProject = SelectedProject;
            }
        }
    }

    /// <summary>
    /// Uses the clock-in layout with the map hidden; setting ShowClockInView also hides the
    /// clock-out view.
    /// </summary>
    private async Task SetUIAsMissingRequiredData()
    {
        IsMissingRequiredData = true;
        IsMapVisible = false;
        IsUserLocationVisible = true;
        ShowClockInView = true;
        await Task.CompletedTask;
    }

    /// <summary>
    /// Only starts from the clock-out view. The selections and running entry are captured before
    /// IsSwitchInProgress reaches DisplayClockInViewAsync, which then leaves the timer flag on.
    /// </summary>
    private async Task StartSwitchAsync()
    {
        if (ShowClockInView)
            return;
        IsSwitchInProgress = true;
        _tempActivity = SelectedActivity;
        _tempEntryType = SelectedEntryType;
        _tempProject = SelectedProject;
        _tempTimeClockEntry = _currentTimeClockData.CurrentEntry;
        await DisplayClockInViewAsync();
        await Task.CompletedTask;
    }

    /// <summary>
    /// The values are refreshed now and then every second while the timer flag is on; a later
    /// start takes over from this one. Callers do not await it.
    /// </summary>
    private async Task StartTimerForCurrentEntry()
    {
        // Example: the first start gets run 1; a second start makes _timerRun 2, so after its next
        // delay the first loop sees 1 ≠ 2 and ends.
        var run = ++_timerRun;
        while (ShouldContinueTimeClockTimer && run == _timerRun)
        {
            await UpdateTimerValuesAsync();
            await Task.Delay(1000);
        }
    }

    /// <summary>
    /// An invalid position leaves no clock-in pin and skips the map refresh.
    /// </summary>
    private async Task UpdateClockInPinAsync(Position clockInPosition)
    {
        _clockInPin = null;
        if (_locationHelper.IsPositionValid(clockInPosition))
        {
            _clockInPin = _locationHelper.GetCustomPin(_currentTimeClockData.CurrentEntry?.TimeEntryId,
                                                       GetTranslation("ClockIn"),
                                                       clockInPosition,
                                                       "ic_map_in.png");

            await UpdateMapPinsAsync();
        }
    }

    /// <summary>
    /// Load is null during the permission check, so the messenger handler and
    /// HandleAppStatusChanged skip loading until it is rebuilt at the end. Granted refreshes the
    /// location and pins, denied on iOS opens the app settings, and any other status shows a
    /// dialog.
    /// </summary>
    private async Task ForceUserToAllowLocationServicesAsync()
    {
        Load = null;
        var permissions = await _locationHelper.CheckLocationPermissionsAsync();
        switch (permissions)
        {
            case PermissionStatus.Granted:
                await UpdateUserLocationAsync(true);
                await UpdateMapPinsAsync();
                break;

            case PermissionStatus.Denied when ClientConstants.BuildConfiguration.Platform == BuildPlatforms.iOS:
                _device.NavigateToPhoneAppSettings();
                break;

            default:
                await DisplayMessage(GetTranslation("Your_Location_NotShared"), GetTranslation("ClockInLocationDataNotAvailable"));
                break;
        }
        Load = BaseCommand.FromTask(async () => await LoadTabDataAsync());
    }

    private async Task UpdateUserLocationAsync(bool showLocationNotSharedMessage = false)
    {
        // The same Load guard as in ForceUserToAllowLocationServicesAsync applies while the
        // location is read.
        Load = null;
        _currentLocation = null;
        var permissionStatus = await _locationHelper.CheckLocationPermissionsAsync();
        if (permissionStatus == PermissionStatus.Granted)
            _currentLocation = await _locationHelper.GetCurrentUserLocation();
        // Location pins and views are shown only when a position came back.
        IsUserLocationVisible = _currentLocation is not null;

        if (_currentLocation is null && showLocationNotSharedMessage)
            await DisplayMessage(GetTranslation("Your_Location_NotShared"), GetTranslation("ClockInLocationDataNotAvailable"));
        Load = BaseCommand.FromTask(async () => await LoadTabDataAsync());
    }

    /// <summary>
    /// -99999999 is the "never saved" default. Activity and entry type fall back to the first
    /// available item when the saved id is missing from the current lists, so both lists must be
    /// non-empty; DisplayClockInViewAsync and DisplayClockOutViewAsync check that first. The project gets no such fallback and
    /// ends up as "No Project".
    /// </summary>
    private void UpdateDefaultSelectedIds()
    {
        _timeClockHelper.PreviouslySelectedProjectId = _persistedData.GetValueOrDefault("LastSelectedProjectId", -99999999);
        _timeClockHelper.PreviouslySelectedActivityId = _persistedData.GetValueOrDefault("LastSelectedActivityId", -99999999);
        // Example: saved activity 12 with available ids [3, 5] falls back to 3, the first activity
        // in description order, since UpdateTimeClockSelectableData sorts activities by
        // description.
        if (_timeClockDataTransfer.AvailableActivities.All(i => i.TypeId != _timeClockHelper.PreviouslySelectedActivityId))
            _timeClockHelper.PreviouslySelectedActivityId = _timeClockDataTransfer.AvailableActivities.First().TypeId;

        _timeClockHelper.PreviouslySelectedEntryTypeId = _persistedData.GetValueOrDefault("LastSelectedEntryTypeId", -99999999);
        if (_timeClockDataTransfer.AvailableEntryTypes.All(i => i.TypeId != _timeClockHelper.PreviouslySelectedEntryTypeId))
            _timeClockHelper.PreviouslySelectedEntryTypeId = _timeClockDataTransfer.AvailableEntryTypes.First().TypeId;
    }

    /// <summary>
    /// The map is shown only when there is at least one pin. The current-location pin only shapes
    /// the visible region and is not added to PinDisplayModels. Example: no project pin, no
    /// clock-in pin, valid location gives a visible map centred on the user with no pins.
    /// </summary>
    private async Task UpdateMapPinsAsync()
    {
        _customPinsToAdd.Clear();
        if (_selectedProjectPin is not null)
            _customPinsToAdd.Add(_selectedProjectPin);
        if (_clockInPin is not null)
            _customPinsToAdd.Add(_clockInPin);
        IsMapVisible = false;
        var pins = new List<CustomPinDisplayModel>();
        pins.AddRange(_customPinsToAdd);
        if (_currentLocation is not null)
        {
            // Only latitude and longitude are copied into the new Position that the pin is built
            // from.
            var currentLocation = new Position
                                  {
                                      Latitude = _currentLocation.Latitude, Longitude = _currentLocation.Longitude
                                  };
            if (_locationHelper.IsPositionValid(currentLocation))
            {
                var currentLocationCustomPin = _locationHelper.GetCustomPin(-1, "CurrentLocation", currentLocation, "");
                pins.Add(currentLocationCustomPin);
            }
        }
        if (pins.Any())
        {
            IsMapVisible = true;
            MoveMapTo = _locationHelper.GetVisibleRegion(pins);
            PinDisplayModels.ReplaceRange(_customPinsToAdd);
        }
        // Sent on every call, including when nothing is shown.
        WeakReferenceMessenger.Default.Send(new PinsReadyMessage());
        await Task.CompletedTask;
    }

    /// <summary>
    /// A null project clears the pin; the same project as SelectedProject keeps the existing pin.
    /// Either way the map is redrawn. Otherwise the pin is rebuilt from the matching project's
    /// coordinates, with a new Guid as its title.
    /// </summary>
    private async Task UpdateProjectPinAsync(SelectableItemDisplayModel selectedProject)
    {
        if (selectedProject is null || selectedProject.TypeId == SelectedProject?.TypeId)
        {
            _selectedProjectPin = selectedProject is not null ? _selectedProjectPin : null;
            await UpdateMapPinsAsync();
            return;
        }
        IsSelectedProjectChanged = true;
        var projectLocation = new Position();
        var tempProjectBasicInfo = _currentTimeClockData.Projects.FirstOrDefault(proj => proj.ProjectId == selectedProject.TypeId);
        if (IsProjectPositionValid(tempProjectBasicInfo))
        {
            projectLocation.Latitude = tempProjectBasicInfo.Latitude;
            projectLocation.Longitude = tempProjectBasicInfo.Longitude;
            _selectedProjectPin = _locationHelper.GetCustomPin(tempProjectBasicInfo.ProjectId,
                                                               Guid.NewGuid().ToString(),
                                                               projectLocation,
                                                               "ic_home_alt.png");
        }
        else
        {
            _selectedProjectPin = null;
        }
        await UpdateMapPinsAsync();
    }

    private async Task UpdateTimeClockSelectableData()
    {
        // Entry types keep the repository's order, while activities are sorted by description,
        // which decides the First() fallback in UpdateDefaultSelectedIds.
        _timeClockDataTransfer = new TimeClockSelectablesDataTransfer
                                 {
                                   AvailableEntryTypes = _currentTimeClockData.EntryTypes.Select(i => i.ConvertToDisplayModel("All")).ToList(),
                                   AvailableActivities = _currentTimeClockData.Activities.OrderBy(i => i.Description).Select(i => i.ConvertToDisplayModel("All")).ToList(),
                                 };
        // Projects are copied only when the data includes them.
        if (_currentTimeClockData?.Projects is not null)
        {
            _timeClockDataTransfer.AvailableProjects?.Clear();
            _timeClockDataTransfer.AvailableProjects = new List<SelectableItemDisplayModel>();
            _timeClockDataTransfer.AvailableProjects.AddRange(_currentTimeClockData.Projects.Select(p => p.ConvertToDisplayModel()));
        }
        await SetAvailableEmployeesAsync();

        // The add/edit page and the picker page get the same transfer object, and the entries list
        // gets only the employees.
        NavigationHelper.SendDataToModel<INewTimeClockViewModel, IAddEditTimeEntryPageViewModel>(_timeClockDataTransfer);
        NavigationHelper.SendDataToModel<INewTimeClockViewModel, ITimeClockSelectableItemsPageViewModel>(_timeClockDataTransfer);
        NavigationHelper.SendDataToModel<INewTimeClockViewModel, ITimeClockEntriesViewModel>(_timeClockDataTransfer.AvailableEmployees);
    }

    /// <summary>
    /// With a running entry, the day and week totals are combined with the entry's start time and
    /// the GMT offset, and the current-entry timer is computed from that start time. In the
    /// clock-in view only the stored totals show, and the current-entry timer shows the
    /// placeholder.
    /// </summary>
    private async Task UpdateTimerValuesAsync()
    {
        if (!ShowClockInView)
        {
            LoggedTimeForCurrentEntry = _dateTimeHelper.GetLoggedTimeClockFormattedHoursHoursAndMinutes(_currentTimeClockData.CurrentEntry.StartTimeUtc.GetValueOrDefault());
            LoggedTimeForTheDay = _dateTimeHelper.GetTimeClockFormattedHoursAndMinutes(_currentTimeClockData.LoggedTimeForTheDay,
       _currentTimeClockData.CurrentEntry.StartTimeUtc.GetValueOrDefault(),
       _currentTimeClockData.ActualGMTOffSetMilliSeconds);
            LoggedTimeForTheWeek = _dateTimeHelper.GetTimeClockFormattedHoursAndMinutes(_currentTimeClockData.LoggedTimeForTheWeek,
       _currentTimeClockData.CurrentEntry.StartTimeUtc.GetValueOrDefault(),
       _currentTimeClockData.ActualGMTOffSetMilliSeconds);
        }
        else
        {
            LoggedTimeForTheWeek = _dateTimeHelper.GetTimeClockFormattedHoursAndMinutes(_currentTimeClockData.LoggedTimeForTheWeek);
            LoggedTimeForTheDay = _dateTimeHelper.GetTimeClockFormattedHoursAndMinutes(_currentTimeClockData.LoggedTimeForTheDay);
            LoggedTimeForCurrentEntry = DefaultDayLoggedTime;
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Run through Task.Run after clock actions; while offline the data is left as it is.
    /// </summary>
    private async Task UpdateTimeClockData()
    {
        if (!IsAppOffline)
            _currentTimeClockData = await _timeClockRepository.GetTimeClockData(false);
    }

    #endregion Methods

}
