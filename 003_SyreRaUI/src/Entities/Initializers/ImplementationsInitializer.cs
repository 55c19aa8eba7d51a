/*
 * Registers the UI layer's services and page view models in a
 * Microsoft.Extensions.DependencyInjection service collection. InitializeUIImplementations first
 * adds shared helpers and a prebuilt AutoMapper instance, then hands the same collection to one
 * registration method per area of the app. Most view models are singletons, so each screen has one
 * instance that keeps its state for the life of the container. Screens reached from several
 * origins are instead registered as transient concrete types and handed out through singleton
 * Func<ParentPageKey, …> factories that hold one instance per origin key. Derived classes supply
 * RegisterElements and may extend the virtual entry point.
 */
using System.Collections.Generic;
using AutoMapper;
using SyreRa.Core.Entities.Interfaces.Initializers;
using SyreRa.UI.Entities.Implementations;
using SyreRa.UI.Entities.Implementations.Common;
using SyreRa.UI.Entities.Implementations.DisplayConversion;
using SyreRa.UI.Entities.Implementations.Location;
using SyreRa.UI.Entities.Media;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DisplayConversion;
using SyreRa.UI.Entities.Interfaces.Location;
using SyreRa.UI.Entities.Interfaces.Media;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Implementations.Navigation;
using ShareFileService = SyreRa.UI.Entities.Implementations.ShareFileService;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.PageModels.MainTabs.CeoDashboard;
using SyreRa.UI.Entities.Interfaces.MainTabs.CeoDashboard;
using SyreRa.UI.Entities.PageModels.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.PageModels.MainTabs.Communications.Visibility;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.NewMessage;
using SyreRa.UI.Entities.PageModels.MainTabs.Communications.NewMessage;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.MoveComment;
using SyreRa.UI.Entities.PageModels.MainTabs.Communications.MoveComment;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;
using SyreRa.UI.Entities.PageModels.MainTabs.Contacts;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
using SyreRa.Core.Entities.Constants;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.JobLogs;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.JobLogs;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Files;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Files;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.ToDosAndWarranty;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ToDosAndWarranty;
using SyreRa.UI.Entities.PageModels.DeadEnds;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Shared;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Questions;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Questions;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Hours;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Hours;
using SyreRa.UI.Entities.PageModels.Settings;
using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.Entities.PageModels.Auth;
using SyreRa.UI.Entities.Interfaces.Auth;
using SyreRa.UI.Entities.PageModels;
using SyreRa.UI.Entities.Interfaces.MainTabs;
using SyreRa.UI.Entities.Interfaces.Shared;
using SyreRa.UI.Entities.PageModels.Shared;
using SyreRa.UI.Entities.PageModels.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;
using SyreRa.UI.Entities.PageModels.MainTabs.TimeClock;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;

namespace SyreRa.UI.Entities.Initializers
{
    /// <summary>
    /// Abstract, so a derived class has to supply RegisterElements. The registration methods here
    /// are all private static, so a derived class can add registrations only by overriding
    /// InitializeUIImplementations.
    /// </summary>
    public abstract class ImplementationsInitializer : IUIInitializer
    {
        /// <summary>
        /// This takes an IServiceProvider, not the IServiceCollection used by every other method
        /// here. It works against an existing provider that can resolve services, and it cannot add
        /// registrations to the collection filled below.
        /// </summary>
        public abstract void RegisterElements(IServiceProvider builder);

        /// <summary>
        /// An override that calls the base method and then registers its own implementation for a
        /// service type already added here replaces the default for single resolution.
        /// Microsoft.Extensions.DependencyInjection returns the last registration for a type. If
        /// the override registers first, the defaults below win instead.
        /// </summary>
        public virtual void InitializeUIImplementations(IServiceCollection builder)
        {
            // Nothing is constructed at this point except the AutoMapper instance inside
            // RegisterBasics. Every other line only adds descriptors, so a dependency between a
            // view model and a helper is resolved later and does not depend on the order of these
            // two calls.
            RegisterBasics(builder);
            // This adds every view model registration. The order of the calls inside matters only
            // if two of them register the same service type, because the later one would win.
            RegisterAllModels(builder);
        }
        /// <summary>
        /// Each area is registered by its own method, so a new screen belongs in the method for its
        /// tab. RegisterStandAloneModels collects the screens that sit outside the tabs.
        /// </summary>
        private static void RegisterAllModels(IServiceCollection builder)
        {
            RegisterContactsModels(builder);
            RegisterCeoDashboardModels(builder);
            RegisterCommunicationModels(builder);
            RegisterProjectsModels(builder);
            RegisterTasksModels(builder);
            RegisterTimeClockModels(builder);
            RegisterStandAloneModels(builder);
        }

        /// <summary>
        /// Registers the mapper and the cross-cutting helpers as singletons, so every view model
        /// that depends on one of them gets the same shared instance.
        /// </summary>
        private static void RegisterBasics(IServiceCollection builder)
        {
            // The unqualified Mapping and the Core prefix on the next line are resolved through
            // the enclosing SyreRa namespaces, so they name the UI-layer and Core-layer Automap
            // types.
            var uiMapper = new Mapping.Automap();
            // The UI-layer mapping object is passed into the Core-layer Automap. Only the Core
            // object is initialized and its Mapper registered.
            var automapper = new Core.Entities.Mapping.Automap(uiMapper);
            // Initialize runs before Mapper is read on the next line, so the mapper is built
            // eagerly while the registrations are being added, not lazily on first resolve. Any
            // failure in building the mapping configuration surfaces here, during startup
            // registration.
            automapper.Initialize();
            // This registers an existing instance, so the container hands out exactly this object
            // for IMapper and never constructs one itself.
            builder.AddSingleton<IMapper>(automapper.Mapper);

            // Each helper from here down is a singleton that the container creates on its first
            // resolve and reuses afterwards. Any state a helper holds is therefore shared by every
            // screen that uses it.
            builder.AddSingleton<IDateTimeHelper, DateTimeHelper>();
            builder.AddSingleton<ILocationHelper, LocationHelper>();
            // INewLocationHelper is registered as a separate service from ILocationHelper, so each
            // interface gets its own singleton instance.
            builder.AddSingleton<INewLocationHelper, NewLocationHelper>();
            builder.AddSingleton<IMessageDialogService, MessageDialogService>();
            builder.AddSingleton<INavigationHelper, NavigationHelper>();
            builder.AddSingleton<IPreferencesHelper, PreferencesHelper>();
            builder.AddSingleton<IValidationHelper, ValidationHelper>();
            builder.AddSingleton<IMediaService, MediaService>();
            // ShareFileService here is the using alias, so it always means
            // SyreRa.UI.Entities.Implementations.ShareFileService, whatever other imported
            // namespace declares a type with that name.
            builder.AddSingleton<IShareFileService, ShareFileService>();
            builder.AddSingleton<IToastHelper, ToastHelper>();

        }

        /// <summary>
        /// The dashboard has one singleton view model and no per-origin split.
        /// </summary>
        private static void RegisterCeoDashboardModels(IServiceCollection builder)
        {
            builder.AddSingleton<ICeoDashboardPageViewModel, CeoDashboardPageViewModel>();
        }

        /// <summary>
        /// All communication screens are singletons. Reopening the compose, visibility or
        /// move-comment pages returns the same instance, so any field the view model does not reset
        /// itself still holds the values from the last visit.
        /// </summary>
        private static void RegisterCommunicationModels(IServiceCollection builder)
        {
            builder.AddSingleton<IBidConversationsPageViewModel, BidConversationsPageViewModel>();
            builder.AddSingleton<IConversationsPageViewModel, ConversationsPageViewModel>();
            builder.AddSingleton<ICommunicationsPageViewModel, CommunicationsPageViewModel>();
            // IMessageBaseViewModel is registered as its own singleton, so every consumer that
            // asks for this interface shares one instance.
            builder.AddSingleton<IMessageBaseViewModel, MessageBaseViewModel>();
            builder.AddSingleton<ICommunicationSelectableItemsPageViewModel, CommunicationSelectableItemsPageViewModel>();
            builder.AddSingleton<IConversationThreadPageViewModel, ConversationThreadPageViewModel>();
            builder.AddSingleton<ISelectProjectPageViewModel, SelectProjectPageViewModel>();
            builder.AddSingleton<IComposeNewMessagePageViewModel, ComposeNewMessagePageViewModel>();
            builder.AddSingleton<IVisibilityPageViewModel, VisibilityPageViewModel>();
            builder.AddSingleton<ISelectPartnersPageViewModel, SelectPartnersPageViewModel>();
            builder.AddSingleton<ICommentVisibilityPageViewModel, CommentVisibilityPageViewModel>();
            builder.AddSingleton<IMoveCommentTopicPageViewModel, MoveCommentTopicPageViewModel>();
        }

        /// <summary>
        /// Contact details is the one contacts screen split by origin. The other contacts view
        /// models are single shared singletons.
        /// </summary>
        private static void RegisterContactsModels(IServiceCollection builder)
        {
            // The add/edit contact and opportunity pages are singletons, so they are shared by
            // every place that opens them.
            builder.AddSingleton<IAddEditContactPageViewModel, AddEditContactPageViewModel>();
            builder.AddSingleton<IAddEditOpportunityPageViewModel, AddEditOpportunityPageViewModel>();
            builder.AddSingleton<IContactActivityDetailsPageViewModel, ContactActivityDetailPageViewModel>();
            builder.AddSingleton<IContactFilterPageViewModel, ContactFilterPageViewModel>();
            builder.AddSingleton<IContactsPageViewModel, ContactsPageViewModel>();
            // Registered under its concrete type, not under IContactDetailsPageViewModel, so that
            // the keyed Func below can resolve a fresh instance for each origin. This method
            // registers the interface only through that Func.
            builder.AddTransient<ContactDetailsPageViewModel>();

            // A caller resolves the Func once and then calls it with its own origin. For example,
            // resolving the Func and calling it twice with ParentPageKey.Contacts yields the same
            // object both times, while SelectContacts yields a different one.
            builder.AddSingleton<Func<ParentPageKey, IContactDetailsPageViewModel>>(provider =>
            {
                // Built once, when the container first resolves this Func, because the Func is a
                // singleton. Each entry resolves the transient again, so each key (Contacts,
                // SelectContacts, NewProjectInfoPage) gets its own ContactDetailsPageViewModel. Each
                // instance then lives for the life of the app. State left by one origin never
                // shows up on the other, but it stays on that origin's own instance between
                // visits.
                var viewModelInstances = new Dictionary<ParentPageKey, IContactDetailsPageViewModel>
                {
                    { ParentPageKey.Contacts, provider.GetRequiredService<ContactDetailsPageViewModel>() },
                    { ParentPageKey.SelectContacts, provider.GetRequiredService<ContactDetailsPageViewModel>() },
                    { ParentPageKey.NewProjectInfoPage, provider.GetRequiredService<ContactDetailsPageViewModel>() }
                };
                // Only Contacts, SelectContacts and NewProjectInfoPage are known. Any other ParentPageKey throws
                // ArgumentException the moment the Func is called, not at startup. A new origin
                // needs its own entry here before any caller passes it.
                return key => viewModelInstances.TryGetValue(key, out var viewModel)
                    ? viewModel
                    : throw new ArgumentException("Unknown key", nameof(key));
            });
        }

        /// <summary>
        /// Every project screen, from budgets and change orders through purchase orders, selections
        /// and hours, is a plain singleton with no per-origin factory. A screen opened from two
        /// places therefore shares one instance and its state.
        /// </summary>
        private static void RegisterProjectsModels(IServiceCollection builder)
        {
            // The budget, financials and hours view models are separate singletons. Any data they
            // share has to flow through the services they depend on or through navigation, not
            // through a common instance.
            builder.AddSingleton<IBudgetActualsPageViewModel, BudgetActualsPageViewModel>();
            builder.AddSingleton<IBudgetDetailsPageViewModel, BudgetDetailsPageViewModel>();
            builder.AddSingleton<IBudgetMoreDetailsPageViewModel, BudgetMoreDetailsPageViewModel>();
            builder.AddSingleton<IChangeOrderListPageViewModel, ChangeOrderListPageViewModel>();
            builder.AddSingleton<IChangeOrderDeclineReasonPageViewModel, ChangeOrderDeclineReasonPageViewModel>();
            builder.AddSingleton<IChangeOrderDetailsPageViewModel, ChangeOrderDetailsPageViewModel>();
            builder.AddSingleton<IChangeOrderAllLineItemsPageViewModel, ChangeOrderAllLineItemsPageViewModel>();
            builder.AddSingleton<IChangeOrderDetailsWebViewPageViewModel, ChangeOrderDetailsWebViewPageViewModel>();
            builder.AddSingleton<IChangeOrderApprovalFilesPageViewModel, ChangeOrderApprovalFilesPageViewModel>();
            builder.AddSingleton<IChangeOrderApprovalSignaturePageViewModel, ChangeOrderApprovalSignaturePageViewModel>();
            builder.AddSingleton<IChangeOrderLineItemDetailsPageViewModel, ChangeOrderLineItemDetailsPageViewModel>();
            builder.AddSingleton<IAddEditChangeOrderPageViewModel, AddEditChangeOrderPageViewModel>();
            builder.AddSingleton<INoViewFinancialUserChangeOrderDetailsPageViewModel, NoViewFinancialUserChangeOrderDetailsPageViewModel>();
            builder.AddSingleton<IAddSelectionItemOptionsPageViewModel, AddSelectionItemOptionsPageViewModel>();
            builder.AddSingleton<ICOAddEditExtraChargePageViewModel, COAddEditExtraChargePageViewModel>();
            builder.AddSingleton<IJobLogListPageViewModel, JobLogListPageViewModel>();
            builder.AddSingleton<IFilesListPageViewModel, FilesListPageViewModel>();
            builder.AddSingleton<IPartnerMyTasksPageViewModel, PartnerMyTasksPageViewModel>();
            builder.AddSingleton<IAttachPhotoPageViewModel, AttachPhotoPageViewModel>();
            builder.AddSingleton<INewMediaLabelsPageViewModel, NewMediaLabelsPageViewModel>();
            // The new-project info page is one of the three origin keys for the contact-details
            // factory above, but it is itself a single shared singleton.
            builder.AddSingleton<INewProjectInfoPageViewModel, NewProjectInfoPageViewModel>();
            builder.AddSingleton<IProjectOverviewPageViewModel, ProjectOverviewPageViewModel>();
            builder.AddSingleton<IProjectsFilterPageViewModel, ProjectsFilterPageViewModel>();
            builder.AddSingleton<IProjectFinancialsBudgetViewModel, ProjectFinancialsBudgetViewModel>();
            builder.AddSingleton<IProjectFinancialsLandingPageViewModel, ProjectFinancialsLandingPageViewModel>();
            builder.AddSingleton<IProjectFinancialsSummaryViewModel, ProjectFinancialsSummaryViewModel>();
            builder.AddSingleton<IProjectMilestonesPageViewModel, ProjectMilestonesPageViewModel>();
            builder.AddSingleton<IProjectsPageViewModel, ProjectsPageViewModel>();
            builder.AddSingleton<IQuestionListPageViewModel, QuestionListPageViewModel>();
            builder.AddSingleton<ISelectionListPageViewModel, SelectionListPageViewModel>();
            builder.AddSingleton<IToDoListPageViewModel, ToDoListPageViewModel>();
            builder.AddSingleton<IWarrantyListPageViewModel, WarrantyListPageViewModel>();
            builder.AddSingleton<IScheduleCalendarPageViewModel, ScheduleCalendarPageViewModel>();
            builder.AddSingleton<INewScheduleTasksPageViewModel, NewScheduleTasksPageViewModel>();
            builder.AddSingleton<IPurchaseOrdersPageViewModel, PurchaseOrdersPageViewModel>();
            builder.AddSingleton<IPurchaseOrdersFilterPageViewModel, PurchaseOrdersFilterPageViewModel>();
            builder.AddSingleton<IPurchaseOrdersAssigneeFilterPageViewModel, PurchaseOrdersAssigneeFilterPageViewModel>();
            builder.AddSingleton<IPurchaseOrderDetailsPageViewModel, PurchaseOrderDetailsPageViewModel>();
            builder.AddSingleton<IViewAddEditPurchaseOrderLineItemPageViewModel, ViewAddEditPurchaseOrderLineItemPageViewModel>();
            builder.AddSingleton<IPurchaseOrderBillsPageViewModel, PurchaseOrderBillsPageViewModel>();
            builder.AddSingleton<IPurchaseOrderPaymentsAndCreditsPageViewModel, PurchaseOrderPaymentsAndCreditsPageViewModel>();
            builder.AddSingleton<IAddEditPurchaseOrderPageViewModel, AddEditPurchaseOrderPageViewModel>();
            builder.AddSingleton<IPurchaseOrderVarianceFilterPageViewModel, PurchaseOrderVarianceFilterPageViewModel>();
            builder.AddSingleton<IEventHistoryPageViewModel, EventHistoryPageViewModel>();
            builder.AddSingleton<IAddEditSelectionPageViewModel, AddEditSelectionPageViewModel>();
            builder.AddSingleton<IAddEditSpecAndSelectionCostLinePageViewModel, AddEditSpecAndSelectionCostLinePageViewModel>();
            builder.AddSingleton<ISpecAndSelectionsPageViewModel, SpecAndSelectionsPageViewModel>();
            builder.AddSingleton<ISpecAndSelectionDetailsPageViewModel, SpecAndSelectionDetailsPageViewModel>();
            builder.AddSingleton<ISelectionOptionDetailsPageViewModel, SelectionOptionDetailsPageViewModel>();
            builder.AddSingleton<IBudgetedHoursPageViewModel, BudgetedHoursPageViewModel>();
            builder.AddSingleton<IBudgetedHourDetailsPageViewModel, BudgetedHourDetailsPageViewModel>();
            builder.AddSingleton<IBudgetEstimatedHoursPageViewModel, BudgetEstimatedHoursPageViewModel>();
        }

        /// <summary>
        /// Registers the settings, auth, startup, maintenance, media and generic list screens, plus
        /// the per-origin photo uploader. Apart from the uploader, each is a singleton.
        /// </summary>
        private static void RegisterStandAloneModels(IServiceCollection builder)
        {
            builder.AddSingleton<IAccountSettingsPageViewModel, AccountSettingsPageViewModel>();
            builder.AddSingleton<IAppSettingsPageViewModel, AppSettingsPageViewModel>();
            builder.AddSingleton<INotificationSettingsPageViewModel, NotificationSettingsPageViewModel>();
            builder.AddSingleton<ISupportPageViewModel, SupportPageViewModel>();
            builder.AddSingleton<IExtendedSplashScreenViewModel, ExtendedSplashScreenViewModel>();
            builder.AddSingleton<IForceAppUpdatePageViewModel, ForceAppUpdatePageViewModel>();
            // The main tab page view model is a singleton, so the tab host keeps one instance for
            // the life of the container.
            builder.AddSingleton<IMainTabPageViewModel, MainTabPageViewModel>();
            builder.AddSingleton<IMaintenancePageViewModel, MaintenancePageViewModel>();
            builder.AddSingleton<IRetrySignInPageViewModel, RetrySignInPageViewModel>();
            builder.AddSingleton<IProjectSettingsPageViewModel, ProjectSettingsPageViewModel>();
            builder.AddSingleton<ISignInPageViewModel, SignInPageViewModel>();
            builder.AddSingleton<ITypesSettingsPageViewModel, TypesSettingsPageViewModel>();
            builder.AddSingleton<IMediaUploaderPageViewModel, MediaUploaderPageViewModel>();
            builder.AddSingleton<IMediaLabelsPageViewModel, MediaLabelsPageViewModel>();
            // The generic one-row list pages are single shared instances, so every caller that
            // reuses one of these lists works on the same view model.
            builder.AddSingleton<IDefaultOneRowDisplayListPageViewModel, DefaultOneRowDisplayListPageViewModel>();
            builder.AddSingleton<IDefaultOneRowMultiSelectableItemsListPageViewModel, DefaultOneRowMultiSelectableItemsListPageViewModel>();
            builder.AddSingleton<ICommunityWebViewPageViewModel, CommunityWebViewPageViewModel>();

            // Transient so that the GetRequiredService calls below give separate
            // instances.
            builder.AddTransient<PhotoUploaderWebViewPageViewModel>();

            // Each call to this Func does only a dictionary lookup. The three view models are all
            // created together on the first resolve of the Func, even if only one origin is ever
            // used.
            builder.AddSingleton<Func<ParentPageKey, IPhotoUploaderWebViewPageViewModel>>(provider =>
            {
                // One PhotoUploaderWebViewPageViewModel per origin, GlobalSearch, Tasks and Schedule,
                // created on the first resolve of the Func and reused for the rest of the app's
                // life.
                var viewModelInstances = new Dictionary<ParentPageKey, IPhotoUploaderWebViewPageViewModel>
                {
                    { ParentPageKey.GlobalSearch, provider.GetRequiredService<PhotoUploaderWebViewPageViewModel>() },
                    { ParentPageKey.Tasks, provider.GetRequiredService<PhotoUploaderWebViewPageViewModel>() },
                    { ParentPageKey.Schedule, provider.GetRequiredService<PhotoUploaderWebViewPageViewModel>() }
                };
                // Only GlobalSearch, Tasks and Schedule are accepted. Any other key throws ArgumentException
                // at call time.
                return key => viewModelInstances.TryGetValue(key, out var viewModel)
                    ? viewModel
                    : throw new ArgumentException("Unknown key", nameof(key));
            });
        }

        /// <summary>
        /// Task details and each schedule-task screen get a transient concrete registration paired
        /// with a singleton keyed Func. The task list and task filter pages stay plain singletons.
        /// </summary>
        private static void RegisterTasksModels(IServiceCollection builder)
        {
            // The tasks list and its filter are shared singletons. Only the detail and editing
            // screens below are split by origin.
            builder.AddSingleton<ITasksPageViewModel, TasksPageViewModel>();
            builder.AddSingleton<ITasksFilterPageViewModel, TasksFilterPageViewModel>();

            // The transient lifetime is what lets each GetRequiredService call in the factory
            // below return a new instance.
            builder.AddTransient<TaskDetailsPageViewModel>();

            builder.AddSingleton<Func<ParentPageKey, ITaskDetailsPageViewModel>>(provider =>
            {
                // GlobalSearch, Tasks and Schedule each get their own TaskDetailsPageViewModel, made once on
                // the first resolve of the Func and kept from then on. Resolving
                // TaskDetailsPageViewModel directly from the container gives a third instance that
                // neither key uses.
                var viewModelInstances = new Dictionary<ParentPageKey, ITaskDetailsPageViewModel>
                {
                    { ParentPageKey.GlobalSearch, provider.GetRequiredService<TaskDetailsPageViewModel>() },
                    { ParentPageKey.Tasks, provider.GetRequiredService<TaskDetailsPageViewModel>() },
                    { ParentPageKey.Schedule, provider.GetRequiredService<TaskDetailsPageViewModel>() }
                };
                // With a key outside GlobalSearch, Tasks and Schedule, the lookup fails and
                // ArgumentException is thrown when the Func is called, not when the container is
                // built.
                return key => viewModelInstances.TryGetValue(key, out var viewModel)
                    ? viewModel
                    : throw new ArgumentException("Unknown key", nameof(key));
            });
            // The schedule-task screens below follow the same pattern as task details. There is
            // one instance per origin, for GlobalSearch, Tasks and Schedule, handed out by a singleton Func
            // that throws on any other key. These view models are reached from each origin, so
            // each origin needs its own copy.
            builder.AddTransient<AddEditScheduleTaskPageViewModel>();

            // Each of these Funcs is its own singleton with its own dictionary. For example, the
            // Tasks instance of the add/edit page and the Tasks instance of the assignees page are
            // unrelated objects, and nothing ties the instances of different screens together.
            builder.AddSingleton<Func<ParentPageKey, IAddEditScheduleTaskPageViewModel>>(provider =>
            {
                // GetRequiredService throws if the concrete type has no registration, so the
                // AddTransient line just above has to stay with this factory.
                var viewModelInstances = new Dictionary<ParentPageKey, IAddEditScheduleTaskPageViewModel>
                {
                    { ParentPageKey.GlobalSearch, provider.GetRequiredService<AddEditScheduleTaskPageViewModel>() },
                    { ParentPageKey.Tasks, provider.GetRequiredService<AddEditScheduleTaskPageViewModel>() },
                    { ParentPageKey.Schedule, provider.GetRequiredService<AddEditScheduleTaskPageViewModel>() }
                };
                // Any key other than GlobalSearch, Tasks or Schedule throws ArgumentException at
                // call time.
                return key => viewModelInstances.TryGetValue(key, out var viewModel)
                    ? viewModel
                    : throw new ArgumentException("Unknown key", nameof(key));
            });
            // Transient, so each of the three lookups in the factory below gets a separate
            // assignees view model.
            builder.AddTransient<EditScheduleTaskAssigneesPageViewModel>();

            // The first resolve of this Func builds all three assignees instances. Every later
            // call, such as passing Schedule twice, returns the instance already stored for that
            // key.
            builder.AddSingleton<Func<ParentPageKey, IEditScheduleTaskAssigneesPageViewModel>>(provider =>
            {
                var viewModelInstances = new Dictionary<ParentPageKey, IEditScheduleTaskAssigneesPageViewModel>
                {
                    { ParentPageKey.GlobalSearch, provider.GetRequiredService<EditScheduleTaskAssigneesPageViewModel>() },
                    { ParentPageKey.Tasks, provider.GetRequiredService<EditScheduleTaskAssigneesPageViewModel>() },
                    { ParentPageKey.Schedule, provider.GetRequiredService<EditScheduleTaskAssigneesPageViewModel>() }
                };
                return key => viewModelInstances.TryGetValue(key, out var viewModel)
                    ? viewModel
                    : throw new ArgumentException("Unknown key", nameof(key));
            });
            // Transient concrete registration for the sequence-move screen, consumed only through
            // the keyed Func below.
            builder.AddTransient<MoveScheduleTaskSequencePageViewModel>();

            // Any key outside the three in the dictionary throws ArgumentException when the Func
            // is called.
            builder.AddSingleton<Func<ParentPageKey, IMoveScheduleTaskSequencePageViewModel>>(provider =>
            {
                var viewModelInstances = new Dictionary<ParentPageKey, IMoveScheduleTaskSequencePageViewModel>
                {
                    { ParentPageKey.GlobalSearch, provider.GetRequiredService<MoveScheduleTaskSequencePageViewModel>() },
                    { ParentPageKey.Tasks, provider.GetRequiredService<MoveScheduleTaskSequencePageViewModel>() },
                    { ParentPageKey.Schedule, provider.GetRequiredService<MoveScheduleTaskSequencePageViewModel>() }
                };
                return key => viewModelInstances.TryGetValue(key, out var viewModel)
                    ? viewModel
                    : throw new ArgumentException("Unknown key", nameof(key));
            });
            // The add-predecessor and edit-predecessor screens are registered as separate types,
            // each with its own three instances and its own keyed Func.
            builder.AddTransient<NewAddScheduleTaskPredecessorPageViewModel>();

            // GlobalSearch, Tasks and Schedule each map to a distinct add-predecessor instance
            // that lives as long as this singleton Func.
            builder.AddSingleton<Func<ParentPageKey, INewAddScheduleTaskPredecessorPageViewModel>>(provider =>
            {
                var viewModelInstances = new Dictionary<ParentPageKey, INewAddScheduleTaskPredecessorPageViewModel>
                {
                    { ParentPageKey.GlobalSearch, provider.GetRequiredService<NewAddScheduleTaskPredecessorPageViewModel>() },
                    { ParentPageKey.Tasks, provider.GetRequiredService<NewAddScheduleTaskPredecessorPageViewModel>() },
                    { ParentPageKey.Schedule, provider.GetRequiredService<NewAddScheduleTaskPredecessorPageViewModel>() }
                };
                return key => viewModelInstances.TryGetValue(key, out var viewModel)
                    ? viewModel
                    : throw new ArgumentException("Unknown key", nameof(key));
            });
            // Transient concrete registration for the edit-predecessor screen, consumed only
            // through the keyed Func below.
            builder.AddTransient<NewEditScheduleTaskPredecessorPageViewModel>();

            // The three edit-predecessor instances are created together on the first resolve and
            // are never replaced after that.
            builder.AddSingleton<Func<ParentPageKey, INewEditScheduleTaskPredecessorPageViewModel>>(provider =>
            {
                var viewModelInstances = new Dictionary<ParentPageKey, INewEditScheduleTaskPredecessorPageViewModel>
                {
                    { ParentPageKey.GlobalSearch, provider.GetRequiredService<NewEditScheduleTaskPredecessorPageViewModel>() },
                    { ParentPageKey.Tasks, provider.GetRequiredService<NewEditScheduleTaskPredecessorPageViewModel>() },
                    { ParentPageKey.Schedule, provider.GetRequiredService<NewEditScheduleTaskPredecessorPageViewModel>() }
                };
                return key => viewModelInstances.TryGetValue(key, out var viewModel)
                    ? viewModel
                    : throw new ArgumentException("Unknown key", nameof(key));
            });
            // Transient concrete registration for the new schedule task details screen. Like the
            // other schedule screens, it is split by GlobalSearch, Tasks and Schedule.
            builder.AddTransient<NewScheduleTaskDetailsPageViewModel>();

            // This is the last keyed factory in this method. An unknown key throws
            // ArgumentException in the same way as the factories above.
            builder.AddSingleton<Func<ParentPageKey, INewScheduleTaskDetailsPageViewModel>>(provider =>
            {
                var viewModelInstances = new Dictionary<ParentPageKey, INewScheduleTaskDetailsPageViewModel>
                {
                    { ParentPageKey.GlobalSearch, provider.GetRequiredService<NewScheduleTaskDetailsPageViewModel>() },
                    { ParentPageKey.Tasks, provider.GetRequiredService<NewScheduleTaskDetailsPageViewModel>() },
                    { ParentPageKey.Schedule, provider.GetRequiredService<NewScheduleTaskDetailsPageViewModel>() }
                };
                return key => viewModelInstances.TryGetValue(key, out var viewModel)
                    ? viewModel
                    : throw new ArgumentException("Unknown key", nameof(key));
            });
        }

        /// <summary>
        /// All time-clock screens are plain singletons with no per-origin split, so each screen
        /// keeps one instance and its state wherever in the app it is reached.
        /// </summary>
        private static void RegisterTimeClockModels(IServiceCollection builder)
        {
            // The add/edit time entry page is shared. Opening it twice returns the same view
            // model, so any state it does not reset itself carries over to the next visit.
            builder.AddSingleton<IAddEditTimeEntryPageViewModel, AddEditTimeEntryPageViewModel>();
            builder.AddSingleton<IClockOutNotesPageViewModel, ClockOutNotesPageViewModel>();
            builder.AddSingleton<ITimeClockEntriesFilterPageViewModel, TimeClockEntriesFilterPageViewModel>();
            // The time-clock entries list and its filter page are separate singletons. Any filter
            // choice reaches the list through their own code, not through a shared instance.
            builder.AddSingleton<ITimeClockEntriesViewModel, TimeClockEntriesViewModel>();
            builder.AddSingleton<ITimeClockLandingPageViewModel, TimeClockLandingPageViewModel>();
            builder.AddSingleton<ITimeClockSelectableItemsPageViewModel, TimeClockSelectableItemsPageViewModel>();
            builder.AddSingleton<INewTimeClockViewModel, NewTimeClockViewModel>();
            builder.AddSingleton<ITimeEntryDetailsPageViewModel, TimeEntryDetailsPageViewModel>();
        }
    }
}
