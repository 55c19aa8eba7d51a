/*
 * Drives a project's overview screen. The selected project arrives through TransferredData or the
 * explicit INavigatingViewModel.ReceiveData, and SetBasicProjectInfo stores it; it must run before
 * any load, because every load reads ProjectBasicInfo.ProjectId. Load, Retry and
 * RefreshProjectData all go through LoadProjectInternalAsync, which fetches the menu items and,
 * for client users, the client permissions, then publishes project details to the shared
 * ICurrentProjectHelper. Upcoming and overdue counts are filled in afterwards. The
 * _shouldFetchDataFromServiceFirst flag is shared by these paths and cleared in
 * LoadProjectInternalAsync's finally block, so a request for fresh data covers a single load pass,
 * and a tapped menu item is routed to its feature page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Requests.Features;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Files;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Hours;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.JobLogs;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Questions;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ToDosAndWarranty;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using FFImageLoading;
using FFImageLoading.Cache;
using Microsoft.Maui.Controls;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects
{
    /// <summary>
    /// Lists INavigatingViewModel explicitly so the explicit ReceiveData&lt;T&gt; and IsBusy
    /// members further down answer calls made through that interface, while the public
    /// ReceiveData&lt;T&gt; override answers calls made through the base type.
    /// </summary>
    public class ProjectOverviewPageViewModel : NavigatingViewModel, IProjectOverviewPageViewModel, INavigatingViewModel
    {
        #region Private
        private readonly IImageService _imageService;
        private readonly IProjectFinancialsHelper _financialsHelper;
        private readonly IProjectServiceRepository _projectClientService;
        private bool _isProjectCoverPhotoVisible;
        /// <summary>
        /// True when the incoming project matches the one already held, and set true after a
        /// successful load; together with the refresh window it lets a repeat load skip the photo
        /// and helper work.
        /// </summary>
        private bool _isProjectIdInMemory;
        /// <summary>
        /// Set with |= whenever a different project arrives and cleared only by the Budget
        /// navigation, so the financials helper is told once per project change.
        /// </summary>
        private bool _isNewProjectSelected;
        private bool _showMenuItemsView;
        private bool _showNoProjectsView;
        /// <summary>
        /// A client user without multiple projects; an Unauthorized document status then shows the
        /// no-projects view instead of reloading.
        /// </summary>
        private bool _isSingleProjectClientUser;
        private Uri _projectCoverPhotoUri;
        /// <summary>
        /// Last overview response from the repository. It supplies the currency symbol, date format
        /// and financial structure to the current project helper, and is null when the service
        /// returned nothing.
        /// </summary>
        private ProjectOverview _projectMenuItems;
        /// <summary>
        /// Set by ReceiveData("RefreshRequired"), Retry and pull-to-refresh. It is passed negated
        /// as the last repository argument and cleared in LoadProjectInternalAsync's finally block.
        /// </summary>
        private bool _shouldFetchDataFromServiceFirst;
        private readonly IFeatureHelper _featureHelper;
        private readonly ICurrentProjectHelper _currentProjectHelper;
        /// <summary>
        /// Starts as a default object so GetPersistedScheduleViewType can read
        /// IsScheduleCalendarVisibleToClients before any load; it is replaced only for client
        /// users.
        /// </summary>
        private ProjectClientPermissions _projectClientPermissions;
        private readonly IPersistedDataWrapper _persistedDataWrapper;
        #endregion Private

        public ProjectOverviewPageViewModel(IPersistedDataWrapper persistedDataWrapper,
            IProjectFinancialsHelper financialsHelper, IProjectServiceRepository projectClientService,
            IImageService imageService, IFeatureHelper featureHelper,
            ICurrentProjectHelper currentProjectHelper, IAnalyticsService analyticsService,
            IMessageDialogService dialogService, IUserDataHelper userDataHelper,
            INavigationHelper navigationHelper)
            : base(analyticsService, dialogService, userDataHelper, navigationHelper)
        {
            // Refresh window handed to NeedsToRefresh by the Load command; Retry and
            // RefreshProjectData pass 1 second instead, so they almost never hit the early return.
            const int secondsBetweenLoadProjectCalls = 300; //five minutes
            _persistedDataWrapper = persistedDataWrapper;
            _currentProjectHelper = currentProjectHelper;
            _financialsHelper = financialsHelper;
            _projectClientService = projectClientService;
            _imageService = imageService;
            MenuItems = new ObservableRangeCollection<MenuItemModel>();
            _projectClientPermissions = new ProjectClientPermissions();

            // The command parameter is passed through as an object; a null parameter becomes true
            // in LoadProjectDataInternalAsync, so executing Load without a parameter fetches from
            // the service. HandleDocumentStatusChanged executes it with false.
            Load = BaseCommand.FromTask(async shouldFetchFromService =>
                await LoadProjectDataInternalAsync(secondsBetweenLoadProjectCalls, shouldFetchFromService));
            Retry = BaseCommand.FromTask(RetryLoadDataAsync);
            NavigateToProjectFeature = BaseCommand.FromTask<MenuItemModel>(NavigateToProjectFeatureAsync);
            // The command parameter is ignored; this always opens the info page of the current
            // ProjectBasicInfo.
            ProjectInfoSelected = BaseCommand.FromTask(async _ => await ProjectInfoSelectedAsync());
            RefreshProjectData = BaseCommand.FromTask(RefreshProjectDataAsync);
            _featureHelper = featureHelper;
        }

        /// <summary>
        /// Accepts only a ProjectOverviewDataTransfer. Any other value, null included, is ignored
        /// and the current project stays as it was.
        /// </summary>
        public override object TransferredData
        {
            set
            {
                if (value is not ProjectOverviewDataTransfer dataTransfer)
                {
                    return;
                }

                SetBasicProjectInfo(dataTransfer);
            }
        }

        #region IProjectOverviewPageViewModel bindable properties

        public bool IsProjectCoverPhotoVisible
        {
            get => _isProjectCoverPhotoVisible;
            set => SetProperty(ref _isProjectCoverPhotoVisible, value);
        }

        public ICommand NavigateToProjectFeature { get; }

        public bool ShowMenuItemsView
        {
            get => _showMenuItemsView;
            set => SetProperty(ref _showMenuItemsView, value);
        }

        public bool ShowNoProjectsView
        {
            get => _showNoProjectsView;
            set => SetProperty(ref _showNoProjectsView, value);
        }

        public ObservableRangeCollection<MenuItemModel> MenuItems { get; }

        public ProjectBasicInfo ProjectBasicInfo { get; set; }

        public Uri ProjectCoverPhotoUri
        {
            get => _projectCoverPhotoUri;
            set => SetProperty(ref _projectCoverPhotoUri, value);
        }

        public ICommand ProjectInfoSelected { get; }

        public ICommand RefreshProjectData { get; }

        /// <summary>
        /// False when UserInfo is null, because the property pattern does not match null.
        /// </summary>
        public bool UserIsClient => UserInfo is {CoConUserType: UserType.Client};

        #endregion IProjectOverviewPageViewModel bindable properties

        #region Public

        /// <summary>
        /// Reacts only to the exact string "RefreshRequired". Nothing loads here: it resets
        /// LastRefreshTime to DateTime.MinValue and flags the next load to go to the service first.
        /// </summary>
        public override void ReceiveData<T>(object dataToReceive)
        {
            if (dataToReceive is not string receivedData || receivedData != "RefreshRequired")
            {
                return;
            }

            LastRefreshTime = DateTime.MinValue;
            _shouldFetchDataFromServiceFirst = true;
        }

        #endregion Public

        #region Protected

        /// <summary>
        /// Resets bindings, cached overview data and the shared current project helper, so other
        /// pages reading the helper see no project until the next successful load.
        /// </summary>
        protected override Task ClearModelData()
        {
            MenuItems.Clear();
            ProjectBasicInfo = null;
            ProjectCoverPhotoUri = null;
            _projectMenuItems = null;
            IsProjectCoverPhotoVisible = false;
            IsProjectCoverPhotoVisible = false;
            // Both views are hidden until a load decides which one applies.
            ShowMenuItemsView = ShowNoProjectsView = false;

            _currentProjectHelper.ResetHelper();
            return Task.CompletedTask;
        }

        /// <summary>
        /// An Unauthorized status for a single-project client switches to the no-projects view
        /// instead of reloading. Any other status reloads through Load with false, so no service
        /// fetch is forced, and only if the command can execute.
        /// </summary>
        public override void HandleDocumentStatusChanged(object status)
        {
            base.HandleDocumentStatusChanged(status);

            if (status is HttpStatusCode && (HttpStatusCode) status == HttpStatusCode.Unauthorized &&
                _isSingleProjectClientUser)
            {
                ShowNoProjectsView = true;
                ShowMenuItemsView = false;
            }
            else if (Load.CanExecute(false))
            {
                Load.Execute(false);
            }
        }

        #endregion Protected

        #region Private

        private async Task DisplayErrorMessage(ValidationErrorModel validationError) =>
            await DisplayMessage(validationError.Title, validationError.Content);

        /// <summary>
        /// Logs the tap, then switches on the item type. Menu types without a case, such as ones
        /// only given counts elsewhere, do nothing. Almost every branch reads ProjectBasicInfo, so
        /// a project must have been set. Any exception goes to ErrorHappened and turns on the error
        /// screen instead of propagating to the command.
        /// </summary>
        private async Task NavigateToProjectFeatureAsync(MenuItemModel menuItemModelData)
        {
            LogEvent("Project Overview item Selected", "MenuItemType",
                menuItemModelData.MenuItemType.ToString());

            // Generic error text; only the Warranty and JobLog branches replace Content, for
            // projects still in Bid status.
            ValidationErrorModel validationError = new()
            {
                Title = GetTranslation("Oops_Error_Title"),
                Content = GetTranslation("Default_Error_Body")
            };

            try
            {
                switch (menuItemModelData.MenuItemType)
                {
                    case MenuItemType.ProjectInfo:
                        await ProjectInfoSelectedAsync();
                        break;
                    case MenuItemType.ToDo:
                        await NavigationHelper.NavigateAsync<IToDoListPageViewModel>(Navigation,
                            ProjectBasicInfo.ProjectId);
                        break;
                    case MenuItemType.Schedule:
                        // Users matching this constant always get the task list. Everyone else
                        // gets the view named by GetPersistedScheduleViewType.
                        if (Core.Entities.Constants.ClientConstants.IsDalravexUser)
                        {
                            await NavigationHelper.NavigateAsync<INewScheduleTasksPageViewModel>(Navigation,
                                ProjectBasicInfo.ProjectId, true);
                        }
                        else
                        {
                            var persistedScheduleView = GetPersistedScheduleViewType();

                            if (persistedScheduleView == nameof(INewScheduleTasksPageViewModel))
                            {
                                await NavigationHelper.NavigateAsync<INewScheduleTasksPageViewModel>(Navigation,
                                    ProjectBasicInfo.ProjectId, true);
                            }
                            else
                            {
                                // The calendar receives a ProjectBasicInfo rebuilt from the
                                // current project helper, not the page's own ProjectBasicInfo; the
                                // two agree once SetCurrentProjectHelper has run during a load.
                                var projectInfo = new ProjectBasicInfo
                                {
                                    Name = _currentProjectHelper.ProjectName,
                                    ProjectId = _currentProjectHelper.ProjectId
                                };

                                await NavigationHelper.NavigateAsync<IScheduleCalendarPageViewModel>(Navigation,
                                    projectInfo);
                            }
                        }

                        break;

                    case MenuItemType.ChangeOrder:
                        await NavigationHelper.NavigateAsync<IChangeOrderListPageViewModel>(Navigation,
                            ProjectBasicInfo.ProjectId);
                        break;
                    case MenuItemType.Discussion:
                        // Discussions open modally with IsSingleProjectUser fixed to false,
                        // carrying the project's name, id and status.
                        ConversationsPageDataTransfer selected = new()
                        {
                            IsSingleProjectUser = false,
                            ProjectName = ProjectBasicInfo.Name,
                            ProjectId = ProjectBasicInfo.ProjectId,
                            ProjectStatus = ProjectBasicInfo.Status
                        };

                        await NavigationHelper.NavigateModalAsync<IConversationsPageViewModel>(Navigation,
                            selected, false);
                        break;
                    case MenuItemType.Question:
                        await NavigationHelper.NavigateAsync<IQuestionListPageViewModel>(Navigation,
                            ProjectBasicInfo.ProjectId);
                        break;
                    case MenuItemType.Warranty:
                    {
                        // Warranty is blocked while the project is in Bid status; the same check
                        // appears under JobLog.
                        if (ProjectBasicInfo.Status == ProjectProgressStatuses.Bid)
                        {
                            validationError.Content = GetTranslation("Feature_Unvailable_For_Project");
                            await DisplayErrorMessage(validationError);
                        }
                        else
                        {
                            await NavigationHelper.NavigateAsync<IWarrantyListPageViewModel>(Navigation,
                                ProjectBasicInfo.ProjectId);
                        }

                        break;
                    }
                    case MenuItemType.Selection:
                        await NavigationHelper.NavigateAsync<ISpecAndSelectionsPageViewModel>(Navigation,
                            ProjectBasicInfo.ProjectId);
                        break;
                    case MenuItemType.JobLog:
                    {
                        if (ProjectBasicInfo.Status == ProjectProgressStatuses.Bid)
                        {
                            validationError.Content = GetTranslation("Feature_Unvailable_For_Project");
                            await DisplayErrorMessage(validationError);
                        }
                        else
                        {
                            await NavigationHelper.NavigateAsync<IJobLogListPageViewModel>(Navigation,
                                ProjectBasicInfo.ProjectId);
                        }

                        break;
                    }
                    case MenuItemType.Files:
                        await NavigationHelper.NavigateAsync<IFilesListPageViewModel>(Navigation,
                            ProjectBasicInfo.ProjectId);
                        break;
                    case MenuItemType.SharedMedia:
                        // Shared media expects a tuple of project id and project name, not a bare
                        // id.
                        Tuple<int, string> transferData = new(ProjectBasicInfo.ProjectId, ProjectBasicInfo.Name);
                        await NavigationHelper.NavigateAsync<INewMediaLabelsPageViewModel>(Navigation, transferData);
                        break;
                    case MenuItemType.Budget:
                        // The financials helper is configured before navigation. Clearing
                        // _isNewProjectSelected means only the first Budget visit after a project
                        // change reports it as new. The landing page then gets ProjectBasicInfo
                        // through SendDataToModel and is navigated to with null data.
                        _financialsHelper.CurrentContractorId = ProjectBasicInfo.ContractorId;
                        _financialsHelper.CurrentProjectId = ProjectBasicInfo.ProjectId;
                        _financialsHelper.IsNewProjectSelected = _isNewProjectSelected;
                        _isNewProjectSelected = false;
                        NavigationHelper.SendDataToModel<IProjectOverviewPageViewModel,
                                IProjectFinancialsLandingPageViewModel>(
                            ProjectBasicInfo);
                        await NavigationHelper.NavigateAsync<IProjectFinancialsLandingPageViewModel>(Navigation,
                            null,
                            true);
                        break;
                    case MenuItemType.PartnerMyTasks:
                        await NavigationHelper.NavigateAsync<IPartnerMyTasksPageViewModel>(Navigation,
                            ProjectBasicInfo.ProjectId);
                        break;
                    case MenuItemType.PurchaseOrder:
                        // Purchase orders are opened with no navigation data.
                        await NavigationHelper.NavigateAsync<IPurchaseOrdersPageViewModel>(Navigation);
                        break;
                    case MenuItemType.BudgetedHours:
                        await NavigationHelper.NavigateAsync<IBudgetedHoursPageViewModel>(Navigation, null, true);
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorHappened(ex);
                ShowErrorScreen = true;
            }
        }

        /// <summary>
        /// Builds a default view name, then lets a persisted choice override it. Example: a Client
        /// user whose permissions hide the calendar and who never picked a view gets
        /// nameof(INewScheduleTasksPageViewModel). A Builder or Partner, or a client allowed to see
        /// the calendar, gets nameof(IScheduleCalendarPageViewModel).
        /// </summary>
        private string GetPersistedScheduleViewType()
        {
            var defaultViewType = UserData.CurrentUserType is not (UserType.Builder or UserType.Partner) &&
                                  !_projectClientPermissions.IsScheduleCalendarVisibleToClients
                ? nameof(INewScheduleTasksPageViewModel)
                : nameof(IScheduleCalendarPageViewModel);

            return _persistedDataWrapper.GetValueOrDefault("LastSelectedProjectScheduleViewTypeKey",
                defaultViewType);
        }

        /// <summary>
        /// Makes one repository call and writes the counts into the existing MenuItems in place.
        /// Types without a case keep their values, which are zero from LoadProjectMenuItemsAsync.
        /// Errors are only logged, with no error screen, so the menu stays usable and shows zero
        /// counts.
        /// </summary>
        private async Task LoadProjectCountsInternalAsync(bool shouldFetchFromService,
            bool shouldFetchDataFromServiceFirst)
        {
            try
            {
                // The third argument is true unless a service-first fetch was requested; callers
                // pass the flag value captured before LoadProjectInternalAsync cleared it.
                var projectCounts =
                    await _projectClientService.GetProjectCountInfo(ProjectBasicInfo.ProjectId,
                        shouldFetchFromService, !shouldFetchDataFromServiceFirst);

                foreach (var menuItem in MenuItems)
                {
                    switch (menuItem.MenuItemType)
                    {
                        case MenuItemType.ToDo:
                            menuItem.UpcomingCount = projectCounts.ToDoUpcomingCount;
                            menuItem.OverDueCount = projectCounts.ToDoOverdueCount;
                            break;
                        case MenuItemType.Budget:
                            menuItem.UpcomingCount = 0;
                            menuItem.OverDueCount = 0;
                            break;
                        case MenuItemType.Schedule:
                            menuItem.UpcomingCount = 0;
                            menuItem.OverDueCount = projectCounts.ScheduleOverdueCount;
                            break;
                        case MenuItemType.ChangeOrder:
                            menuItem.UpcomingCount = projectCounts.ChangeOrdersAwaitingApprovalCount;
                            menuItem.OverDueCount = 0;
                            break;
                        case MenuItemType.Discussion:
                            menuItem.UpcomingCount = 0;
                            menuItem.OverDueCount = 0;
                            break;
                        case MenuItemType.Question:
                            menuItem.UpcomingCount = 0;
                            menuItem.OverDueCount = projectCounts.QuestionOverdueCount;
                            break;
                        case MenuItemType.Warranty:
                            // Builders see upcoming warranty items and clients see items needing
                            // verification; other user types keep the current value.
                            menuItem.UpcomingCount = UserInfo.CoConUserType switch
                            {
                                UserType.Builder => projectCounts.WarrantyUpcomingCount,
                                UserType.Client => projectCounts.WarrantyNeedsVerificationCount,
                                _ => menuItem.UpcomingCount
                            };

                            menuItem.OverDueCount = projectCounts.WarrantyOverdueCount;
                            break;
                        case MenuItemType.Selection:
                            menuItem.UpcomingCount = projectCounts.SelectionUpComingCount;
                            menuItem.OverDueCount = projectCounts.SelectionOverdueCount;
                            break;
                        case MenuItemType.JobLog:
                            menuItem.UpcomingCount = 0;
                            menuItem.OverDueCount = 0;
                            break;
                        case MenuItemType.Files:
                            menuItem.UpcomingCount = 0;
                            menuItem.OverDueCount = 0;
                            break;
                        case MenuItemType.SharedMedia:
                            menuItem.UpcomingCount = 0;
                            menuItem.OverDueCount = 0;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHappened(ex);
            }
        }

        /// <summary>
        /// Loads the project, then the release toggle, then marks the load complete, announces it
        /// and clears IsBusy before the counts load. The page therefore becomes usable while the
        /// counts are still arriving. Partners skip the counts, and so does an empty menu.
        /// </summary>
        private async Task LoadProjectDataInternalAsync(int secondsBetweenLoads, object shouldFetchFromService)
        {
            IsBusy = true;

            LoadCompleted = false;
            ShowNoProjectsView = false;
            // A null command parameter means fetch from the service.
            var fetchFromService = (bool)(shouldFetchFromService ?? true);
            // Captured before LoadProjectInternalAsync clears the field in its finally block, so
            // the counts call still sees the caller's service-first request.
            var shouldFetchDataFromServiceFirst = _shouldFetchDataFromServiceFirst;
            await LoadProjectInternalAsync(secondsBetweenLoads, fetchFromService);

            await LoadAndSetReleaseToggleDataAsync();

            LoadCompleted = true;
            // Sent after LoadCompleted is true so subscribers rebuilding the toolbar see the
            // finished state.
            MessagingCenter.Instance.Send(this, "UpdateProjectOverviewToolbarItems");
            IsBusy = false;

            if (UserData.CurrentUserType != UserType.Partner && MenuItems.Any())
            {
                await LoadProjectCountsInternalAsync(fetchFromService, shouldFetchDataFromServiceFirst);
            }
        }

        /// <summary>
        /// Hides any banner, forces a service-first fetch and uses a 1-second window, so a retry
        /// almost never hits the early return in LoadProjectInternalAsync.
        /// </summary>
        private async Task RetryLoadDataAsync()
        {
            HideBanner();
            _shouldFetchDataFromServiceFirst = true;
            await LoadProjectDataInternalAsync(1, shouldFetchFromService: true);
        }

        /// <summary>
        /// Loads the menu items first. With no items and the no-projects view off, it shows a
        /// connection error and stops. For client users it refreshes permissions before the
        /// throttle check, so they update even when the rest is skipped. A full pass handles the
        /// cover photo, updates the current project helper and stamps LastRefreshTime. Any
        /// exception turns on the error screen.
        /// </summary>
        private async Task LoadProjectInternalAsync(int secondsBetweenLoads, bool shouldFetchFromService)
        {
            try
            {
                await LoadProjectMenuItemsAsync(shouldFetchFromService);

                // Through LoadProjectDataInternalAsync ShowNoProjectsView is already false here,
                // so an empty menu always lands in this branch on that path.
                if (MenuItems.Any() == false && ShowNoProjectsView == false)
                {
                    ShowErrorMessage("Please check your connection or try again later.");
                    return;
                }

                if (UserInfo.CoConUserType == UserType.Client)
                {
                    _projectClientPermissions = await _projectClientService.GetClientPermissionsForProjectAsync(
                        ProjectBasicInfo.ProjectId,
                        shouldFetchFromService, !_shouldFetchDataFromServiceFirst);
                }

                // Early exit: the service fetch was requested, the same project is already loaded
                // with items, and the refresh window has not yet expired.
                if (shouldFetchFromService && _isProjectIdInMemory && MenuItems.Any() &&
                    NeedsToRefresh(TimeSpan.FromSeconds(secondsBetweenLoads)) == false)
                {
                    return;
                }

                // The cover photo is shown only to clients, and only when the project has a photo
                // URI.
                var projectImageUri = ProjectBasicInfo.PrimaryPhotoUri;
                IsProjectCoverPhotoVisible = UserInfo.CoConUserType == UserType.Client &&
                                             !projectImageUri.IsEmpty();
                // Drops the memory-cache entry for the photo URI on every full load, whether or
                // not the photo is shown, so an image changed behind the same URI is fetched
                // again.
                await _imageService.InvalidateCacheEntryAsync(projectImageUri, CacheType.Memory, true);

                if (IsProjectCoverPhotoVisible)
                {
                    // The URI must be absolute; a relative value throws here, and the catch below
                    // turns on the error screen.
                    ProjectCoverPhotoUri = new Uri(projectImageUri, UriKind.Absolute);
                }

                await SetCurrentProjectHelper();

                // Set only after a complete pass, so a failed or cut-short load never enables the
                // early exit for this project.
                _isProjectIdInMemory = true;
                LastRefreshTime = DateTime.UtcNow;
                ShowErrorScreen = false;
                ShowMenuItemsView = MenuItems.Any();
                ShowNoProjectsView = !ShowMenuItemsView;
            }
            catch (Exception ex)
            {
                ErrorHappened(ex);
                ShowErrorScreen = true;
            }
            finally
            {
                // Runs on success, early return and exception alike, so the service-first request
                // is used up by exactly one call.
                _shouldFetchDataFromServiceFirst = false;
            }
        }

        /// <summary>
        /// A null overview clears the menu. Otherwise the items are replaced in one batch with both
        /// counts at zero, ready for LoadProjectCountsInternalAsync. The ChangeOrder item's display
        /// name becomes the plural name the helper uses.
        /// </summary>
        private async Task LoadProjectMenuItemsAsync(bool shouldFetchFromService)
        {
            _projectMenuItems = await _projectClientService.GetProjectOverview(
                ProjectBasicInfo.ProjectId, ProjectBasicInfo.ContractorId, shouldFetchFromService,
                !_shouldFetchDataFromServiceFirst);

            if (_projectMenuItems == null)
            {
                MenuItems.Clear();
                return;
            }

            var approvalsMenuItem = _projectMenuItems.MenuItems.FirstOrDefault(item => item.MenuItemType == MenuItemType.ChangeOrder);

            if (approvalsMenuItem != null)
            {
                // Without a ChangeOrder item the helper keeps whatever plural name it already had.
                _currentProjectHelper.ProjectChangeOrdersPluralName = approvalsMenuItem.Name;
            }

            MenuItems.ReplaceRange(_projectMenuItems.MenuItems.Select(i =>
                new MenuItemModel
                {
                    UpcomingCount = 0,
                    IconUrl = i.IconUrl,
                    MenuItemType = i.MenuItemType,
                    Name = i.Name,
                    OverDueCount = 0,
                    WebAppUrl = i.WebAppUrl,
                }));
        }

        /// <summary>
        /// Logs the project id, then opens the project info page for it.
        /// </summary>
        private async Task ProjectInfoSelectedAsync()
        {
            LogEvent("Project Info Selected", "ProjectId", ProjectBasicInfo.ProjectId.ToString());
            await NavigationHelper.NavigateAsync<INewProjectInfoPageViewModel>(Navigation,
                ProjectBasicInfo.ProjectId);
        }

        #endregion Private

        #region INavigateableViewModel methods

        /// <summary>
        /// Pages in the financials, purchase order and change order flows send a bool: true expires
        /// LastRefreshTime, while false or any non-bool is ignored. Unlike the public ReceiveData,
        /// this does not force a service-first fetch. Data typed as INavigatingViewModel carries a
        /// new project to store.
        /// </summary>
        void INavigatingViewModel.ReceiveData<T>(object dataToReceive)
        {
            if (typeof(T) == typeof(IProjectFinancialsLandingPageViewModel) ||
                typeof(T) == typeof(IBudgetDetailsPageViewModel) ||
                typeof(T) == typeof(IBudgetMoreDetailsPageViewModel) ||
                typeof(T) == typeof(IBudgetActualsPageViewModel) ||
                typeof(T) == typeof(IPurchaseOrdersPageViewModel) ||
                typeof(T) == typeof(IPurchaseOrderDetailsPageViewModel) ||
                typeof(T) == typeof(IAddEditPurchaseOrderPageViewModel) ||
                typeof(T) == typeof(IChangeOrderDetailsPageViewModel) ||
                typeof(T) == typeof(IAddEditChangeOrderPageViewModel))
            {
                if (!(dataToReceive is bool shouldRefresh))
                {
                    return;
                }

                if (shouldRefresh)
                {
                    LastRefreshTime = DateTime.MinValue;
                }

                return;
            }

            if (typeof(T) == typeof(INavigatingViewModel))
            {
                if (dataToReceive is ProjectOverviewDataTransfer dataTransfer)
                {
                    SetBasicProjectInfo(dataTransfer);
                }
            }
        }

        /// <summary>
        /// The explicit interface property maps straight onto the base IsBusy, so both views of the
        /// page share one busy state.
        /// </summary>
        bool INavigatingViewModel.IsBusy
        {
            get => base.IsBusy;
            set => base.IsBusy = value;
        }

        #endregion INavigateableViewModel methods

        #region RefreshProjectDataAsync()

        /// <summary>
        /// IsRefreshing covers only the project load, so the spinner stops before the counts
        /// arrive. Compared with Load, this path skips the release toggle and does not check
        /// whether the menu has items before loading counts. Partners still skip the counts.
        /// </summary>
        private async Task RefreshProjectDataAsync()
        {
            try
            {
                IsRefreshing = true;
                _shouldFetchDataFromServiceFirst = true;
                await LoadProjectInternalAsync(1, true);
            }
            finally
            {
                IsRefreshing = false;
            }

            if (UserData.CurrentUserType != UserType.Partner)
            {
                // Passes true for the service-first argument, which the counts call negates to
                // false.
                await LoadProjectCountsInternalAsync(true, true);
            }
        }
        #endregion RefreshProjectDataAsync()

        /// <summary>
        /// Compares the incoming id with the current one. Example: with project 42 held, another 42
        /// marks it in memory and returns early; a 7 marks it new, hides the cover photo and
        /// rebuilds LocalStorageDocuments for project 7.
        /// </summary>
        private void SetBasicProjectInfo(ProjectOverviewDataTransfer projectOverviewDataTransferData)
        {
            _isProjectIdInMemory = ProjectBasicInfo != null &&
                                   ProjectBasicInfo.ProjectId == projectOverviewDataTransferData
                                       .ProjectBasicInfo.ProjectId;

            _isNewProjectSelected |= !_isProjectIdInMemory;

            ProjectBasicInfo = projectOverviewDataTransferData.ProjectBasicInfo;
            // Recomputed on every call, even for the same project, because the user's
            // multiple-project status comes with each transfer.
            _isSingleProjectClientUser = UserIsClient && !projectOverviewDataTransferData.UserHasMultipleProjects;

            if (_isProjectIdInMemory)
            {
                return;
            }

            IsProjectCoverPhotoVisible = false;
            var projectId = ProjectBasicInfo.ProjectId;

            // Rebuilt only when the project changes, with the four document ids derived from the
            // new project id.
            LocalStorageDocuments = new List<string>
            {
                ProjectServiceRepoConstants.GetProjectClientPermissionsDocumentId(projectId),
                ProjectServiceRepoConstants.GetProjectStatusIndicatorCountDocumentId(projectId),
                ProjectServiceRepoConstants.GetProjectOverviewDocumentId(projectId),
                ProjectServiceRepoConstants.GetProjectMilestonesDocumentId(projectId)
            };
        }

        /// <summary>
        /// Publishes the loaded project to the shared helper. The singular name drops the plural's
        /// last character, so "Approvals" becomes "Approval"; a name of length 0 or 1 becomes
        /// empty. With no overview response, the currency symbol is null, the date format falls
        /// back to MM_DD_YYYY and the financial structure to Preconstruction.
        /// </summary>
        private async Task SetCurrentProjectHelper()
        {
            _currentProjectHelper.ProjectChangeOrderSingularName =
                _currentProjectHelper.ProjectChangeOrdersPluralName.Length > 1
                    ? _currentProjectHelper.ProjectChangeOrdersPluralName.Remove(
                        _currentProjectHelper.ProjectChangeOrdersPluralName.Length - 1, 1)
                    : string.Empty;

            _currentProjectHelper.ProjectId = ProjectBasicInfo.ProjectId;
            _currentProjectHelper.ProjectName = ProjectBasicInfo.Name;
            _currentProjectHelper.ProjectStatus = ProjectBasicInfo.Status;
            _currentProjectHelper.ProjectCurrencySymbol = _projectMenuItems?.ProjectCurrencySymbol;
            _currentProjectHelper.ProjectDateFormat = _projectMenuItems?.ProjectDateFormat ?? DateFormat.MM_DD_YYYY;
            // Both feature checks are made per contractor of the current project, not per user.
            _currentProjectHelper.IsProjectChangeOrdersVisible =
                await _featureHelper.IsFeatureEnabled(FeatureType.ChangeOrders, ProjectBasicInfo.ContractorId);
            _currentProjectHelper.IsProjectSelectionsVisible =
                await _featureHelper.IsFeatureEnabled(FeatureType.SelectionsApproval,
                    ProjectBasicInfo.ContractorId);
            _currentProjectHelper.FinancialStructure =
                _projectMenuItems?.FinancialStructure ?? ProjectFinancialStructure.Preconstruction;

            await Task.CompletedTask;
        }

        /// <summary>
        /// Skipped while offline, which keeps the last persisted value. A missing UserData sends
        /// contractor id -1. The result is persisted under a fixed key for later reads. Failures
        /// are only logged and never stop the load.
        /// </summary>
        private async Task LoadAndSetReleaseToggleDataAsync()
        {
            try
            {
                if (IsAppOffline)
                {
                    return;
                }

                GetReleaseToggleEnabledRequest request = new()
                {
                    ContractorId = UserData?.ContractorId ?? -1,
                    ReleaseToggleName = "cost-to-complete"
                };

                var isCostToCompleteEnabled = await _featureHelper.IsReleaseToggleEnabled(request, true);
                _persistedDataWrapper.PersistObject("IsCostToCompleteEnabledKey",
                    isCostToCompleteEnabled);
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

    }
}
