/*
 * Registers the app's view-model services and joins each screen's interface to its page for
 * navigation, in two phases. InitializeUIImplementations runs on the IServiceCollection while it
 * can still take registrations, and adds the photo view model after the inherited ones.
 * RegisterElements runs on the built IServiceProvider, resolves INavigationHelper once and makes
 * one Register call per screen, then one RegisterReadOnlyPage call per page shown from a model
 * alone. The phases must run in that order, since the second reads from the container the first
 * fills.
 */
using Microsoft.Extensions.DependencyInjection;
using SyreRa.UI.Entities.DisplayModels.Communications;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.Financials;
using SyreRa.UI.Entities.Initializers;
using SyreRa.UI.Entities.Interfaces.Auth;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.MainTabs;
using SyreRa.UI.Entities.Interfaces.MainTabs.CeoDashboard;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.MoveComment;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.NewMessage;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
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
using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.Entities.Interfaces.Shared;
using SyreRa.UI.Entities.PageModels;
using SyreRa.UI.Entities.PageModels.Auth;
using SyreRa.UI.Entities.PageModels.DeadEnds;
using SyreRa.UI.Entities.PageModels.MainTabs.CeoDashboard;
using SyreRa.UI.Entities.PageModels.MainTabs.Communications;
using SyreRa.UI.Entities.PageModels.MainTabs.Communications.MoveComment;
using SyreRa.UI.Entities.PageModels.MainTabs.Communications.NewMessage;
using SyreRa.UI.Entities.PageModels.MainTabs.Communications.Visibility;
using SyreRa.UI.Entities.PageModels.MainTabs.Contacts;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Files;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Hours;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.JobLogs;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Questions;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Shared;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.ToDosAndWarranty;
using SyreRa.UI.Entities.PageModels.MainTabs.Tasks;
using SyreRa.UI.Entities.PageModels.MainTabs.TimeClock;
using SyreRa.UI.Entities.PageModels.Settings;
using SyreRa.UI.Entities.PageModels.Shared;
using SyreRa.UI.Entities.ViewModels;
using SyreRa.UI.Pages;
using SyreRa.UI.Pages.Auth;
using SyreRa.UI.Pages.DeadEnds;
using SyreRa.UI.Pages.MainTabs;
using SyreRa.UI.Pages.MainTabs.CeoDashboard;
using SyreRa.UI.Pages.MainTabs.Communications;
using SyreRa.UI.Pages.MainTabs.Communications.MoveComment;
using SyreRa.UI.Pages.MainTabs.Communications.NewMessage;
using SyreRa.UI.Pages.MainTabs.Communications.Visibility;
using SyreRa.UI.Pages.MainTabs.Contacts;
using SyreRa.UI.Pages.MainTabs.Projects;
using SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Pages.MainTabs.Projects.Files;
using SyreRa.UI.Pages.MainTabs.Projects.Financials.Pages;
using SyreRa.UI.Pages.MainTabs.Projects.Financials.Views;
using SyreRa.UI.Pages.MainTabs.Projects.Hours;
using SyreRa.UI.Pages.MainTabs.Projects.JobLogs;
using SyreRa.UI.Pages.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Pages.MainTabs.Projects.Questions;
using SyreRa.UI.Pages.MainTabs.Projects.Schedule;
using SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Pages.MainTabs.Projects.Selections;
using SyreRa.UI.Pages.MainTabs.Projects.Shared;
using SyreRa.UI.Pages.MainTabs.Projects.ToDosAndWarranty;
using SyreRa.UI.Pages.MainTabs.Tasks;
using SyreRa.UI.Pages.MainTabs.TimeClock;
using SyreRa.UI.Pages.MainTabs.TimeClock.Views;
using SyreRa.UI.Pages.Settings;
using SyreRa.UI.Pages.Shared;
using UI.UI.Pages.DeadEnds;

namespace SyreRa.UI.Initializers
{
    /// <summary>
    /// The app's UI initializer: the shared registrations of ImplementationsInitializer, then, once
    /// the container is built, every screen's view-model interface joined to its page (and the
    /// read-only pages to their display models) in the NavigationHelper, which navigates by them.
    /// </summary>
    public class UIInitializer : ImplementationsInitializer
    {
        /// <summary>
        /// The photo page is opened through IPhotoDisplayPageViewModel (photos list, 360 viewer),
        /// which the shared registrations do not add.
        /// </summary>
        public override void InitializeUIImplementations(IServiceCollection builder)
        {
            // The inherited registrations come first; without this call the collection lacks them.
            base.InitializeUIImplementations(builder);
            // AddSingleton makes the container hand out one shared PhotoDisplayPageViewModel for
            // every resolution of the interface from the root provider.
            builder.AddSingleton<IPhotoDisplayPageViewModel, PhotoDisplayPageViewModel>();
        }

        /// <summary>
        /// Runs once the container is built and takes the provider, not the collection; it only
        /// reads from the container and adds nothing to it.
        /// </summary>
        public override void RegisterElements(IServiceProvider builder)
        {
            // GetRequiredService throws if the helper was never registered, and then no screen
            // below gets registered.
            var navigationHelper = builder.GetRequiredService<INavigationHelper>();
            // Each Register call names the view-model interface a caller navigates by, the page
            // type shown for it, and the concrete view model behind it. Adding a screen means
            // adding a line like this one.
            navigationHelper.Register<IMainTabPageViewModel, MainTabPage, MainTabPageViewModel>();

            // The start-up and sign-in screens: the extended splash, maintenance, sign-in retry
            // and sign-in pages.
            navigationHelper.Register<IExtendedSplashScreenViewModel, ExtendedSplashScreenPage, ExtendedSplashScreenViewModel>();
            navigationHelper.Register<IMaintenancePageViewModel, MaintenancePage, MaintenancePageViewModel>();
            navigationHelper.Register<IRetrySignInPageViewModel, RetrySignInPage, RetrySignInPageViewModel>();
            navigationHelper.Register<ISignInPageViewModel, SignInPage, SignInPageViewModel>();

            // Shared single pages. The page type for IAttachPhotoPageViewModel is
            // AttachPhotoWebViewPage, a name that does not follow the interface, so the page is
            // found by its own name.
            navigationHelper.Register<IAttachPhotoPageViewModel, AttachPhotoWebViewPage, AttachPhotoPageViewModel>();
            navigationHelper.Register<ICommunityWebViewPageViewModel, CommunityWebViewPage, CommunityWebViewPageViewModel>();
            navigationHelper.Register<IForceAppUpdatePageViewModel, ForceAppUpdatePage, ForceAppUpdatePageViewModel>();
            // Its view model is the singleton added in InitializeUIImplementations above.
            navigationHelper.Register<IPhotoDisplayPageViewModel, PhotoDisplayPage, PhotoDisplayPageViewModel>();
            navigationHelper.Register<ISupportPageViewModel, SupportPage, SupportPageViewModel>();

            navigationHelper.Register<ICeoDashboardPageViewModel, CeoDashboardPage, CeoDashboardPageViewModel>();

            // Communications screens: the tab, its conversation lists, comment visibility and
            // topic moves, and the new-message flow with its project, partner and visibility
            // pickers, down to the conversation thread.
            navigationHelper.Register<ICommunicationsPageViewModel, CommunicationsPage, CommunicationsPageViewModel>();
            // Conversation lists come as two screens, ordinary and bid conversations, each with
            // its own view model.
            navigationHelper.Register<IConversationsPageViewModel, ConversationsPage, ConversationsPageViewModel>();
            navigationHelper.Register<IBidConversationsPageViewModel, BidConversationsPage, BidConversationsPageViewModel>();
            navigationHelper.Register<ICommentVisibilityPageViewModel, CommentVisibilityPage, CommentVisibilityPageViewModel>();
            navigationHelper.Register<IMoveCommentTopicPageViewModel, MoveCommentTopicPage, MoveCommentTopicPageViewModel>();
            // The communications picker for selectable items, separate from the time clock's own
            // picker registered with the time clock screens.
            navigationHelper.Register<ICommunicationSelectableItemsPageViewModel, CommunicationSelectableItemsPage, CommunicationSelectableItemsPageViewModel>();
            navigationHelper.Register<IComposeNewMessagePageViewModel, ComposeNewMessagePage, ComposeNewMessagePageViewModel>();
            navigationHelper.Register<ISelectProjectPageViewModel, SelectProjectPage, SelectProjectPageViewModel>();
            navigationHelper.Register<ISelectPartnersPageViewModel, SelectPartnersPage, SelectPartnersPageViewModel>();
            navigationHelper.Register<IVisibilityPageViewModel, VisibilityPage, VisibilityPageViewModel>();
            navigationHelper.Register<IConversationThreadPageViewModel, ConversationThreadPage, ConversationThreadPageViewModel>();
            // Contact screens are split: add and edit, activity details, details and filter are
            // here, while IContactsPageViewModel itself is registered on its own further down.
            navigationHelper.Register<IAddEditContactPageViewModel, AddEditContactPage, AddEditContactPageViewModel>();
            navigationHelper.Register<IAddEditOpportunityPageViewModel, AddEditOpportunityPage, AddEditOpportunityPageViewModel>();
            // The interface is named with "Details", while the page and view model are named
            // ContactActivityDetailPage and ContactActivityDetailPageViewModel.
            navigationHelper.Register<IContactActivityDetailsPageViewModel, ContactActivityDetailPage, ContactActivityDetailPageViewModel>();
            navigationHelper.Register<IContactDetailsPageViewModel, ContactDetailsPage, ContactDetailsPageViewModel>();
            navigationHelper.Register<IContactFilterPageViewModel, ContactFilterPage, ContactFilterPageViewModel>();

            // Project screens: change orders, purchase orders, schedule tasks and milestones,
            // selections with their cost lines and options, budgets and budgeted hours, files, job
            // logs, media, the project's overview and filters, questions, the calendar, to-dos and
            // warranty.
            navigationHelper.Register<IAddEditChangeOrderPageViewModel, AddEditChangeOrderPage, AddEditChangeOrderPageViewModel>();
            // The page type here is AddEditPurchaseOrdersPage, plural, unlike the interface and
            // view model.
            navigationHelper.Register<IAddEditPurchaseOrderPageViewModel, AddEditPurchaseOrdersPage, AddEditPurchaseOrderPageViewModel>();
            navigationHelper.Register<IAddEditScheduleTaskPageViewModel, AddEditScheduleTaskPage, AddEditScheduleTaskPageViewModel>();
            // Assignees, sequence moves and predecessors of a schedule task each have their own
            // page.
            navigationHelper.Register<IEditScheduleTaskAssigneesPageViewModel, EditScheduleTaskAssigneesPage, EditScheduleTaskAssigneesPageViewModel>();
            navigationHelper.Register<IMoveScheduleTaskSequencePageViewModel, MoveScheduleTaskSequencePage, MoveScheduleTaskSequencePageViewModel>();
            navigationHelper.Register<INewAddScheduleTaskPredecessorPageViewModel, NewAddScheduleTaskPredecessorPage, NewAddScheduleTaskPredecessorPageViewModel>();
            navigationHelper.Register<INewEditScheduleTaskPredecessorPageViewModel, NewEditScheduleTaskPredecessorPage, NewEditScheduleTaskPredecessorPageViewModel>();
            navigationHelper.Register<IProjectMilestonesPageViewModel, ProjectMilestonesPage, ProjectMilestonesPageViewModel>();
            navigationHelper.Register<IAddEditSelectionPageViewModel, AddEditSelectionPage, AddEditSelectionPageViewModel>();
            navigationHelper.Register<IAddEditSpecAndSelectionCostLinePageViewModel, AddEditSpecAndSelectionCostLinePage, AddEditSpecAndSelectionCostLinePageViewModel>();
            navigationHelper.Register<IAddSelectionItemOptionsPageViewModel, AddSelectionItemOptionsPage, AddSelectionItemOptionsPageViewModel>();
            // Budget screens: actuals, details, estimated hours, more details, and the budgeted
            // hours list with its details.
            navigationHelper.Register<IBudgetActualsPageViewModel, BudgetActualsPage, BudgetActualsPageViewModel>();
            navigationHelper.Register<IBudgetDetailsPageViewModel, BudgetDetailsPage, BudgetDetailsPageViewModel>();
            navigationHelper.Register<IBudgetEstimatedHoursPageViewModel, BudgetEstimatedHoursPage, BudgetEstimatedHoursPageViewModel>();
            navigationHelper.Register<IBudgetMoreDetailsPageViewModel, BudgetMoreDetailsPage, BudgetMoreDetailsPageViewModel>();
            navigationHelper.Register<IBudgetedHourDetailsPageViewModel, BudgetedHourDetailsPage, BudgetedHourDetailsPageViewModel>();
            navigationHelper.Register<IBudgetedHoursPageViewModel, BudgetedHoursPage, BudgetedHoursPageViewModel>();
            navigationHelper.Register<ICOAddEditExtraChargePageViewModel, COAddEditExtraChargePage, COAddEditExtraChargePageViewModel>();
            // Change order screens: all line items, approval files and signature, decline reason,
            // details and its web view, a line item's details, and the list.
            navigationHelper.Register<IChangeOrderAllLineItemsPageViewModel, ChangeOrderAllLineItemsPage, ChangeOrderAllLineItemsPageViewModel>();
            navigationHelper.Register<IChangeOrderApprovalFilesPageViewModel, ChangeOrderApprovalFilesPage, ChangeOrderApprovalFilesPageViewModel>();
            navigationHelper.Register<IChangeOrderApprovalSignaturePageViewModel, ChangeOrderApprovalSignaturePage, ChangeOrderApprovalSignaturePageViewModel>();
            navigationHelper.Register<IChangeOrderDeclineReasonPageViewModel, ChangeOrderDeclineReasonPage, ChangeOrderDeclineReasonPageViewModel>();
            navigationHelper.Register<IChangeOrderDetailsPageViewModel, ChangeOrderDetailsPage, ChangeOrderDetailsPageViewModel>();
            navigationHelper.Register<IChangeOrderDetailsWebViewPageViewModel, ChangeOrderDetailsWebViewPage, ChangeOrderDetailsWebViewPageViewModel>();
            navigationHelper.Register<IChangeOrderLineItemDetailsPageViewModel, ChangeOrderLineItemDetailsPage, ChangeOrderLineItemDetailsPageViewModel>();
            navigationHelper.Register<IChangeOrderListPageViewModel, ChangeOrderListPage, ChangeOrderListPageViewModel>();
            navigationHelper.Register<IEventHistoryPageViewModel, EventHistoryPage, EventHistoryPageViewModel>();
            navigationHelper.Register<IFilesListPageViewModel, FilesListPage, FilesListPageViewModel>();
            navigationHelper.Register<IJobLogListPageViewModel, JobLogListPage, JobLogListPageViewModel>();
            // Media uploading and labels. The two label screens, MediaLabels and NewMediaLabels,
            // are separate registrations.
            navigationHelper.Register<IMediaUploaderPageViewModel, MediaUploaderPage, MediaUploaderPageViewModel>();
            navigationHelper.Register<IMediaLabelsPageViewModel, MediaLabelsPage, MediaLabelsPageViewModel>();
            navigationHelper.Register<INewMediaLabelsPageViewModel, NewMediaLabelsPage, NewMediaLabelsPageViewModel>();
            navigationHelper.Register<INewProjectInfoPageViewModel, NewProjectInfoPage, NewProjectInfoPageViewModel>();
            navigationHelper.Register<INewScheduleTaskDetailsPageViewModel, NewScheduleTaskDetailsPage, NewScheduleTaskDetailsPageViewModel>();
            navigationHelper.Register<INewScheduleTasksPageViewModel, NewScheduleTasksPage, NewScheduleTasksPageViewModel>();
            // A separate change order details screen with its own interface, page and view model,
            // alongside IChangeOrderDetailsPageViewModel and its web view variant.
            navigationHelper.Register<INoViewFinancialUserChangeOrderDetailsPageViewModel, NoViewFinancialUserChangeOrderDetailsPage, NoViewFinancialUserChangeOrderDetailsPageViewModel>();
            navigationHelper.Register<IPartnerMyTasksPageViewModel, PartnerMyTasksPage, PartnerMyTasksPageViewModel>();
            // The page type is PhotoUploaderPage, without the WebView found in the interface and
            // view model names.
            navigationHelper.Register<IPhotoUploaderWebViewPageViewModel, PhotoUploaderPage, PhotoUploaderWebViewPageViewModel>();
            navigationHelper.Register<IProjectFinancialsLandingPageViewModel, ProjectFinancialsLandingPage, ProjectFinancialsLandingPageViewModel>();
            // The financials landing page's two tabs, which it builds through SetupModelAndGetView.
            navigationHelper.Register<IProjectFinancialsSummaryViewModel, ProjectFinancialsSummary, ProjectFinancialsSummaryViewModel>();
            navigationHelper.Register<IProjectFinancialsBudgetViewModel, ProjectFinancialsBudget, ProjectFinancialsBudgetViewModel>();
            navigationHelper.Register<IProjectOverviewPageViewModel, ProjectOverviewPage, ProjectOverviewPageViewModel>();
            navigationHelper.Register<IProjectsFilterPageViewModel, ProjectsFilterPage, ProjectsFilterPageViewModel>();
            // The projects tab page with its filter; the project overview is just above.
            navigationHelper.Register<IProjectsPageViewModel, ProjectsPage, ProjectsPageViewModel>();
            // Purchase order screens: bills, details, payments and credits, the variance and
            // assignee filters, the general filter, and the list.
            navigationHelper.Register<IPurchaseOrderBillsPageViewModel, PurchaseOrderBillsPage, PurchaseOrderBillsPageViewModel>();
            navigationHelper.Register<IPurchaseOrderDetailsPageViewModel, PurchaseOrderDetailsPage, PurchaseOrderDetailsPageViewModel>();
            navigationHelper.Register<IPurchaseOrderPaymentsAndCreditsPageViewModel, PurchaseOrderPaymentsAndCreditsPage, PurchaseOrderPaymentsAndCreditsPageViewModel>();
            navigationHelper.Register<IPurchaseOrderVarianceFilterPageViewModel, PurchaseOrderVarianceFilterPage, PurchaseOrderVarianceFilterPageViewModel>();
            navigationHelper.Register<IPurchaseOrdersAssigneeFilterPageViewModel, PurchaseOrdersAssigneeFilterPage, PurchaseOrdersAssigneeFilterPageViewModel>();
            navigationHelper.Register<IPurchaseOrdersFilterPageViewModel, PurchaseOrdersFilterPage, PurchaseOrdersFilterPageViewModel>();
            navigationHelper.Register<IPurchaseOrdersPageViewModel, PurchaseOrdersPage, PurchaseOrdersPageViewModel>();
            navigationHelper.Register<IQuestionListPageViewModel, QuestionListPage, QuestionListPageViewModel>();
            navigationHelper.Register<IScheduleCalendarPageViewModel, ScheduleCalendarPage, ScheduleCalendarPageViewModel>();
            navigationHelper.Register<ISelectionListPageViewModel, SelectionListPage, SelectionListPageViewModel>();
            // The selection option page. Opened through this interface, it expects a
            // SelectionOptionDetailsPageDataTransfer handed over as TransferredData before it
            // loads.
            navigationHelper.Register<ISelectionOptionDetailsPageViewModel, SelectionOptionDetailsPage, SelectionOptionDetailsPageViewModel>();
            navigationHelper.Register<ISpecAndSelectionDetailsPageViewModel, SpecAndSelectionDetailsPage, SpecAndSelectionDetailsPageViewModel>();
            navigationHelper.Register<ISpecAndSelectionsPageViewModel, SpecAndSelectionsPage, SpecAndSelectionsPageViewModel>();
            // The to-do and warranty lists end the project screens.
            navigationHelper.Register<IToDoListPageViewModel, ToDoListPage, ToDoListPageViewModel>();
            navigationHelper.Register<IViewAddEditPurchaseOrderLineItemPageViewModel, ViewAddEditPurchaseOrderLineItemPage, ViewAddEditPurchaseOrderLineItemPageViewModel>();
            navigationHelper.Register<IWarrantyListPageViewModel, WarrantyListPage, WarrantyListPageViewModel>();

            // Tasks tab screens: details, filter and the tab page.
            navigationHelper.Register<ITaskDetailsPageViewModel, TaskDetailsPage, TaskDetailsPageViewModel>();
            navigationHelper.Register<ITasksFilterPageViewModel, TasksFilterPage, TasksFilterPageViewModel>();
            navigationHelper.Register<ITasksPageViewModel, TasksPage, TasksPageViewModel>();

            // Time clock screens: adding and editing a time entry, clock-out notes, the entries
            // filter, the landing page, the selectable items picker, and entry details.
            navigationHelper.Register<IAddEditTimeEntryPageViewModel, AddEditTimeEntryPage, AddEditTimeEntryPageViewModel>();
            navigationHelper.Register<IClockOutNotesPageViewModel, ClockOutNotesPage, ClockOutNotesPageViewModel>();
            // TimeClockEntriesFilterPageViewModel lists the filters it is handed, and the chosen
            // one is sent to ITimeClockEntriesViewModel, which is registered further down.
            navigationHelper.Register<ITimeClockEntriesFilterPageViewModel, TimeClockEntriesFilterPage, TimeClockEntriesFilterPageViewModel>();
            navigationHelper.Register<ITimeClockLandingPageViewModel, TimeClockLandingPage, TimeClockLandingPageViewModel>();
            navigationHelper.Register<ITimeClockSelectableItemsPageViewModel, TimeClockSelectableItemsPage, TimeClockSelectableItemsPageViewModel>();
            navigationHelper.Register<ITimeEntryDetailsPageViewModel, TimeEntryDetailsPage, TimeEntryDetailsPageViewModel>();
            // The landing page's two tabs, which it builds through SetupModelAndGetView.
            navigationHelper.Register<INewTimeClockViewModel, NewTimeClock, NewTimeClockViewModel>();
            // The entries tab also receives the entries filter page's choice, sent through
            // SendDataToModel before that page pops.
            navigationHelper.Register<ITimeClockEntriesViewModel, TimeClockEntries, TimeClockEntriesViewModel>();

            // Settings screens. The page for IAccountSettingsPageViewModel is named
            // AccountingSettingsPage, not after the interface.
            navigationHelper.Register<IAccountSettingsPageViewModel, AccountingSettingsPage, AccountSettingsPageViewModel>();
            navigationHelper.Register<IAppSettingsPageViewModel, AppSettingsPage, AppSettingsPageViewModel>();
            navigationHelper.Register<INotificationSettingsPageViewModel, NotificationSettingsPage, NotificationSettingsPageViewModel>();
            navigationHelper.Register<IProjectSettingsPageViewModel, ProjectSettingsPage, ProjectSettingsPageViewModel>();
            navigationHelper.Register<ITypesSettingsPageViewModel, TypesSettingsPage, TypesSettingsPageViewModel>();

            // Two generic one-row list pages: one for display only and one with multiple
            // selection.
            navigationHelper.Register<IDefaultOneRowDisplayListPageViewModel, DefaultOneRowDisplayListPage, DefaultOneRowDisplayListPageViewModel>();
            navigationHelper.Register<IDefaultOneRowMultiSelectableItemsListPageViewModel, DefaultOneRowMultiSelectableItemsListPage, DefaultOneRowMultiSelectableItemsListPageViewModel>();

            // The contacts tab page, registered apart from the other contact screens above.
            navigationHelper.Register<IContactsPageViewModel, ContactsPage, ContactsPageViewModel>();

            // Pages bound to a plain display model rather than a screen view model.
            navigationHelper.RegisterReadOnlyPage<ImageCarouselDisplayModel, ImagesCarouselPage>();
            // FileDisplayWebViewPageViewModel, VideoDisplayPageViewModel and CalendarPageViewModel
            // carry ViewModel in their names, but they go through RegisterReadOnlyPage like the
            // display models, with no interface, only the model type and its page.
            navigationHelper.RegisterReadOnlyPage<FileDisplayWebViewPageViewModel, FileDisplayWebViewPage>();
            // The video page type is VideoDisplayViewPage, not VideoDisplayPage.
            navigationHelper.RegisterReadOnlyPage<VideoDisplayPageViewModel, VideoDisplayViewPage>();
            navigationHelper.RegisterReadOnlyPage<DefaultFilterPageDisplayModel, DefaultFilterPage>();
            navigationHelper.RegisterReadOnlyPage<CalendarPageViewModel, CalendarPage>();
            // The budget actual detail page is shown from a BudgetActualDisplayModel, separately
            // from the budget actuals screen registered as IBudgetActualsPageViewModel.
            navigationHelper.RegisterReadOnlyPage<BudgetActualDisplayModel, BudgetActualDetailPage>();
        }
    }
}
