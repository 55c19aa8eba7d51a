/*
 * Drives the details page for one time clock entry. It takes the entry and permission flags
 * through TransferredData, formats times, dates and totals, chooses the location banners and
 * indicator icons, builds map pins and a visible region, and lists the entry's change history.
 * LoadDataAsync is the central refresh; the Load command, ClockOutAsync and DisplayErrorMessage
 * all run it, and a flag set by ReceiveData makes its next run fetch the entry from the server.
 * Clocking out goes through the time clock repository, then reloads or locally adjusts the entry
 * and notifies two other view models. Pins, history and toolbar updates reach the view as
 * WeakReferenceMessenger messages.
 */
using Acr.UserDialogs;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Constants.Enums.TimeClock;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.TimeClock;
using SyreRa.Core.Entities.Messages;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.TimeClock;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.TimeClock;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DisplayConversion;
using SyreRa.UI.Entities.Interfaces.Location;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.PageModels.MainTabs.TimeClock
{
    public class TimeEntryDetailsPageViewModel : NavigatingViewModel, ITimeEntryDetailsPageViewModel
    {
        /// <summary>
        /// Validation error code that DisplayErrorMessage looks for in a failed clock-out result;
        /// when it is present the entry is treated as already clocked out and resynced from the
        /// server.
        /// </summary>
        private const int TimeSheetsUserNotClockedIn = -1713;

        private readonly IDateTimeHelper _dateTimeHelper;
        private readonly INewLocationHelper _locationHelper;
        private readonly IPersistedDataWrapper _persistedData;
        private readonly ITimeClockRepository _timeClockRepository;
        private readonly IToastHelper _toastHelper;
        private bool _canManageTimeClock;
        private bool _canEditTimeEntry;
        private string _clockInDisplay;
        private string _clockInIndicatorImageSource;
        private string _clockOutDisplay;
        private string _clockOutIndicatorImage;
        /// <summary>
        /// Set by TransferredData, replaced by ReceiveData and by server reloads; the
        /// expression-bodied properties such as EmployeeName read it directly, so they throw while
        /// it is null.
        /// </summary>
        private TimeClockEntry _currentEntry;
        private string _entryDateDisplay;
        private bool _isClockOutButtonVisible;
        private string _noLocationTimeEntryBannerText;
        private string _offSiteTimeEntryBannerText;
        private bool _showClockInAlertImage;
        private bool _showClockOutAlertImage;
        private bool _showMap;
        private bool _showNoLocationTimeEntryBanner;
        private bool _showOffSiteTimeEntryBanner;
        private string _totalHoursDisplay;
        /// <summary>
        /// Set when the edit page's view model sends a bool through ReceiveData; the next
        /// LoadDataAsync fetches the entry by id and clears it, so the reload happens once.
        /// </summary>
        private bool _shouldLoadEntryFromServer;
        private bool _isTimeEntrySynced;

        public TimeEntryDetailsPageViewModel(INewLocationHelper locationHelper,
            IDateTimeHelper dateTimeHelper,
            IPersistedDataWrapper persistedData,
            IToastHelper toastHelper,
            IAnalyticsService analyticsService,
            IMessageDialogService dialogService,
            IUserDataHelper userDataHelper,
            INavigationHelper navigationHelper,
            ITimeClockRepository timeClockRepository)
            : base(analyticsService, dialogService, userDataHelper, navigationHelper)
        {
            _locationHelper = locationHelper;
            _dateTimeHelper = dateTimeHelper;
            _persistedData = persistedData;
            _toastHelper = toastHelper;
            _timeClockRepository = timeClockRepository;

            // Load exposes LoadDataAsync to the view; ClockOut and NavigateToEditEntry wrap the
            // matching private methods below.
            Load = BaseCommand.FromTask(LoadDataAsync);
            Pins = [];
            ChangeHistoryList = [];
            ClockOut = BaseCommand.FromTask(ClockOutAsync);
            NavigateToEditEntry = BaseCommand.FromTask(NavigateToEditEntryAsync);

            LocalStorageDocuments =
            [
                "tc_003",
                "tc_004"
            ];
        }

        #region Properties

        public string ActivityName => _currentEntry.CostCodeName;

        public bool CanEditTimeEntry
        {
            get => _canEditTimeEntry;
            set => this.SetProperty(ref _canEditTimeEntry, value);
        }

        public bool CanManageTimeClock
        {
            get => _canManageTimeClock;
            set => this.SetProperty(ref _canManageTimeClock, value);
        }

        public ObservableRangeCollection<TimeEntryHistoryDisplayModel> ChangeHistoryList { get; set; }
        public string ClockInDisplay
        {
            get => _clockInDisplay;
            set => this.SetProperty(ref _clockInDisplay, value);
        }

        public string ClockInIndicatorImageSource
        {
            get => _clockInIndicatorImageSource;
            set => this.SetProperty(ref _clockInIndicatorImageSource, value);
        }

        public ICommand ClockOut { get; }

        public string ClockOutDisplay
        {
            get => _clockOutDisplay;
            set => this.SetProperty(ref _clockOutDisplay, value);
        }

        public string ClockOutIndicatorImageSource
        {
            get => _clockOutIndicatorImage;
            set => this.SetProperty(ref _clockOutIndicatorImage, value);
        }

        /// <summary>
        /// Plain first and last name joined by a space; ClockOutAsync also uses it as the prefix of
        /// the multi-day toast for another employee's entry.
        /// </summary>
        public string EmployeeName => _currentEntry.UserFirstName + " " + _currentEntry.UserLastName;

        public string EntryDateDisplay
        {
            get => _entryDateDisplay;
            set => this.SetProperty(ref _entryDateDisplay, value);
        }

        public string EntryTypeName => _currentEntry.ContractorTimeEntryTypeName;

        public bool IsClockOutButtonVisible
        {
            get => _isClockOutButtonVisible;
            set => this.SetProperty(ref _isClockOutButtonVisible, value);
        }

        /// <summary>
        /// Auto-property without change notification; LoadDataAsync resets it to false and
        /// LoadHistoryAsync sets it from the history response.
        /// </summary>
        public bool IsManualEntry { get; set; }

        /// <summary>
        /// No change notification is raised for this; CreatePinsAsync assigns it from
        /// GetVisibleRegion before sending PinsReadyMessage.
        /// </summary>
        public Microsoft.Maui.Maps.MapSpan MoveMapTo { get; set; }

        public ICommand NavigateToEditEntry { get; }

        public string NoLocationTimeEntryBannerText
        {
            get => _noLocationTimeEntryBannerText;
            set => this.SetProperty(ref _noLocationTimeEntryBannerText, value);
        }

        public string Note => _currentEntry.Note;

        public string OffSiteTimeEntryBannerText
        {
            get => _offSiteTimeEntryBannerText;
            set => this.SetProperty(ref _offSiteTimeEntryBannerText, value);
        }

        public ObservableRangeCollection<CustomPinDisplayModel> Pins { get; set; }

        /// <summary>
        /// A blank project name falls back to the literal "No Project", which is not passed through
        /// GetTranslation like the other labels.
        /// </summary>
        public string ProjectName => _currentEntry.ProjectName.IsBlank() ? "No Project" : _currentEntry.ProjectName;

        public bool ShowClockInIndicatorImage
        {
            get => _showClockInAlertImage;
            set => this.SetProperty(ref _showClockInAlertImage, value);
        }

        public bool ShowClockOutIndicatorImage
        {
            get => _showClockOutAlertImage;
            set => this.SetProperty(ref _showClockOutAlertImage, value);
        }

        public bool ShowMap
        {
            get => _showMap;
            set => this.SetProperty(ref _showMap, value);
        }

        public bool ShowNoLocationTimeEntryBanner
        {
            get => _showNoLocationTimeEntryBanner;
            set => this.SetProperty(ref _showNoLocationTimeEntryBanner, value);
        }

        public bool ShowOffSiteTimeEntryBanner
        {
            get => _showOffSiteTimeEntryBanner;
            set => this.SetProperty(ref _showOffSiteTimeEntryBanner, value);
        }

        public string TotalHoursDisplay
        {
            get => _totalHoursDisplay;
            set => this.SetProperty(ref _totalHoursDisplay, value);
        }

        /// <summary>
        /// Recomputed on every read from TotalHoursDisplay, e.g. "8:05" becomes "8h 05m";
        /// RaisePropertyChangedEvents raises it explicitly because nothing else does.
        /// </summary>
        public string TotalLoggedHoursMapDisplay => GetLoggedTimeMapDisplay();

        /// <summary>
        /// Expects a Tuple of entry, can-manage flag and synced flag, the same shape
        /// NavigateToEditEntryAsync sends to the edit page. Any other type makes the cast throw
        /// InvalidCastException, and a null value throws when Item1 is read.
        /// </summary>
        public override object TransferredData
        {
            set
            {
                Tuple<TimeClockEntry, bool, bool> receivedObject = (Tuple<TimeClockEntry, bool, bool>)value;
                _currentEntry = receivedObject.Item1;
                CanManageTimeClock = receivedObject.Item2;
                IsTimeEntrySynced = receivedObject.Item3;
            }
        }

        public bool IsTimeEntrySynced
        {
            get => _isTimeEntrySynced;
            set => this.SetProperty(ref _isTimeEntrySynced, value);
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Re-evaluates the offline screen and edit permission for the three known status strings;
        /// any other value, or a non-string that the as cast turns into null, falls to default and
        /// changes nothing.
        /// </summary>
        public override async void HandleAppStatusChanged(object statusConstants)
        {
            base.HandleAppStatusChanged(statusConstants);

            switch (statusConstants as string)
            {
                case "Offline":
                case "LocalOnly":
                case "Online":
                    CheckAndHandleOfflineTimeClockNotSupported();
                    break;

                default:
                    break;
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Nothing is cleared; the entry and display state stay until the next TransferredData or
        /// LoadDataAsync replaces them.
        /// </summary>
        protected override async Task ClearModelData()
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Plain average of latitudes and of longitudes, e.g. (40, -74) and (41, -73) give (40.5,
        /// -73.5); it does not follow the earth's curve.
        /// </summary>
        private Microsoft.Maui.Devices.Sensors.Location CalculateMidPoint(Position start, Position end)
        {
            double midPointLatitude = (start.Latitude + end.Latitude) / 2;
            double midPointLongitude = (start.Longitude + end.Longitude) / 2;

            return new Microsoft.Maui.Devices.Sensors.Location(midPointLatitude, midPointLongitude);
        }

        /// <summary>
        /// Returns true when the point lies outside the job site. The helper converts the distance
        /// from miles to meters, which is compared with JobSiteRadius, so the radius is read as
        /// meters. If the helper gives 805 m and the radius is 500, the result is true; a distance
        /// exactly equal to the radius counts as on site.
        /// </summary>
        private bool CheckTimeEntryPositionFromJobSite(double timeEntryDistanceFromProjectInMiles)
        {
            double clockInDistanceFromJobSiteInMeters =
                _locationHelper.ConvertMilesToMeters(timeEntryDistanceFromProjectInMiles);

            if (clockInDistanceFromJobSiteInMeters > _currentEntry.JobSiteRadius)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// IsBusy is set here and cleared in finally; the LoadDataAsync call near the end also
        /// clears it in its own finally. Exceptions are logged and passed to ErrorHappened, not
        /// rethrown.
        /// </summary>
        private async Task ClockOutAsync()
        {
            try
            {
                IsBusy = true;

                // For the user's own entry this sends the note kept under LastSavedNotes rather
                // than the entry's current note; another employee's entry sends its own trimmed
                // note.
                _currentEntry.Note = GetClockOutNotes();

                Position currentLocation = await _locationHelper.GetCurrentUserLocation();

                // Without a location the entry keeps whatever clock-out position it already had;
                // with one, the GPS accuracy is stored rounded to a whole number.
                if (currentLocation is not null)
                {
                    _currentEntry.ClockOutPosition = currentLocation;
                    _currentEntry.ClockOutGpsAccuracyRadius = Convert.ToInt32(currentLocation.Accuracy);
                }

                ClockOutOperationResult result = await _timeClockRepository.ClockOutAsync(_currentEntry, IsAppOffline);

                // A null result is given an empty error list so DisplayErrorMessage's Contains
                // check can run; it then shows the generic clock-out error.
                if (result is null)
                {
                    result = new ClockOutOperationResult { ValidationErrorList = [] };
                    await DisplayErrorMessage(result);
                    return;
                }

                if (result.ValidationErrorList.Any())
                {
                    await DisplayErrorMessage(result);
                    return;
                }

                // When the repository reports that the clock-out will produce multiple entries,
                // the toast wording differs for the signed-in user's own entry and for another
                // employee's, where the employee name is prefixed.
                if (result.WillClockOutResultInMultipleEntries)
                {
                    if (_currentEntry.UserId == UserData.UserId)
                        await _toastHelper.DisplayAlert(GetTranslation("MultipleDay_SameUser_ClockOut_ToastMessage"),
                                                        ToastDuration.Long);
                    else
                        await _toastHelper.DisplayAlert(EmployeeName + GetTranslation("MultipleDay_DifferentUser_ClockOut_ToastMessage_SubString"),
                                                        ToastDuration.Long);
                }

                // The saved note is dropped only for the user's own entry, so the next
                // GetClockOutNotes call stores that entry's current note afresh; another
                // employee's clock-out leaves the key alone.
                if (_currentEntry.UserId == UserData.UserId)
                    _persistedData.RemoveValue("LastSavedNotes");

                // LastRefreshTime is reset to DateTime.MinValue, the same as DisplayErrorMessage
                // does after its resync.
                LastRefreshTime = DateTime.MinValue;

                // A TimeEntryId of null or -1 is treated as having no id to fetch, and offline
                // nothing is fetched either; then the local entry is kept and its EndTime shifted
                // by UserInfo.GMTOffset hours, e.g. an offset of -5 moves 17:00 to 12:00.
                if (_currentEntry.TimeEntryId is not null and not -1 && !IsAppOffline)
                {
                    _currentEntry = await _timeClockRepository.GetTimeClockEntryDetails(_currentEntry.TimeEntryId ?? 0);
                }
                else
                {
                    _currentEntry.EndTime = _currentEntry.EndTime.GetValueOrDefault().AddHours(UserInfo.GMTOffset);
                }

                // The total is recomputed from the refreshed or shifted times; a missing StartTime
                // or EndTime becomes DateTime.MinValue through GetValueOrDefault.
                TotalHoursDisplay = _dateTimeHelper.GetTimeClockFormattedHoursAndMinutes(_currentEntry.StartTime.GetValueOrDefault(), _currentEntry.EndTime.GetValueOrDefault());

                IsClockOutButtonVisible = false;

                LogEvent("ClockedOutFromEntryDetail", UserData.UserId.ToString());
                // Both calls send true from this view model's type to the entries list view model
                // and the new time clock view model, the same pair DisplayErrorMessage notifies
                // after its resync.
                NavigationHelper.SendDataToModel<ITimeEntryDetailsPageViewModel, ITimeClockEntriesViewModel>(true);
                NavigationHelper.SendDataToModel<ITimeEntryDetailsPageViewModel, INewTimeClockViewModel>(true);


                // Properties derived from _currentEntry are raised first, then LoadDataAsync
                // rebuilds banners, history and pins from the updated entry.
                RaisePropertyChangedEvents();
                await LoadDataAsync();
            }
            catch (Exception exception)
            {
                LogEvent("FailedtoClockOutFromEntryDetail", UserData.UserId.ToString());
                ErrorHappened(exception);
            }
            finally
            {
                IsBusy = false;
            }
    }

        /// <summary>
        /// Builds up to three pins, for the project, the clock-in and the clock-out, skipping any
        /// position IsPositionValid rejects; each pin uses the project name as its Id. Old pins are
        /// cleared first, and the message goes out only when at least one pin exists.
        /// </summary>
        private async Task CreatePinsAsync()
        {
            Pins.Clear();

            List<CustomPinDisplayModel> customPins = [];

            Position projectPosition = _currentEntry.ProjectPosition;

            if (IsPositionValid(projectPosition))
            {
                customPins.Add(new()
                {
                    Address = string.Empty,
                    Id = _currentEntry.ProjectName,
                    ImageSource = "ic_home_alt.png",
                    Label = _currentEntry.ProjectName,
                    Position = new Position(projectPosition.Latitude, projectPosition.Longitude),
                    Type = (int)PinType.AddressOrBusiness
                });
            }

            Position clockInPosition = _currentEntry.ClockInPosition;

            if (IsPositionValid(clockInPosition))
            {
                customPins.Add(new()
                {
                    Address = string.Empty,
                    Id = _currentEntry.ProjectName,
                    ImageSource = "ic_map_in.png",
                    Label = GetTranslation("ClockIn"),
                    Position = new Position(clockInPosition.Latitude, clockInPosition.Longitude),
                    Type = (int)PinType.AddressOrBusiness
                });
            }

            Position clockOutPosition = _currentEntry.ClockOutPosition;

            if (IsPositionValid(clockOutPosition))
            {
                customPins.Add(new()
                {
                    Address = string.Empty,
                    Id = _currentEntry.ProjectName,
                    ImageSource = "ic_map_out.png",
                    Label = GetTranslation("ClockOut"),
                    Position = new(clockOutPosition.Latitude, clockOutPosition.Longitude),
                    Type = (int)PinType.AddressOrBusiness
                });
            }

            // The map region is computed from the same positions whether or not any pin was added.
            MoveMapTo = GetVisibleRegion();

            Pins.AddRange(customPins);

            if (!Pins.Any()) return;

            // The spread puts the pins into a new array, so receivers hold an array that later
            // Clear and AddRange calls on Pins do not change.
            WeakReferenceMessenger.Default.Send(new PinsReadyMessage([.. Pins]));
            await Task.CompletedTask;
        }

        /// <summary>
        /// Shows one dialog based on the result's error codes. Only the already-clocked-out code
        /// also resyncs: it drops the saved note, reloads the entry from the server, hides the
        /// clock-out button, notifies the two other view models and runs LoadDataAsync. Any other
        /// code, or an empty list, shows the generic clock-out error and changes nothing else.
        /// </summary>
        private async Task DisplayErrorMessage(OperationResult result)
        {
            bool shouldSwitchContext = false;
            UserData userData = UserData;

            ValidationErrorModel validationError;
            if (result.ValidationErrorList.Contains(TimeSheetsUserNotClockedIn))
            {
                LogEvent("ClockOutUnSuccessfullfromEntryDetailasUserAlreadyClockedout", userData.UserId.ToString());
                validationError = new()
                {
                    Title = GetTranslation("Already_ClockedOutError_Title"),
                    Content = GetTranslation("Already_ClockedOutError_Body")
                };
                shouldSwitchContext = true;
            }
            else
            {
                validationError = new()
                {
                    Title = GetTranslation("Default_Error_Title"),
                    Content = GetTranslation("ClockOutError")
                };
            }

            await DisplayMessage(validationError.Title, validationError.Content);

            if (shouldSwitchContext)
            {
                _persistedData.RemoveValue("LastSavedNotes");

                LastRefreshTime = DateTime.MinValue;

                // A null TimeEntryId is sent to the repository as 0.
                _currentEntry = await _timeClockRepository.GetTimeClockEntryDetails(_currentEntry.TimeEntryId ?? 0);

                TotalHoursDisplay = _dateTimeHelper.GetTimeClockFormattedHoursAndMinutes(_currentEntry.StartTime.GetValueOrDefault(), _currentEntry.EndTime.GetValueOrDefault());

                IsClockOutButtonVisible = false;

                RaisePropertyChangedEvents();
                NavigationHelper.SendDataToModel<ITimeEntryDetailsPageViewModel, ITimeClockEntriesViewModel>(true);
                NavigationHelper.SendDataToModel<ITimeEntryDetailsPageViewModel, INewTimeClockViewModel>(true);
                await LoadDataAsync();
            }
        }

        /// <summary>
        /// Formats one history item's changes. A leading "Clocked in" or "Clocked out" returns only
        /// the first change string, unchanged; anything else becomes one bullet line per change,
        /// e.g. ["Start time changed", "Note changed"] gives "• Start time changed." and "• Note
        /// changed." joined by a newline. An empty list returns an empty string.
        /// </summary>
        private string GetChangeString(List<string> changes)
        {
            if (!changes.Any()) return string.Empty;

            string changeType = GetChangeType(changes);
            if (changeType != "edited this entry.") return changes[0];

            List<string> changesList = [.. changes.Select(c => "• " + c + ".")];
            string finalChangesString = string.Join("\n", changesList);

            return finalChangesString;
        }

        /// <summary>
        /// Maps the first change to a sentence ending; GetChangeString only compares the result
        /// with "edited this entry.", which separates clock-in and clock-out items from edits.
        /// </summary>
        private string GetChangeType(List<string> changes)
        {
            if (!changes.Any()) return string.Empty;

            string changeTypeString = changes.FirstOrDefault() switch
            {
                "Clocked in" => "clocked in.",
                "Clocked out" => "clocked out.",
                _ => "edited this entry.",
            };

            return changeTypeString;
        }

        /// <summary>
        /// For the user's own entry, the first call stores the entry's note under LastSavedNotes,
        /// so later calls return that stored text rather than the current note; another user's
        /// entry keeps its own note. Trimmed (no note counts as empty).
        /// </summary>
        private string GetClockOutNotes()
        {
            if (_currentEntry.UserId != UserData.UserId)
                return (_currentEntry.Note ?? string.Empty).Trim();

            if (!_persistedData.Contains("LastSavedNotes"))
                _persistedData.PersistValue("LastSavedNotes", _currentEntry.Note);

            return (_persistedData.GetValueOrDefault("LastSavedNotes", _currentEntry.Note) ?? string.Empty).Trim();
        }

        /// <summary>
        /// Relies on TotalHoursDisplay holding hours and minutes separated by a colon; blank text
        /// or text without a colon gives an empty string, and parts after the second are ignored.
        /// </summary>
        private string GetLoggedTimeMapDisplay()
        {
            if (TotalHoursDisplay.IsBlank()) return string.Empty;

            string[] splitTimes = TotalHoursDisplay.Split(':');
            if (splitTimes.Length < 2) return string.Empty;

            string timeToDisplay = splitTimes[0] + "h " + splitTimes[1] + "m";
            return timeToDisplay;
        }

        /// <summary>
        /// Picks the map center and radius. With a project position it centers between the project
        /// and whichever clock point lies farther from it, and the radius is that larger distance,
        /// at least 0.186 miles, times 1.05. Clock-in at 0.5 and clock-out at 1.2 miles give the
        /// project–clock-out midpoint and 1.26 miles. Without a project position it uses the clock
        /// positions instead.
        /// </summary>
        private Microsoft.Maui.Maps.MapSpan GetVisibleRegion()
        {
            double distance = 0.186; // minimum radius in miles (in case they are in the same position)
            double distanceMultiplier = 1.05; // Zoom out a little extra so the markers are not all the way off the screen

            // Fallback center, kept only when no position is valid; the radius then stays the
            // unscaled 0.186 miles.
            Microsoft.Maui.Devices.Sensors.Location mapCenter = new(40.713276, -74.005974);
            double clockInToProjectDist = 0;
            double clockOutToProjectDist = 0;
            double clockInToClockOutDist = 0;

            if (IsPositionValid(_currentEntry.ProjectPosition)) // center on the project site
            {
                mapCenter = new(_currentEntry.ProjectPosition.Latitude, _currentEntry.ProjectPosition.Longitude);

                if (IsPositionValid(_currentEntry.ClockInPosition))
                {
                    clockInToProjectDist = _locationHelper.GetDistanceTo(_currentEntry.ProjectPosition, _currentEntry.ClockInPosition, Microsoft.Maui.Devices.Sensors.DistanceUnits.Miles);
                    mapCenter = CalculateMidPoint(_currentEntry.ProjectPosition, _currentEntry.ClockInPosition);
                }

                if (IsPositionValid(_currentEntry.ClockOutPosition))
                {
                    clockOutToProjectDist = _locationHelper.GetDistanceTo(_currentEntry.ProjectPosition, _currentEntry.ClockOutPosition, Microsoft.Maui.Devices.Sensors.DistanceUnits.Miles);

                    // use the longest distance for the center to ensure both pins show, but use midpoint between them for 1 directional entries
                    if (clockOutToProjectDist > clockInToProjectDist)
                        mapCenter = CalculateMidPoint(_currentEntry.ProjectPosition, _currentEntry.ClockOutPosition);
                }

                distance = Math.Max(distance, Math.Max(clockInToProjectDist, clockOutToProjectDist)) * distanceMultiplier;
            }
            else
            {
                if (IsPositionValid(_currentEntry.ClockInPosition))
                {
                    mapCenter = new(_currentEntry.ClockInPosition.Latitude, _currentEntry.ClockInPosition.Longitude);
                    if (IsPositionValid(_currentEntry.ClockOutPosition))
                    {
                        clockInToClockOutDist = _locationHelper.GetDistanceTo(_currentEntry.ClockInPosition, _currentEntry.ClockOutPosition, Microsoft.Maui.Devices.Sensors.DistanceUnits.Miles);
                        mapCenter = CalculateMidPoint(_currentEntry.ClockInPosition, _currentEntry.ClockOutPosition);
                    }

                    // With only a clock-in position this gives 0.186 × 1.05 ≈ 0.195 miles; without
                    // a clock-in position the radius is never scaled.
                    distance = Math.Max(distance, clockInToClockOutDist) * distanceMultiplier;
                }

                if (IsPositionValid(_currentEntry.ClockOutPosition))
                    mapCenter = new(_currentEntry.ClockOutPosition.Latitude, _currentEntry.ClockOutPosition.Longitude);
            }

            return Microsoft.Maui.Maps.MapSpan.FromCenterAndRadius(mapCenter, Microsoft.Maui.Maps.Distance.FromMiles(distance));
        }

        /// <summary>
        /// Null, or a latitude or longitude that rounds to -1, counts as no position.
        /// Convert.ToInt32 rounds to the nearest integer with ties to even, so -1.2 or -0.7 also
        /// count as missing, while -1.5 rounds to -2 and passes.
        /// </summary>
        private bool IsPositionValid(Position position) => position != null
            && Convert.ToInt32(position.Longitude) != -1
            && Convert.ToInt32(position.Latitude) != -1;
        /// <summary>
        /// Reads IsOfflineTimeClockEnabled with false as the fallback, so a missing setting counts
        /// as disabled. Offline with it disabled shows the offline screen and forbids editing;
        /// otherwise editing needs a loaded, unapproved entry and a connection. In both cases the
        /// toolbar is told to refresh.
        /// </summary>
        private void CheckAndHandleOfflineTimeClockNotSupported()
        {
            if (!_persistedData.GetObject("IsOfflineTimeClockEnabled", false) && IsAppOffline)
            {
                ShowOfflineNotSupportedScreen = true;
                CanEditTimeEntry = false;
            }
            else
            {
                ShowOfflineNotSupportedScreen = false;

                CanEditTimeEntry = _currentEntry is not null && !_currentEntry.Approved && !IsAppOffline;
            }

            WeakReferenceMessenger.Default.Send(new UpdateTimeEntryDetailToolBarMessage());
        }

        /// <summary>
        /// Rebuilds the whole page from _currentEntry. Every display field is reset first, so no
        /// value from a previous entry or load remains. Failures are logged and handed to
        /// ErrorHappened; IsBusy is cleared in finally but never set here.
        /// </summary>
        private async Task LoadDataAsync()
        {
            ShowClockInIndicatorImage = false;
            ShowClockOutIndicatorImage = false;
            ShowMap = false;
            ShowNoLocationTimeEntryBanner = false;
            ShowOffSiteTimeEntryBanner = false;
            ClockInIndicatorImageSource = "";
            ClockOutIndicatorImageSource = "";
            OffSiteTimeEntryBannerText = "";
            NoLocationTimeEntryBannerText = "";
            IsClockOutButtonVisible = false;
            TotalHoursDisplay = "";
            EntryDateDisplay = "";
            IsManualEntry = false;

            try
            {

                if (_shouldLoadEntryFromServer)
                {
                    // The reload replaces _currentEntry; a null TimeEntryId requests id 0, and a
                    // null reply is caught by the check below.
                    _currentEntry = await _timeClockRepository.GetTimeClockEntryDetails(_currentEntry.TimeEntryId ?? 0);
                    _shouldLoadEntryFromServer = false;
                }

                // A null entry cannot be shown, so an ArgumentException is logged without being
                // thrown and the page is popped off the navigation stack.
                if (_currentEntry is null)
                {
                    ArgumentException ex = new("Cannot display a null entry on the details page!");
                    LogException(ex);
                    await NavigationHelper.PopAsync(Navigation);
                    return;
                }

                // A null start or end time leaves the display null; the ?? below keeps the date
                // display an empty string instead.
                ClockInDisplay = _currentEntry.StartTime?.ToString("h:mm tt");
                ClockOutDisplay = _currentEntry.EndTime?.ToString("h:mm tt");
                string dateFormat = ContractorUserInfo.DateFormat.GetEnumDescription("ddd, MMM dd, yyyy");
                EntryDateDisplay = _currentEntry.StartTime?.ToString(dateFormat) ?? "";

                // The clock-out button needs manage rights or ownership of the entry, and an entry
                // with no EndTime yet.
                IsClockOutButtonVisible = (CanManageTimeClock || _currentEntry.UserId == UserData.UserId) && _currentEntry.EndTime is null;
                // Editing here depends only on approval and connectivity;
                // CheckAndHandleOfflineTimeClockNotSupported also weighs the offline time clock
                // setting when the app status changes.
                CanEditTimeEntry = !_currentEntry.Approved && !IsAppOffline;
                // No logged time (zero or none) marks an entry still running, so hours are only
                // shown for a finished one; the clock times are blanked when hours were not
                // calculated.
                if ((_currentEntry.LoggedTime ?? 0) != 0)
                {
                    TotalHoursDisplay = _dateTimeHelper.GetTimeClockFormattedHoursAndMinutes(_currentEntry.StartTime.GetValueOrDefault(), _currentEntry.EndTime.GetValueOrDefault());

                    ClockInDisplay = _currentEntry.AreHoursCalculated ? ClockInDisplay : "";
                    ClockOutDisplay = _currentEntry.AreHoursCalculated ? ClockOutDisplay : "";
                }

                // For a running entry the shown note comes from GetClockOutNotes, so the user's
                // own entry shows the note stored under LastSavedNotes.
                if ((_currentEntry.LoggedTime ?? 0) == 0)
                    _currentEntry.Note = GetClockOutNotes();

                if (!IsManualEntry)
                    await SetTimeEntryBannerAndClockInClockOutIndicators();

                // History loads after the banner step and before the pins; ShowMap, set by the
                // banner step, decides whether pins are built.
                await LoadHistoryAsync();

                RaisePropertyChangedEvents();

                if (ShowMap)
                    await CreatePinsAsync();

                WeakReferenceMessenger.Default.Send(new UpdateTimeEntryDetailToolBarMessage());

                LogEvent("EntryDetailsPageLoaded", UserData.UserId.ToString());

                ShowErrorScreen = false;
                LoadCompleted = true;
            }
            catch (Exception exception)
            {

                LogEvent("FailedtoLoadEntryDetailsPage", UserData.UserId.ToString() + "/n" + exception.Message);
                ErrorHappened(exception);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches the change history by TimeEntryId, 0 when it is null. Only a non-empty list
        /// updates the page: it sets IsManualEntry, orders the items newest first, formats each
        /// timestamp as the contractor date plus the time with the quoted 'at' printed literally,
        /// and sends a snapshot in HistoryReadyMessage. An empty or null response leaves
        /// ChangeHistoryList as it was.
        /// </summary>
        private async Task LoadHistoryAsync()
        {
            EntryHistoryList entryHistory = await _timeClockRepository.GetTimeEntryChangeHistory(_currentEntry.TimeEntryId.GetValueOrDefault());

            if (entryHistory is not null && entryHistory.HistoryList.Any())
            {
                string dateFormat = ContractorUserInfo.DateFormat.GetEnumDescription("ddd, MMM dd, yyyy");

                IsManualEntry = entryHistory.IsManualEntry;

                List<TimeEntryHistoryDisplayModel> historyList = [.. entryHistory.HistoryList.OrderByDescending(i => i.ChangeDate)
                    .Select(h => new TimeEntryHistoryDisplayModel
                    {
                        ChangeMadeBy = h.ChangeMadeByUserDisplayName,
                        Reason = h.ReasonForChange,
                        TimeStamp = h.ChangeDate.ToString(dateFormat + " 'at' h:mm tt"),
                        Changes = GetChangeString(h.ChangeList)
                    })];

                ChangeHistoryList.ReplaceRange(historyList);

                WeakReferenceMessenger.Default.Send(new HistoryReadyMessage([.. ChangeHistoryList]));
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Hands the edit page the result of Clone() rather than _currentEntry itself, with the
        /// manage flag and false as the third item of the same tuple TransferredData reads;
        /// ReceiveData accepts what that page's view model sends back.
        /// </summary>
        private async Task NavigateToEditEntryAsync()
        {
            TimeClockEntry selectedEntry = _currentEntry.Clone();

            await NavigationHelper.NavigateAsync<IAddEditTimeEntryPageViewModel>(Navigation, new Tuple<TimeClockEntry, bool, bool>(selectedEntry,
                CanManageTimeClock,
                false));
        }

        /// <summary>
        /// The expression-bodied properties read _currentEntry and have no setter, so the view only
        /// sees a replaced entry once these events are raised; each reload path calls this after
        /// changing the entry.
        /// </summary>
        private void RaisePropertyChangedEvents()
        {
            OnPropertyChanged(nameof(ActivityName));
            OnPropertyChanged(nameof(ClockInDisplay));
            OnPropertyChanged(nameof(ClockOutDisplay));
            OnPropertyChanged(nameof(CanManageTimeClock));
            OnPropertyChanged(nameof(EntryDateDisplay));
            OnPropertyChanged(nameof(EntryTypeName));
            OnPropertyChanged(nameof(EmployeeName));
            OnPropertyChanged(nameof(Note));
            OnPropertyChanged(nameof(ProjectName));
            OnPropertyChanged(nameof(TotalHoursDisplay));
            OnPropertyChanged(nameof(TotalLoggedHoursMapDisplay));
        }

        /// <summary>
        /// Only data from the edit page's view model type is handled: an entry replaces
        /// _currentEntry at once, while any bool, true or false, only marks the entry for a server
        /// reload on the next LoadDataAsync. Other senders and types are ignored.
        /// </summary>
        public override void ReceiveData<T>(object dataToReceive)
        {
            if (typeof(T) == typeof(IAddEditTimeEntryPageViewModel)
                && dataToReceive is TimeClockEntry receivedEntry)
                _currentEntry = receivedEntry;

            if (typeof(T) == typeof(IAddEditTimeEntryPageViewModel)
                && dataToReceive is bool value)
                _shouldLoadEntryFromServer = true;

            return;
        }

        private void SetClockInIndicatorImage(string indicatorImageSource)
        {
            ShowClockInIndicatorImage = true;
            ClockInIndicatorImageSource = indicatorImageSource;
        }

        private void SetClockOutIndicatorImage(string indicatorImageSource)
        {
            ShowClockOutIndicatorImage = true;
            ClockOutIndicatorImageSource = indicatorImageSource;
        }

        private void SetNoLocationBannerText(string resourceName)
        {
            ShowNoLocationTimeEntryBanner = true;
            NoLocationTimeEntryBannerText = GetTranslation(resourceName);
        }

        private void SetOffSiteLocationBannerText(string resourceName)
        {
            ShowOffSiteTimeEntryBanner = true;
            OffSiteTimeEntryBannerText = GetTranslation(resourceName);
        }

        /// <summary>
        /// Later calls overwrite earlier banner text, so order decides the message: missing
        /// clock-in, then missing clock-out, then both missing, each replacing the text before it.
        /// A missing clock-out is only flagged when LoggedTime is non-zero, so a running entry is
        /// not flagged. Off-site checks need a valid project position and compare each clock point
        /// with the job-site radius.
        /// </summary>
        private async Task SetTimeEntryBannerAndClockInClockOutIndicators()
        {
            if (!IsPositionValid(_currentEntry.ClockInPosition))
            {
                SetClockInIndicatorImage("ic_no_location.png");
                SetNoLocationBannerText("ClockInLocationDataNotCollecetdTimeEntryBannerText");
            }

            if (!IsPositionValid(_currentEntry.ClockOutPosition) && (_currentEntry.LoggedTime ?? 0) != 0)
            {
                SetClockOutIndicatorImage("ic_no_location.png");
                SetNoLocationBannerText("ClockOutLocationDataNotCollecetdTimeEntryBannerText");
            }

            if (!IsPositionValid(_currentEntry.ClockInPosition) && !IsPositionValid(_currentEntry.ClockOutPosition)
                && (_currentEntry.LoggedTime ?? 0) != 0)
            {
                SetNoLocationBannerText("ClockInClockoutLocationDataNotCollecetdTimeEntryBannerText");
            }

            if (IsPositionValid(_currentEntry.ProjectPosition))
            {
                if (IsPositionValid(_currentEntry.ClockInPosition))
                {
                    double distanceFromProjectToClockin =
                            _locationHelper.GetDistanceTo(_currentEntry.ProjectPosition, _currentEntry.ClockInPosition, Microsoft.Maui.Devices.Sensors.DistanceUnits.Miles);

                    bool showIndicatorImage = CheckTimeEntryPositionFromJobSite(distanceFromProjectToClockin);

                    if (showIndicatorImage)
                    {
                        SetClockInIndicatorImage("ic_alert.png");
                        SetOffSiteLocationBannerText("ClockInOffJobSiteBannerText");
                    }
                }

                if (IsPositionValid(_currentEntry.ClockOutPosition))
                {
                    double distanceFromProjectToClockOut =
                            _locationHelper.GetDistanceTo(_currentEntry.ProjectPosition, _currentEntry.ClockOutPosition, Microsoft.Maui.Devices.Sensors.DistanceUnits.Miles);

                    bool showIndicatorImage = CheckTimeEntryPositionFromJobSite(distanceFromProjectToClockOut);

                    if (showIndicatorImage)
                    {
                        SetClockOutIndicatorImage("ic_alert.png");
                        SetOffSiteLocationBannerText("ClockOutOffJobSiteBannerText");
                    }
                }

                // When both indicators hold the alert image, the combined off-site text replaces
                // the single ones; Equals can be called because LoadDataAsync resets both sources
                // to empty strings rather than null.
                if (ClockInIndicatorImageSource.Equals("ic_alert.png") && ClockOutIndicatorImageSource.Equals("ic_alert.png"))
                    SetOffSiteLocationBannerText("ClockInClockOutOffJobSiteBannerText");
            }

            // The map shows when any one of the three positions is valid, even if only the project
            // position is known.
            if ((IsPositionValid(_currentEntry.ClockInPosition) || IsPositionValid(_currentEntry.ClockOutPosition))
                || IsPositionValid(_currentEntry.ProjectPosition))
                ShowMap = true;

            await Task.CompletedTask;
        }
        #endregion
    }
}
