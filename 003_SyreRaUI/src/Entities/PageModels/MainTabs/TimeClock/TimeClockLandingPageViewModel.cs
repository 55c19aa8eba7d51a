using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.TimeClock;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.ViewModels;
using MvvmHelpers;
using System.Linq;
using System.Windows.Input;

namespace SyreRa.UI.Entities.PageModels.MainTabs.TimeClock
{
    public class TimeClockLandingPageViewModel : NavigatingViewModel, ITimeClockLandingPageViewModel
    {
        #region Fields

        private readonly ITimeClockHelper _timeClockHelper;
        private readonly IPermissionsHelper _permissionsHelper;
        private readonly IPersistedDataWrapper _persistedDataWrapper;

        #endregion

        #region Properties

        /// <summary>
        /// The Add New Time Entry command
        /// </summary>
        public ICommand AddNewTimeEntry { get; }

        /// <inheritdoc />
        public override object? TransferredData
        {
            // The setter ignores any value, so data passed in on navigation is discarded.
            set
            {
                // data not transferred to this view model
            }
        }

        private ObservableRangeCollection<CustomTabViewModel> _tabsList = new ObservableRangeCollection<CustomTabViewModel>();

        #endregion

        #region Constructor

        /// <summary>
        /// New instance of <see cref="TimeClockLandingPageViewModel"/>
        /// </summary>
        /// <param name="persistedDataWrapper">Access to local storage data</param>
        /// <param name="permissionsHelper">Access to local permissions helper</param>
        /// <param name="timeClockHelper">Access to local time clock helper</param>
        /// <param name="userDataHelper">Access to <see cref="IUserDataHelper"/></param>
        /// <param name="navigationHelper">Helper for handling page navigation</param>
        public TimeClockLandingPageViewModel(IPersistedDataWrapper persistedDataWrapper,
                                            IPermissionsHelper permissionsHelper,
                                            ITimeClockHelper timeClockHelper,
                                            IUserDataHelper userDataHelper,
                                            INavigationHelper navigationHelper) : base(null, null, userDataHelper, navigationHelper)
        {
            //Inject / subscribe to services
            _permissionsHelper = permissionsHelper;
            _timeClockHelper = timeClockHelper;
            _persistedDataWrapper = persistedDataWrapper;

            //Instantiate commands
            AddNewTimeEntry = BaseCommand.FromTask(NavigateToAddEditTimeEntryPageAsync);
            Load = BaseCommand.FromTask(LoadAsync);
            Retry = BaseCommand.FromTask(LoadAsync);

            TabsList = new ObservableRangeCollection<CustomTabViewModel>();

            // This is a single empty key. It is given to the base class as the list of local
            // storage documents for this page.
            LocalStorageDocuments = [string.Empty];
        }

        #endregion

        #region Methods

        public ObservableRangeCollection<CustomTabViewModel> TabsList
        {
            get => _tabsList;
            private set => SetProperty(ref _tabsList, value);
        }

        /// <summary>
        /// Loads the Time Clock data
        /// </summary>
        /// <returns>awaitable task</returns>
        private async Task LoadAsync()
        {
            try
            {
                // permissions validation is already covered in the MainPage so adding extra check here just to show what Roles(not Permissions) are allowed to access a feature
                // e.g. only users with usertype ContractorAdmin or ContractorUser ares allowed to access TimeClock
                if (UserData.CurrentUserType is UserType.Client or UserType.Vendor) return;

                IsBusy = true;


                // This reads the offline setting from local storage on every load and falls back
                // to false when no value is stored, so the offline-not-supported screen is the
                // default while offline.
                bool isOfflineTimeClockFeatureEnabled = _persistedDataWrapper.GetObject<bool>("IsOfflineTimeClockEnabled", false);

                SetupUI(isOfflineTimeClockFeatureEnabled);

                await Task.CompletedTask;
            }
            finally
            {
                // This runs on every exit path, including the early return and any exception from
                // tab construction, so the busy indicator never stays on.
                LoadCompleted = true;
                IsBusy = false;
            }
        }

        /// <summary>
        /// creates time clock tabs and initiates the view models for those tabs
        /// </summary>
        /// <param name="isOfflineTimeClockFeatureEnabled"></param>
        private void SetupUI(bool isOfflineTimeClockFeatureEnabled)
        {
            // The offline screen is shown only when the app is offline and the offline time clock
            // setting is off. In every other case the flag is cleared first, so a return to online
            // hides the screen again.
            if (IsAppOffline && !isOfflineTimeClockFeatureEnabled)
            {
                ShowOfflineNotSupportedScreen = true;
                return;
            }
            else
                ShowOfflineNotSupportedScreen = false;

            ConstructTimeClockTabs();
        }

        /// <summary>
        /// gets the model and view server for the tabs on the page
        /// </summary>
        /// <exception cref="global::System.Reflection.TargetInvocationException">An error occurred while setting up the view model.</exception>
        /// <exception cref="global::System.ArgumentNullException">A parameter was null.</exception>
        /// <exception cref="global::System.Collections.Generic.KeyNotFoundException">The key does not exist in the dictionary xaml.</exception>
        private void ConstructTimeClockTabs()
        {
            // Tabs are built only once; a later load (retry or connectivity change) leaves the
            // existing tabs and their view models in place. ClearModelData resets the list so the
            // next load rebuilds them.
            if (!TabsList.IsNull() && TabsList.Any()) return;

            // Each tab gets its own view model and view from the navigation helper. Position 0 is
            // for clocking time and position 1 is the entry list.
            var addNewTimeModelAndPageView = NavigationHelper.SetupModelAndGetView<INewTimeClockViewModel>(null);
            var viewTimeModelAndPageView = NavigationHelper.SetupModelAndGetView<ITimeClockEntriesViewModel>(null);

            var customTabView = new[]
            {
                new CustomTabViewModel()
                {
                    TabHeader = TranslateExtension.GetValue("TimeClockTabs_Clock") ,
                    TabPosition = 0,
                    TemplatedView = addNewTimeModelAndPageView,
                },
                new CustomTabViewModel()
                {
                    TabHeader = TranslateExtension.GetValue("TimeClockTabs_Entries"),
                    TabPosition = 1,
                    TemplatedView = viewTimeModelAndPageView
                }
            };

            TabsList = new ObservableRangeCollection<CustomTabViewModel>(customTabView);
        }

        /// <summary>
        /// Event handler method that performs specific actions after the APP connectivity status has changed
        /// </summary>
        /// <param name="statusConstants">new status constant as an object. must be typacasted to string</param>
        public override async void HandleAppStatusChanged(object statusConstants)
        {
            base.HandleAppStatusChanged(statusConstants);

            // Any value that is not a string is ignored after the base handler has run. Only the
            // three listed statuses trigger a reload.
            if (statusConstants is not string status) return;

            switch (status)
            {
                case "Offline":
                case "LocalOnly":
                case "Online":
                    // This reload re-evaluates the offline screen for the new status. Tabs that
                    // were already built are kept because of the guard in ConstructTimeClockTabs.
                    await LoadAsync();
                    break;
            }

            await Task.CompletedTask;
        }
        #endregion


        /// <summary>
        /// Navigates to the Add New time entry page
        /// </summary>
        /// <returns>awaitable task</returns>
        private async Task NavigateToAddEditTimeEntryPageAsync()
        {
            // This is null when the current user is not in the helper's employee list, and in that
            // case the entry is opened with a null UserId.
            var currentUser = _timeClockHelper.AvailableEmployeesWithTimeZone.FirstOrDefault(i => i.ItemId == UserData.UserId);

            // Seconds are dropped, and the sub-second part is dropped with them, so the start time
            // lands on a whole minute. For example, 14:37:52 becomes 14:37:00 on the same day in
            // local time.
            var now = DateTime.Now;

            var newEntry = new TimeClockEntry
            {
                TimeEntryId = -1, //assigning a default value of -1 initially. During save, the appropriate Id value will be assigned by the backend
                UserId = currentUser?.ItemId,
                AreHoursCalculated = false,
                ContractorId = UserData.ContractorId,
                ContractorTimeEntryTypeId = _timeClockHelper.PreviouslySelectedEntryTypeId,
                CostCodeId = _timeClockHelper.PreviouslySelectedActivityId,
                ProjectId = _timeClockHelper.PreviouslySelectedProjectId,
                StartTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0)
            };

            // When permissions are not loaded yet, this is treated as no permission to manage the
            // time clock.
            bool canManageTimeClock = _permissionsHelper.Permissions?.CanManageTimeClock ?? false;

            // The edit page receives a tuple of the prefilled entry, the manage-time-clock flag,
            // and true as the third item. The receiving view model depends on this order.
            await NavigationHelper.NavigateAsync<IAddEditTimeEntryPageViewModel>(Navigation, commandParameter: new Tuple<TimeClockEntry, bool, bool>(newEntry, canManageTimeClock, true));
        }

        protected override Task ClearModelData()
        {
            TabsList = new ObservableRangeCollection<CustomTabViewModel>();
            return Task.CompletedTask;
        }
    }
}
