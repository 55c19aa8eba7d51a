/*
 * Builds the app's dependency container and the MauiApp around it. Init sets the build-wide
 * constants, lets the platform initializer, the core and the UI initializer add registrations to
 * the same service collection, builds the app and keeps its provider in the static Container, then
 * hands that provider to the UI initializer. Every core registration is a singleton, so each type
 * is created once per provider, on first resolve, and shared by all services that depend on it.
 * Clear drops the static reference, but only on the unit test platform.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Hosting;
using SyreRa.Core.BackgroundServices.TimeClock;
using SyreRa.Core.Common;
using SyreRa.Core.Data;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.BackgroundServices;
using SyreRa.Core.Entities.Interfaces.Common;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Initializers;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Proxies;
using SyreRa.Core.Entities.Interfaces.Proxies.GeoLocationService;
using SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Auth;
using SyreRa.Core.Entities.Interfaces.Repositories.ChangeOrderServices;
using SyreRa.Core.Entities.Interfaces.Repositories.ContractorListServices;
using SyreRa.Core.Entities.Interfaces.Repositories.ContractorSettings;
using SyreRa.Core.Entities.Interfaces.Repositories.FinancialServices;
using SyreRa.Core.Entities.Interfaces.Repositories.Permissions;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Interfaces.Repositories.Schedule;
using SyreRa.Core.Entities.Interfaces.Repositories.SpecsAndSelections;
using SyreRa.Core.Entities.Interfaces.Repositories.TasksService;
using SyreRa.Core.Entities.Interfaces.Repositories.TimeClock;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Shared;
using SyreRa.Core.Http;
using SyreRa.Core.Proxies.AppCenter;
using SyreRa.Core.Proxies.GeoLocationService;
using SyreRa.Core.Proxies.LiteDB;
using SyreRa.Core.Repositories;
using SyreRa.Core.Repositories.Auth;
using SyreRa.Core.Repositories.ChangeOrderServices;
using SyreRa.Core.Repositories.ContractorListServices;
using SyreRa.Core.Repositories.ContractorSettings;
using SyreRa.Core.Repositories.FinancialService;
using SyreRa.Core.Repositories.Permissions;
using SyreRa.Core.Repositories.Projects;
using SyreRa.Core.Repositories.Schedule;
using SyreRa.Core.Repositories.SpecsAndSelections;
using SyreRa.Core.Repositories.TasksService;
using SyreRa.Core.Repositories.TimeClock;
using SyreRa.Core.Services;

namespace SyreRa.Core.Initializers
{
    public static class CoreInitializer
    {
        /// <summary>
        /// Null until Init has built the app, and set back to null by Clear under unit tests.
        /// </summary>
        public static IServiceProvider Container { get; set; }

        /// <summary>
        /// The order of steps matters: constants first, because services read ClientConstants when
        /// they are built, then the platform, core and UI registrations, then Build, then
        /// RegisterElements, which needs the finished provider. Returns the app it built, the one
        /// the platform runs.
        /// </summary>
        public static MauiApp Init(MauiAppBuilder builder, IPlatformInitializer platformInitializer, IUIInitializer uiInitializer, MSBuildConfiguration buildConfiguration)
        {
            #region Constants Initialization
            // Runs before any registration, so buildConfiguration is in ClientConstants when
            // services later read it, for example the Release check in HttpHelper.GetHandler and
            // the platform check in Clear.
            ClientConstants.Init(buildConfiguration);
            #endregion

            // Platform registrations go in first; where core or UI later register the same
            // interface, single resolution returns the later one.
            platformInitializer.InitializePlatform(builder.Services);
            InitializeCore(builder.Services);

            uiInitializer.InitializeUIImplementations(builder.Services);

            // After Build the service collection is fixed, so every registration, including the UI
            // ones, must be added above.
            var app = builder.Build();
            // Set before RegisterElements runs, so Container already holds the built provider
            // during that call.
            Container = app.Services;
            uiInitializer.RegisterElements(Container);
            return app;
        }

        #region Private Methods
        static void InitializeCore(IServiceCollection builder)
        {
            // The order of these calls does not matter for constructor injection, because the
            // provider resolves dependencies only when a service is first requested; it would
            // matter only if two of them registered the same interface.
            RegisterItemsWithNoDependencies(builder);
            RegisterBasics(builder);
            RegisterServices(builder);
            RegisterServiceDependentItems(builder);
            RegisterRepositories(builder);
        }

        static void RegisterBasics(IServiceCollection builder)
        {
            // HttpHelper is built on first resolve, so ClientConstants.Init has already run when
            // its constructor reads the API url; its AppStatusHelper, UserDataHelper and analytics
            // dependencies come from the other Register methods.
            builder.AddSingleton<IHttpHelper, HttpHelper>();
            // One ConnectivityHelper for the app, so its subscription to the platform event is
            // made once, when it is first resolved.
            builder.AddSingleton<IConnectivity, ConnectivityHelper>();
            builder.AddSingleton<IResourcesHelper, ResourcesHelper>();
        }

        private static void RegisterItemsWithNoDependencies(IServiceCollection builder)
        {
            builder.AddSingleton<IPersistedDataWrapper, PersistedDataService>();

            // The check runs once while registering, so an iOS simulator gets
            // PreferencesStorageService and any other device or platform gets
            // SecureAccountStorageMigrationService for the whole run.
            if (DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.DeviceType == DeviceType.Virtual)
                builder.AddSingleton<ISecureAccountStorageMigrationService, PreferencesStorageService>();
            else
                builder.AddSingleton<ISecureAccountStorageMigrationService, SecureAccountStorageMigrationService>();

            builder.AddSingleton<IAnalyticsProxy, AnalyticsProxy>();
            builder.AddSingleton<IAppCenterProxy, AppCenterProxy>();
            builder.AddSingleton<ICrashesProxy, CrashesProxy>();
            builder.AddSingleton<ICurrentContactHelper, CurrentContactHelper>();
            builder.AddSingleton<IProjectFinancialsHelper, ProjectFinancialsHelper>();
            builder.AddSingleton<ITimeClockHelper, TimeClockHelper>();
            // Returns ClientConstants.SyreRaApiUrl, which HttpHelper takes as its base url.
            builder.AddSingleton<IUrlResolver, UrlResolver>();
            builder.AddSingleton<IUserDataHelper, UserDataHelper>();
            builder.AddSingleton<ICurrentProjectHelper, CurrentProjectHelper>();
            builder.AddSingleton<IGeoLocationProxy, GeoLocationProxy>();
            // IAnalyticsService, which HttpHelper logs API status events through, is served by
            // AppCenterService.
            builder.AddSingleton<IAnalyticsService, AppCenterService>();
            builder.AddSingleton<IDataStorageServices, DataStorageServices>();
            builder.AddSingleton<ILocalDBProxy, LiteDBProxy>();
        }

        /// <summary>
        /// Repositories are singletons too, so any state a repository keeps lives for the whole app
        /// run.
        /// </summary>
        private static void RegisterRepositories(IServiceCollection builder)
        {
            builder.AddSingleton<IProjectServiceRepository, ProjectServiceRepository>();
            builder.AddSingleton<ILaunchRepository, LaunchRepository>();
            builder.AddSingleton<IChangeOrderRepository, ChangeOrderRepository>();
            builder.AddSingleton<ITimeClockRepository, TimeClockRepository>();
            builder.AddSingleton<ISpecsAndSelectionsRepository, SpecsAndSelectionsRepository>();
            builder.AddSingleton<IScheduleRepository, ScheduleRepository>();
            builder.AddSingleton<ITasksRepository, TasksRepository>();
        }

        private static void RegisterServiceDependentItems(IServiceCollection builder)
        {
            builder.AddSingleton<IFeatureHelper, FeatureHelper>();
            builder.AddSingleton<IPermissionsHelper, PermissionsHelper>();
            builder.AddSingleton<IVersionHelper, VersionHelper>();
            // AppStatusHelper supplies the maintenance and offline flags HttpHelper checks before
            // each post.
            builder.AddSingleton<IAppStatusHelper, AppStatusHelper>();
            builder.AddSingleton<ITasksServiceRepository, TasksServiceRepository>();
            builder.AddSingleton<IContractorListServiceRepository, ContractorListServiceRepository>();
            builder.AddSingleton<IProjectClientPermissionsRepository, ProjectClientPermissionsRepository>();
            builder.AddSingleton<IProjectClientServiceRepository, ProjectClientServiceRepository>();
            builder.AddSingleton<ISpecsAndSelectionsServiceRepository, SpecsAndSelectionsServiceRepository>();
            builder.AddSingleton<ISettingsServiceRepository, SettingsServiceRepository>();
            builder.AddSingleton<IFinancialServiceRepository, FinancialServiceRepository>();
        }

        private static void RegisterServices(IServiceCollection builder)
        {
            builder.AddSingleton<IAuthService, AuthService>();
            builder.AddSingleton<IContactsService, ContactsService>();
            builder.AddSingleton<IFeatureService, FeatureService>();
            builder.AddSingleton<IPermissionsService, PermissionsService>();
            builder.AddSingleton<IProjectClientService, ProjectClientService>();
            builder.AddSingleton<IProjectFinancialsService, ProjectFinancialsService>();
            builder.AddSingleton<ISettingsService, SettingsService>();
            builder.AddSingleton<ITimeClockService, TimeClockService>();
            builder.AddSingleton<IVersionService, VersionService>();
            builder.AddSingleton<ICommunicationService, CommunicationService>();
            builder.AddSingleton<ITasksService, TasksService>();
            builder.AddSingleton<IChangeOrdersService, ChangeOrdersService>();
            builder.AddSingleton<IScheduleService, ScheduleService>();
            builder.AddSingleton<IPurchaseOrderService, PurchaseOrderService>();
            builder.AddSingleton<IContractorListService, ContractorListService>();
            builder.AddSingleton<IFilesService, FilesService>();
            builder.AddSingleton<ISpecsAndSelectionsService, SpecsAndSelectionsService>();
            builder.AddSingleton<IBudgetedHoursService, BudgetedHoursService>();
            builder.AddSingleton<ISyreRaJobManager, SyreRaJobManager>();
        }

        /// <summary>
        /// This method is 100% for a unit test, and should never in theory ever get called
        /// in any other circumstances
        /// </summary>
        public static void Clear()
        {
            // Outside the unit test platform this returns without changes, so Container stays set.
            if (ClientConstants.BuildConfiguration.Platform != BuildPlatforms.UnitTests) return;
            // Only the static reference is dropped; the provider and its singletons are not
            // disposed here.
            Container = null;
        }
        #endregion
    }
}
