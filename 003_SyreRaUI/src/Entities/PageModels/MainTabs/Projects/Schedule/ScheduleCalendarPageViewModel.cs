/*
 * Shows a project's schedule tasks on a month calendar and, for the tapped day, in a list below
 * it. Data enters through TransferredData, which resets the UI and names the local storage
 * document. The Load command then maps repository tasks into calendar display models, filters the
 * open day's list and picks the month to show first. Calendar taps toggle the agenda view and
 * refill the day list on the main thread. The fields _projectId and LastRefreshTime decide whether
 * a load reuses stored data; ReceiveData and ResetUIAsync change them so that later loads behave
 * differently.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Permissions;
using SyreRa.Core.Entities.Interfaces.Repositories.Schedule;
using SyreRa.Core.Entities.Interfaces.Repositories.TasksService;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DisplayModels.Projects.ScheduleTasks;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Scheduler;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule
{
    public class ScheduleCalendarPageViewModel : ScheduleBaseViewModel, IScheduleCalendarPageViewModel
    {
        private DateTime _selectedDate = DateTime.Now;
        private ObservableCollection<ScheduleCalendarItemDisplayModel> _scheduleTaskItemsList = new();
        private ObservableCollection<ScheduleCalendarItemDisplayModel> _selectedDateScheduleTaskItemsList = new();
        private bool _showAgendaView;
        private bool _isScheduleInDraftMode;
        private int _projectId;
        private SchedulerMonthAppointmentDisplayMode _displayMode;
        private DateTime _initialCalendarDateDisplay;

        private readonly ICurrentProjectHelper _currentProjectHelper;
        private readonly ITasksRepository _tasksRepository;

        public ScheduleCalendarPageViewModel(IPersistedDataWrapper persistedDataWrapper, IProjectClientPermissionsRepository projectClientPermissionsRepository,
            IScheduleRepository scheduleRepository, ICurrentProjectHelper currentProjectHelper, ITasksRepository tasksRepository, IAnalyticsService analyticsService,
            IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper, IScheduleService scheduleService)
            : base(persistedDataWrapper, projectClientPermissionsRepository, scheduleRepository, currentProjectHelper, tasksRepository, analyticsService, dialogService, userDataHelper, navigationHelper)
        {
            _currentProjectHelper = currentProjectHelper;
            _tasksRepository = tasksRepository;

            // Load takes an optional command parameter that LoadDataAsync treats as the fetch
            // flag, with null meaning true; Retry always fetches and uses a one-second refresh
            // window.
            Load = BaseCommand.FromTask(async shouldFetchFromService => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds, shouldFetchFromService));
            Retry = BaseCommand.FromTask(async () => await LoadDataAsync(1, true));
            NavigateToScheduleList = BaseCommand.FromTask(async () => await NavigateToScheduleTaskAsync());
            // The scheduler raises this command with its tap arguments, so tap handling stays in
            // the view model.
            ShouldShowAgendaView = new Command<SchedulerTappedEventArgs>(ShouldShowAgendaViewEvent);
        }

        #region Class Properties
        public ObservableCollection<ScheduleCalendarItemDisplayModel> ScheduleTaskItemsList
        {
            get => _scheduleTaskItemsList;
            set => SetProperty(ref _scheduleTaskItemsList, value, nameof(ScheduleTaskItemsList));
        }

        public ObservableCollection<ScheduleCalendarItemDisplayModel> SelectedDateScheduleTaskItemsList
        {
            get => _selectedDateScheduleTaskItemsList;
            set => SetProperty(ref _selectedDateScheduleTaskItemsList, value, nameof(SelectedDateScheduleTaskItemsList));
        }

        public bool ShowAgendaView
        {
            get => _showAgendaView;
            set => SetProperty(ref _showAgendaView, value, nameof(ShowAgendaView));
        }

        public bool IsScheduleInDraftMode
        {
            get => _isScheduleInDraftMode;
            set => SetProperty(ref _isScheduleInDraftMode, value, nameof(IsScheduleInDraftMode));
        }

        public DateTime InitialCalendarDateDisplay
        {
            get => _initialCalendarDateDisplay;
            set => SetProperty(ref _initialCalendarDateDisplay, value, nameof(InitialCalendarDateDisplay));
        }

        public DateTime SelectedDate
        {
            get => _selectedDate;
            set => SetProperty(ref _selectedDate, value, nameof(SelectedDate));
        }

        /// <summary>
        /// Both limits are recomputed from the local clock on every read, so the scrollable range
        /// is ten years back to one year ahead of the current moment.
        /// </summary>
        public DateTime MinimumDateTime => DateTime.Now.AddYears(-10);
        public DateTime MaximumDateTime => DateTime.Now.AddYears(1);

        public SchedulerMonthAppointmentDisplayMode DisplayMode
        {
            get => _displayMode;
            set => SetProperty(ref _displayMode, value, nameof(DisplayMode));
        }

        public ICommand NavigateToScheduleList { get; }
        public ICommand ShouldShowAgendaView { get; set; }
        #endregion

        #region Class Methods
        public override object TransferredData
        {
            set
            {
                // Any other payload is ignored, leaving the current title, view state and storage
                // key unchanged.
                if (value is not ProjectBasicInfo projectInfo)
                    return;

                SetInitialUI();
                // The key covers the project's whole task list with no due-date filter, matching
                // the filter GetScheduleTaskResponse requests.
                LocalStorageDocuments = [TasksRepositoryConstants.GetScheduleTaskItemsList(projectInfo.ProjectId, TaskItemDueDateFilterType.Unspecified)];
            }
        }

        public override void HandleDocumentStatusChanged(object status)
        {
            base.HandleDocumentStatusChanged(status);

            // Passing false means LoadDataInternalAsync never takes its early return, so a status
            // change always reloads through the repository without forcing a service call.
            if (Load.CanExecute(false))
                Load.Execute(false);
        }

        protected override async Task ClearModelData() => await ResetUIAsync();

        /// <summary>
        /// This method loads all necessary data to show in this page.
        /// </summary>
        /// <param name="secondsToRefresh">The seconds that are necessary to be satisfied to load data, so the data should be pulled from the server again.</param>
        /// <param name="shouldFetchFromService">If data should be fetch from server</param>
        private async Task LoadDataAsync(int secondsToRefresh, object? shouldFetchFromService)
        {
            // The flag is set before loading starts, so it is already true when the load fails.
            LoadCompleted = true;
            PersistLastSelectedScheduleTasksView(nameof(IScheduleCalendarPageViewModel));
            // The parameter must be a bool or null, because the cast does not convert other types.
            await LoadDataInternalAsync(secondsToRefresh, (bool)(shouldFetchFromService ?? true));
        }

        /// <summary>
        /// This method loads all necessary data to show in this page.
        /// </summary>
        /// <param name="secondsToRefresh">The seconds that are necessary to be satisfied to load data, so the data should be pulled from the server again.</param>
        /// <param name="shouldFetchFromService">If data should be fetch from server</param>
        private async Task LoadDataInternalAsync(int secondsToRefresh, bool shouldFetchFromService)
        {
            try
            {
                // This first pass reads without forcing a service call, so the calendar shows
                // available items before the freshness check decides whether a full fetch is
                // needed.
                var scheduledTasksResponse = await GetScheduleTaskResponse(false);

                if (scheduledTasksResponse is not null)
                    ScheduleTaskItemsList = SetupScheduleTaskItemsList(scheduledTasksResponse.ScheduleTaskItemsList);

                var isProjectIdInMemory = _projectId == _currentProjectHelper.ProjectId;

                // If the data was loaded less than secondsToRefresh seconds from now, and it's the same project, don't refresh data
                if (shouldFetchFromService && isProjectIdInMemory && NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh)) is false)
                    return;

                IsBusy = true;
                // The project id is recorded before the fetch; if the fetch throws, ResetUIAsync
                // sets it to -1, so the next load cannot match it and will not take the early
                // return.
                _projectId = _currentProjectHelper.ProjectId;

                scheduledTasksResponse = await GetScheduleTaskResponse(shouldFetchFromService);

                ScheduleTaskItemsList = SetupScheduleTaskItemsList(scheduledTasksResponse.ScheduleTaskItemsList);
                // The open day's list shows the tasks as reloaded (a task marked complete on its details).
                SelectedDateScheduleTaskItemsList = new(ScheduleTaskItemsList.Where(item => SelectedDate >= item.From && SelectedDate <= item.To));
                IsScheduleInDraftMode = scheduledTasksResponse.IsScheduleInDraftMode;

                // This must follow the assignment of ScheduleTaskItemsList, because it scans that
                // collection for the earliest and latest dates.
                SetInitialCalendarDateDisplay();

                await LoadRequiredInformationToAddNewTaskAsync();
                await SetToolBarItemsAsync();

                ShowErrorScreen = false;
                // The timestamp is written only after every step succeeds, so a failed load leaves
                // the old time for the next age check.
                LastRefreshTime = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                // On any failure the calendar is emptied and the draft and add-task flags are
                // cleared before the error is reported.
                await ResetUIAsync();
                ErrorHappened(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void ShouldShowAgendaViewEvent(SchedulerTappedEventArgs args)
        {
            // Tapping the day that is already selected, or a tap with no date, toggles the agenda;
            // tapping another day keeps the current mode. For example, with 4 Mar selected and the
            // agenda hidden, tapping 4 Mar shows it, while tapping 6 Mar only moves the selection.
            if(args.Date is null || args.Date == SelectedDate.Date)
                ShowAgendaView = !ShowAgendaView;

            // The agenda list gives task details, so month cells show only indicators while it is
            // open and show task text when it is closed.
            DisplayMode = ShowAgendaView ? SchedulerMonthAppointmentDisplayMode.Indicator : SchedulerMonthAppointmentDisplayMode.Text;

            SelectedDate = args.Date ?? SelectedDate;

            IsBusy = true;
            OnPropertyChanged(nameof(IsBusy));

            SelectedDateScheduleTaskItemsList.Clear();
            OnPropertyChanged(nameof(SelectedDateScheduleTaskItemsList));

            // The refill is posted to the main thread, so the cleared list and busy state are
            // published first; the filter uses whatever SelectedDate holds when the posted work
            // runs.
            MainThread.BeginInvokeOnMainThread(() => 
            {
                // A task belongs to the day when the day falls between From and To. For example, a
                // task starting 3 Mar 14:00 and finishing 5 Mar 17:00 gets From 3 Mar 00:00 and To
                // 5 Mar 18:00, so taps on 3, 4 and 5 Mar all include it.
                var selectedDateScheduleTaskItemListFiltered = ScheduleTaskItemsList
                .Where(item => SelectedDate >= item.From && SelectedDate <= item.To).ToList();

                foreach (var item in selectedDateScheduleTaskItemListFiltered)
                {
                    SelectedDateScheduleTaskItemsList.Add(item);
                }
                OnPropertyChanged(nameof(SelectedDateScheduleTaskItemsList));

                IsBusy = false;
                OnPropertyChanged(nameof(IsBusy));
            });
        }

        private async Task NavigateToScheduleTaskAsync()
        {
            // The calendar items are cleared before this page is replaced, and the remembered
            // project id is passed to the list page.
            ScheduleTaskItemsList.Clear();
            await NavigationHelper.NavigateAndRemovePreviousAsync<INewScheduleTasksPageViewModel>(Navigation, _projectId);
        }

        private void SetInitialUI()
        {
            SetPageTitleAndSubtitle();
            DisplayMode = SchedulerMonthAppointmentDisplayMode.Text;
            ShowAgendaView = false;
        }

        private async Task<ScheduleTaskItemsListResponse> GetScheduleTaskResponse(bool shouldFetchFromService) =>
            await _tasksRepository.GetScheduleTaskItemsList(_currentProjectHelper.ProjectId, TaskItemDueDateFilterType.Unspecified, shouldFetchFromService, true);

        /// <summary>
        /// The first month shown is the earliest task start if every task begins in the future, the
        /// latest task end if every task ended in the past, and the current time otherwise. With no
        /// tasks, the two sentinels stay at MinValue and MaxValue, so the result is now.
        /// </summary>
        private void SetInitialCalendarDateDisplay()
        {
            var now = DateTime.Now;
            var earliestStartDate = DateTime.MinValue;
            var latestEndDate = DateTime.MaxValue;

            foreach (var item in ScheduleTaskItemsList)
            {
                // Because no date is earlier than MinValue, the sentinel test is what lets the
                // first item set the starting value; the same holds for MaxValue on the end date.
                if (earliestStartDate == DateTime.MinValue || item.From < earliestStartDate)
                    earliestStartDate = item.From;

                if (latestEndDate == DateTime.MaxValue || item.To > latestEndDate)
                    latestEndDate = item.To;
            }

            // For example, if it is 1 Jan and tasks span 10 Feb to 30 Mar, the calendar opens on
            // 10 Feb; if they span 1 Oct to 20 Dec of the previous year, it opens on 20 Dec.
            if (earliestStartDate > now)
                InitialCalendarDateDisplay = earliestStartDate;

            else if (latestEndDate < now)
                InitialCalendarDateDisplay = latestEndDate;

            else
                InitialCalendarDateDisplay = now;
        }

        private ObservableCollection<ScheduleCalendarItemDisplayModel> SetupScheduleTaskItemsList(List<ScheduleTaskItem> scheduleTaskItemList)
        {
            // A null list becomes an empty collection, so callers can assign the result directly.
            if (scheduleTaskItemList.IsNull())
                return [];

            var scheduleItemsCollection = new ObservableCollection<ScheduleCalendarItemDisplayModel>();

            foreach (var item in scheduleTaskItemList)
                scheduleItemsCollection.Add(GetItemDisplayModel(item));

            return scheduleItemsCollection;
        }

        /// <summary>
        /// Each task becomes a calendar entry. The event text reads "sequence - name", and the
        /// duration reads "3 Days" for more than one work day, else "Day". Tasks at exactly 100
        /// percent get the SwitchBorderColor resource and all others get Gray500. The start is cut
        /// to midnight and the finish is moved one hour later, which widens the range the day
        /// filter matches.
        /// </summary>
        private ScheduleCalendarItemDisplayModel GetItemDisplayModel(ScheduleTaskItem scheduleTask) => new()
        {
            EventName = $"{scheduleTask.SequenceNumber} - {scheduleTask.Name}",
            PrimaryText = scheduleTask.Name,
            SecondaryText = $"{scheduleTask.WorkDays} {(scheduleTask.WorkDays > 1 ? GetTranslation("Days") : GetTranslation("Day"))}",
            ItemId = scheduleTask.Id,
            ChevronText = scheduleTask.PercentComplete.ToString() + "%",
            Background = (Brush)((scheduleTask.PercentComplete == 100 ? Application.Current.Resources["SwitchBorderColor"] : Application.Current.Resources["Gray500"]) as Color),
            From = scheduleTask.StartDate.Date,
            To = scheduleTask.FinishDate.AddHours(1),
            PercentComplete = scheduleTask.PercentComplete
        };

        private async Task ResetUIAsync()
        {
            // Setting -1 makes the next load's project comparison fail, so it cannot reuse data by
            // taking the early return.
            _projectId = -1;
            CanAddScheduleTask = false;
            IsScheduleInDraftMode = false;
            ScheduleTaskItemsList?.Clear();
            ShowAgendaView = false;
            // The method is async only to satisfy the ClearModelData override; all of its work
            // runs synchronously.
            await Task.CompletedTask;
        }

        public override void ReceiveData<T>(object dataToReceive)
        {
            // After the add or edit page, the Boolean item of the tuple decides whether the
            // refresh time goes back to MinValue; otherwise the stored time is kept.
            if (typeof(T) == typeof(IAddEditScheduleTaskPageViewModel) &&
                dataToReceive is Tuple<DateTime, bool> dataReceived)
                LastRefreshTime = dataReceived.Item2 ? DateTime.MinValue : LastRefreshTime;

            else if (typeof(T) == typeof(INewScheduleTaskDetailsPageViewModel) &&
                    dataToReceive is bool anarData)
                LastRefreshTime = anarData ? DateTime.MinValue : LastRefreshTime;
        }
        #endregion
    }
}
