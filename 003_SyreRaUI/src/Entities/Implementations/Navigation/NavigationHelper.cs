/*
 * Routes the app's screens through one registry that maps view-model interfaces to page types and
 * concrete view models, and keeps the view models it creates so they can be reused. Each
 * navigation call asks SetupModelAndGetView for a model and a freshly built page, pushes or swaps
 * that page on an INavigation, and records it in CurrentPage. Models are cached either once per
 * interface or once per interface and ParentPageKey pair. Both caches receive app-status and
 * document-change broadcasts and are emptied by ClearData. Register must run before a type is
 * used, and SetMainPage with the main tab or project overview model must run before any call that
 * uses the stored main-page navigation.
 */
using System.Diagnostics.CodeAnalysis;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Events;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Initializers;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Repository;
using SyreRa.Core.Entities.Extensions;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.MainTabs;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.NewMessage;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.Navigation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;
using Microsoft.Maui.Devices;
using MvvmHelpers;
using Application = Microsoft.Maui.Controls.Application;
using NavigationPage = Microsoft.Maui.Controls.NavigationPage;
using Page = Microsoft.Maui.Controls.Page;

namespace SyreRa.UI.Entities.Implementations.Navigation
{
    /// <summary>
    /// Holds the model and page registries, the two model caches and the main-page navigation that
    /// the modal and pop-to-root helpers rely on.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentlySynchronizedField")]
    public class NavigationHelper : INavigationHelper
    {
        private readonly IAnalyticsService _analyticsService;
        private readonly IAppStatusHelper _appStatusHelper;
        private readonly IPersistedDataWrapper _persistedDataWrapper;
        /// <summary>
        /// Shared models: at most one entry is added per model interface, because GetModel only
        /// creates when no cached model matches the type.
        /// </summary>
        private readonly List<INavigatingViewModel> _createdModels;
        /// <summary>
        /// Models tied to a ParentPageKey, looked up by both model type and key so that the same
        /// interface can have one instance per parent page.
        /// </summary>
        private readonly List<ReusablePageModel> _createdReusableModels;
        /// <summary>
        /// Maps a registered model interface to the view-model type given to Register; used here
        /// only as a check that the interface was registered.
        /// </summary>
        private readonly Dictionary<Type, Type> _modelRegistrations;
        /// <summary>
        /// Maps a model interface (from Register) or an ObservableObject type (from
        /// RegisterReadOnlyPage) to the page type built for it; a later registration for the same
        /// key replaces the earlier one.
        /// </summary>
        private readonly Dictionary<Type, Type> _pageRegistrations;
        private readonly IUserDataHelper _userDataHelper;
        /// <summary>
        /// Set only by SetMainPage for the main tab or project overview model; the modal helpers,
        /// PopModalAsync, PopToRootAndNavigateAsync and the main-page pop path all use it.
        /// </summary>
        private INavigation _mainPageNavigation;
        /// <summary>
        /// Updated after each push or pop; after a pop it is the top of the given stack, and after
        /// ClearData it is null.
        /// </summary>
        public Page CurrentPage { get; set; }
        /// <summary>
        /// Deep-link data read once by CheckAndHandleDeepLinkingIfRequiredAsync when the main page
        /// is set, then reset to null.
        /// </summary>
        public Dictionary<string, object> NotificationPayloadOptions { get; set; }

        /// <summary>
        /// Stores the services and subscribes to app-status and document-change events so that
        /// cached models hear about them.
        /// </summary>
        public NavigationHelper(IPersistedDataWrapper persistedDataWrapper, IUserDataHelper userDataHelper,
            IAnalyticsService analyticsService, IAppStatusHelper appStatusHelper, IDataStorageServices dataStorageServices)
            :this()
        {
            _userDataHelper = userDataHelper;
            _analyticsService = analyticsService;
            _appStatusHelper = appStatusHelper;
            _persistedDataWrapper = persistedDataWrapper;
            _appStatusHelper.AppStatusChanged += OnAppStatusChanged;
            dataStorageServices.DocumentsChangeStatus += OnDocumentsChangeStatus;
        }

        private NavigationHelper()
        {
            _createdModels = new List<INavigatingViewModel>();
            _createdReusableModels = new List<ReusablePageModel>();
            _modelRegistrations = new Dictionary<Type, Type>();
            _pageRegistrations = new Dictionary<Type, Type>();
        }

        /// <summary>
        /// Acts on a pending notification or shortcut payload against the main page's navigation; a
        /// null payload leaves it with nothing to do.
        /// </summary>
        private async Task CheckAndHandleDeepLinkingIfRequiredAsync(INavigation navigation)
        {
            if (NotificationPayloadOptions == null)
                return;
            
            // A payload marked as a shortcut opens project selection; any other payload is treated
            // as a conversation-thread notification.
            var isShortcut = NotificationPayloadOptions.GetValueFromGenericDictionary<bool>("IsShortcut");
            if (isShortcut)
                await NavigateModalAsync<ISelectProjectPageViewModel>(navigation, null, false);
            else
                await NavigateToConversationThreadAsync(NotificationPayloadOptions, navigation);

            // Cleared after handling so that a later SetMainPage does not repeat the same deep
            // link.
            NotificationPayloadOptions = null;
        }

        /// <summary>
        /// Sends a message to every cached model, shared ones first and then the keyed ones,
        /// awaiting each in turn.
        /// </summary>
        public async Task BroadcastToAllModels(string message)
        {
            try
            {
                // Copies the list first so that a model created while a broadcast is awaited
                // cannot change the collection being enumerated.
                var createdModels = _createdModels.ToList();

                foreach (var model in createdModels)
                    await model.ReceiveBroadcast(message);

                foreach (var model in _createdReusableModels)
                    await model.Model.ReceiveBroadcast(message);
            }
            catch (Exception e)
            {
                //ignore
            }
        }

        /// <summary>
        /// Clears the stored user data, lets each cached model clear itself, then empties both
        /// caches so the next lookup builds new models.
        /// </summary>
        public async Task ClearData()
        {
            _userDataHelper.UpdateUserData(null);
            _userDataHelper.UpdateContractorUserInfo(null);

            try
            {
                foreach (var model in _createdModels)
                    await model.ClearData();

                foreach (var model in _createdReusableModels)
                    await model.Model.ClearData();
            }
            catch (Exception e)
            {
                // If one model's ClearData throws, the rest are skipped, but the caches below are
                // still emptied.
                _analyticsService.LogException(e);
            }

            _createdModels.Clear();
            _createdReusableModels.Clear();

            CurrentPage = null;
        }

        /// <summary>
        /// Returns the shared model for T, creating and caching it on first request; later calls
        /// return the same instance.
        /// </summary>
        public T GetModel<T>() where T : class, INavigatingViewModel
        {
            if (!_createdModels.Any() || !_createdModels.Any(m => m is T))
                CreateAndAddModel<T>();
            
            return _createdModels.First(m => m is T) as T;
        }

        /// <summary>
        /// Returns the model for T bound to a given parent key, creating it through a container
        /// factory the first time that type and key pair is requested.
        /// </summary>
        private T GetReusableModel<T>(ParentPageKey key) where T : class, INavigatingViewModel
        {
            if (_createdReusableModels.Any() && _createdReusableModels.Any(m => m.Model is T && m.ParentPage == key))
                return _createdReusableModels.FirstOrDefault(m => m.Model is T && m.ParentPage == key)?.Model as T;

            var modelType = typeof(T);
            // Even though construction goes through the factory, the interface must still have
            // been registered through Register.
            if (!_modelRegistrations.ContainsKey(modelType))
                throw new ArgumentException($"Cannot create a model of unregistered type {modelType}");

            try
            {
                // The container supplies a Func that takes the key, so the new model is built with
                // the parent page it belongs to.
                var modelFactory = CoreInitializer.Container.GetRequiredService<Func<ParentPageKey, T>>();
                var model = modelFactory(key);

                model.ShowErrorScreen = false;
                _createdReusableModels.Add(new ReusablePageModel() { Model = model, ParentPage = key });
                return _createdReusableModels.FirstOrDefault(m => m.Model is T && m.ParentPage == key)?.Model as T;
            }
            catch (Exception e)
            {
                // On a factory failure the error is written to the console and null is returned
                // instead of a model.
                Console.WriteLine(e);
                return null;
            }
        }

        /// <summary>
        /// Pushes the page for T, then removes the page that was on top before, so Back skips it;
        /// for example, a stack [A, B] becomes [A, C].
        /// </summary>
        public async Task NavigateAndRemovePreviousAsync<T>(INavigation navigation, object commandParameter,
            object loadParameter = null) where T : class, INavigatingViewModel
        {
            // Captured before the push; once the new page is on top this one is second from the
            // top and gets removed.
            var currentPage = navigation.NavigationStack.LastOrDefault();

            var view = SetupModelAndGetView<T>(commandParameter, loadParameter);
            if (view is not Page page)
                throw new ArgumentException("The passed-in Model must relate to a page in order to navigate to it!");

            await navigation.PushAsync(page);

            if (currentPage != null)
                navigation.RemovePage(currentPage);

            CurrentPage = page;
        }
        /// <summary>
        /// Same replace-the-top flow as the overload above, but with a model kept per parent key,
        /// so a key of None is refused.
        /// </summary>
        public async Task NavigateAndRemovePreviousAsync<T>(INavigation navigation, ParentPageKey key,
            object commandParameter = null,
            object loadParameter = null) where T : class, INavigatingViewModel
        {
            if (key == ParentPageKey.None)
                throw new ArgumentException(
                    "This method cannot be used with ParentPageKey.None. Please use the other NavigateAsync method overload");

            var currentPage = navigation.NavigationStack.LastOrDefault();

            var view = SetupModelAndGetView<T>(commandParameter, loadParameter, pageKey: key);
            if (view is not Page page)
                throw new ArgumentException("The passed-in Model must relate to a page in order to navigate to it!");

            await navigation.PushAsync(page);

            if (currentPage != null)
                navigation.RemovePage(currentPage);

            CurrentPage = page;
        }
        /// <summary>
        /// Shows the page for T modally inside its own NavigationPage and then removes the page
        /// that was previously on top of the normal stack.
        /// </summary>
        public async Task NavigateModalAndRemovePreviousAsync<T>(INavigation navigation, ParentPageKey key,
            object commandParameter,
            object loadParameter = null) where T : class, INavigatingViewModel
        {
            if (key == ParentPageKey.None)
                throw new ArgumentException(
                    "This method cannot be used with ParentPageKey.None. Please use the other NavigateAsync method overload");

            var currentPage = navigation.NavigationStack.LastOrDefault();

            var view = SetupModelAndGetView<T>(commandParameter, loadParameter, pageKey: key);
            if (view is not Page page)
                throw new ArgumentException("The passed-in Model must relate to a page in order to navigate to it!");

            var navPage = new NavigationPage(page);
            // On iOS the modal is shown as a form sheet; on other platforms this setting has no
            // effect.
            navPage.On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.FormSheet);
            await navigation.PushModalAsync(navPage);

            // The old page is removed only when it is not the only page left on the stack.
            if (currentPage != null && navigation.NavigationStack.Count > 1)
                navigation.RemovePage(currentPage);

            CurrentPage = page;
        }

        /// <summary>
        /// Shared-model version of the modal replace flow above; it wraps the page, uses a form
        /// sheet on iOS and removes the previous top page.
        /// </summary>
        public async Task NavigateModalAndRemovePreviousAsync<T>(INavigation navigation, object commandParameter,
            object loadParameter = null) where T : class, INavigatingViewModel
        {
            var currentPage = navigation.NavigationStack.LastOrDefault();

            var view = SetupModelAndGetView<T>(commandParameter, loadParameter);
            if (view is not Page page)
                throw new ArgumentException("The passed-in Model must relate to a page in order to navigate to it!");

            var navPage = new NavigationPage(page);
            navPage.On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.FormSheet);
            await navigation.PushModalAsync(navPage);

            if (currentPage != null && navigation.NavigationStack.Count > 1)
                navigation.RemovePage(currentPage);

            CurrentPage = page;
        }

        /// <summary>
        /// Pushes the page for the shared model of T onto the given stack; CurrentPage is set
        /// before the push completes.
        /// </summary>
        public async Task NavigateAsync<T>(INavigation navigation, object commandParameter = null,
            bool isAnalyticsTracked = false, object loadParameter = null) where T : class, INavigatingViewModel
        {
            var view = SetupModelAndGetView<T>(commandParameter, loadParameter);
            if (view is not Page page)
                throw new ArgumentException("The passed-in Model must relate to a page in order to navigate to it!");

            if (isAnalyticsTracked)
                Task.Run(() => _analyticsService.LogEvent("Navigated To Page", "Name", "page"));

            CurrentPage = page;
            await navigation.PushAsync(page);
        }

        /// <summary>
        /// Pushes the page for the model of T bound to key; with preload true, Load runs now
        /// instead of when the page appears.
        /// </summary>
        public async Task NavigateAsync<T>(INavigation navigation, ParentPageKey key, bool preload = false,
            object commandParameter = null,
            bool isAnalyticsTracked = false, object loadParameter = null) where T : class, INavigatingViewModel
        {
            if (key == ParentPageKey.None)
                throw new ArgumentException(
                    "This method cannot be used with ParentPageKey.None. Please use the other NavigateAsync method overload");

            var view = SetupModelAndGetView<T>(commandParameter, loadParameter, preload, key);
            if (view is not Page page)
                throw new ArgumentException("The passed-in Model must relate to a page in order to navigate to it!");

            if (isAnalyticsTracked)
                Task.Run(() => _analyticsService.LogEvent("Navigated To Page", "Name", "page"));

            CurrentPage = page;
            await navigation.PushAsync(page);
        }

        /// <summary>
        /// Builds the page first, then pops the main-page stack back to its root without animation,
        /// then pushes the page onto the given navigation.
        /// </summary>
        public async Task PopToRootAndNavigateAsync<T>(INavigation navigation, object commandParameter = null,
            bool isAnalyticsTracked = false, object loadParameter = null) where T : class, INavigatingViewModel
        {
            var view = SetupModelAndGetView<T>(commandParameter, loadParameter);
            if (view is not Page page)
                throw new ArgumentException("The passed-in Model must relate to a page in order to navigate to it!");

            // This always acts on the main-page navigation, whatever navigation was passed in, so
            // SetMainPage must already have stored it.
            await _mainPageNavigation.PopToRootAsync(false);

            if (isAnalyticsTracked)
                Task.Run(() => _analyticsService.LogEvent("Navigated To Page", "Name", "page"));

            CurrentPage = page;
            await navigation.PushAsync(page);
        }

        [SuppressMessage("ReSharper", "InconsistentlySynchronizedField")]
        public async Task NavigateModalAsync<T>(INavigation navigation, object commandParameter, bool useActualModal,
            object loadParameter = null) where T : class, INavigatingViewModel
        {
            var view = SetupModelAndGetView<T>(commandParameter, loadParameter);
            if (view is not Page page)
                throw new ArgumentException("The passed-in Model must relate to a page in order to navigate to it!");

            await NavigateModalAsync(page, useActualModal);
        }

        [SuppressMessage("ReSharper", "InconsistentlySynchronizedField")]
        public async Task NavigateModalAsync<T>(INavigation navigation, object commandParameter, bool useActualModal,
            ParentPageKey key,
            object loadParameter = null) where T : class, INavigatingViewModel
        {
            var view = SetupModelAndGetView<T>(commandParameter, loadParameter, pageKey: key);
            if (view is not Page page)
                throw new ArgumentException("The passed-in Model must relate to a page in order to navigate to it!");

            await NavigateModalAsync(page, useActualModal);
        }

        /// <summary>
        /// Shows a page that is bound directly to an existing ObservableObject, with no cached view
        /// model and no Load command.
        /// </summary>
        public async Task NavigateToReadOnlyPageAsync<T>(INavigation navigation, T observableObject,
            bool isAnalyticsTracked = false, bool isModal = false) where T : ObservableObject
        {
            if (!_pageRegistrations.ContainsKey(typeof(T)))
                throw new ArgumentException("Cannot navigate to an unregistered page!");

            var pageType = _pageRegistrations[typeof(T)];
            // The registered page type must have a parameterless constructor; a new page is built
            // on every call.
            var page = (Page)Activator.CreateInstance(pageType);
            page.BindingContext = observableObject;

            if (isAnalyticsTracked)
                Task.Run(() => _analyticsService.LogEvent("Navigated To Page", "Name", "page"));

            CurrentPage = page;

            // Unlike the modal helpers, the page is pushed modally as it is, without a
            // NavigationPage wrapper.
            if (isModal)
            {
                await navigation.PushModalAsync(page);
            }
            else
            {
                await navigation.PushAsync(page);
            }
        }

        /// <summary>
        /// The type argument is not used; this is a plain non-modal pop of the given stack.
        /// </summary>
        public async Task PopAsync<T>(INavigation navigation) where T : INavigatingViewModel
        {
            await PopAsync(navigation, false);
        }

        public async Task PopModalAsync()
        {
            await _mainPageNavigation.PopModalAsync();
        }

        /// <summary>
        /// Modal pops are not animated while normal pops are; afterwards CurrentPage is read from
        /// NavigationStack, which does not contain modal pages.
        /// </summary>
        public async Task PopAsync(INavigation navigation, bool isModal = false)
        {
            if (isModal)
            {
                await navigation.PopModalAsync(false);
            }
            else
            {
                await navigation.PopAsync(true);
            }

            CurrentPage = navigation.NavigationStack.LastOrDefault();
        }

        /// <summary>
        /// Returns to the lowest page on the stack whose model is of type T and belongs to the
        /// given parent key; if no page matches, it pops to the root.
        /// </summary>
        public async Task PopToAsync<T>(INavigation navigation, bool isAnimated, ParentPageKey parentaPageKey,
            bool useMainPageNavigation = false) where T : class, INavigatingViewModel
        {
            if (useMainPageNavigation)
            {
                navigation = _mainPageNavigation;
            }

            // FirstOrDefault scans from the bottom of the stack, so the oldest matching page is
            // chosen when several match.
            var firstPage = navigation.NavigationStack.FirstOrDefault(i =>
                i is IBaseAppView<T> a
                && a.Model.ParentPage == parentaPageKey);

            if (firstPage != null)
            {
                var indexOfPageToBePoppedTo = navigation.NavigationStack.ToList().IndexOf(firstPage);

                await RemovePagesAndPopOut(navigation, indexOfPageToBePoppedTo, useMainPageNavigation, isAnimated);
            }
            else
            {
                await navigation.PopToRootAsync(false);
            }

            CurrentPage = navigation.NavigationStack.LastOrDefault();
        }

        /// <summary>
        /// Same as the keyed overload but matches any page whose view is an IBaseAppView of T,
        /// whatever its parent key.
        /// </summary>
        public async Task PopToAsync<T>(INavigation navigation, bool isAnimated,
            bool useMainPageNavigation = false) where T : class, INavigatingViewModel
        {
            if (useMainPageNavigation)
            {
                navigation = _mainPageNavigation;
            }

            var firstPage = navigation.NavigationStack.FirstOrDefault(i => i is IBaseAppView<T>);
            if (firstPage != null)
            {
                var indexOfPageToBePoppedTo = navigation.NavigationStack.ToList().IndexOf(firstPage);

                await RemovePagesAndPopOut(navigation, indexOfPageToBePoppedTo, useMainPageNavigation, isAnimated);
            }
            else
            {
                await navigation.PopToRootAsync(false);
            }

            CurrentPage = navigation.NavigationStack.LastOrDefault();
        }

        /// <summary>
        /// Brings the stack down to the page at the given index, leaving that page on top.
        /// </summary>
        private async Task RemovePagesAndPopOut(INavigation navigation, int indexOfPageToBePoppedTo,
            bool useMainPageNavigation, bool isAnimated)
        {
            if (useMainPageNavigation)
            {
                // Main-page path: pops one page at a time; with a stack [A, B, C, D, E] and target
                // index 1, i takes 5, 4 and 3, so E, D and C are popped, leaving [A, B].
                for (var i = navigation.NavigationStack.Count; i > 1 + indexOfPageToBePoppedTo; i--)
                {
                    await navigation.PopAsync(isAnimated);
                }
            }
            else
            {
                // Other stacks: the pages between the target and the top are removed from the
                // highest index down, so the lower indices stay valid; [A, B, C, D, E] with index
                // 1 removes D and then C, and the single pop below takes E off.
                for (var i = navigation.NavigationStack.Count - 2; i > indexOfPageToBePoppedTo; i--)
                {
                    navigation.RemovePage(navigation.NavigationStack[i]);
                }

                await navigation.PopAsync(isAnimated);
            }
        }

        /// <summary>
        /// Registers T (which must be an interface) with page type T2 and view-model type T3;
        /// calling it again for the same T replaces both entries.
        /// </summary>
        public void Register<T, T2, T3>() where T : class, INavigatingViewModel
            where T2 : IBaseAppView<T> where T3 : T
        {
            var modelType = typeof(T);

            // Throws when T is a concrete class rather than an interface.
            if (!modelType.IsInterface)
                throw new ArgumentException();

            //Register the Page Type
            var pageType = typeof(T2);
            if (_pageRegistrations.ContainsKey(modelType))
                _pageRegistrations[modelType] = pageType;
            else
                _pageRegistrations.Add(modelType, pageType);

            //Register the view model type
            var viewModelType = typeof(T3);
            if (_modelRegistrations.ContainsKey(modelType))
                _modelRegistrations[modelType] = viewModelType;
            else
                _modelRegistrations.Add(modelType, viewModelType);
        }

        /// <summary>
        /// Maps an ObservableObject type to the page used by NavigateToReadOnlyPageAsync; it uses
        /// the same page dictionary as Register.
        /// </summary>
        public void RegisterReadOnlyPage<T, T2>() where T : ObservableObject where T2 : Page
        {
            var modelType = typeof(T);
            var pageType = typeof(T2);
            if (_pageRegistrations.ContainsKey(modelType))
                _pageRegistrations[modelType] = pageType;
            else
                _pageRegistrations.Add(modelType, pageType);
        }

        /// <summary>
        /// Removes the page just below the top of the given stack, so the stack must hold at least
        /// two pages.
        /// </summary>
        public async Task RemovePreviousPageAsync(INavigation navigation)
        {
            navigation.RemovePage(navigation.NavigationStack[navigation.NavigationStack.Count - 2]);
            CurrentPage = navigation.NavigationStack.LastOrDefault();
            await Task.CompletedTask;
        }

        /// <summary>
        /// Delivers data to the shared recipient model, creating it first if needed, so data can
        /// arrive before the recipient's page is ever shown.
        /// </summary>
        public void SendDataToModel<TSender, TRecipient>(object dataToSend)
            where TSender : class, INavigatingViewModel where TRecipient : class, INavigatingViewModel
        {
            var modelThatRecievesData = GetModel<TRecipient>();
            modelThatRecievesData.ReceiveData<TSender>(dataToSend);
        }
        /// <summary>
        /// Keyed version: the recipient is the model of that type bound to pageKey, created on
        /// first use.
        /// </summary>
        public void SendDataToModel<TSender, TRecipient>(object dataToSend, ParentPageKey pageKey)
            where TSender : class, INavigatingViewModel where TRecipient : class, INavigatingViewModel
        {
            var modelThatRecievesData = GetReusableModel<TRecipient>(pageKey);
            modelThatRecievesData.ReceiveData<TSender>(dataToSend);
        }

        /// <summary>
        /// Replaces the application's main page with the page for T; being async void, the caller
        /// cannot await it, including the deep-link handling at its end.
        /// </summary>
        public async void SetMainPage<T>(Application app, bool useNavigationPage = true, object loadParameter = null,
            bool preload = false, object transferData = null) where T : class, INavigatingViewModel
        {
            var view = SetupModelAndGetView<T>(transferData, loadParameter, preload);
            if (view is not Page page)
                throw new ArgumentException("The passed-in Model must relate to a page in order to set it as main page!");

            // CurrentPage is the NavigationPage wrapper when useNavigationPage is true, not the
            // inner page.
            app.MainPage = useNavigationPage ? new NavigationPage(page) : page;
            CurrentPage = app.MainPage;

            // Only these two model types become the root used for main-page navigation and trigger
            // handling of pending deep links.
            if (typeof(T) == typeof(IMainTabPageViewModel) || typeof(T) == typeof(IProjectOverviewPageViewModel))
            {
                _mainPageNavigation = page.Navigation;
                await CheckAndHandleDeepLinkingIfRequiredAsync(_mainPageNavigation);
            }
        }

        /// <summary>
        /// Selects or creates the model, applies transfer data and offline or maintenance state,
        /// checks the registrations, and builds a new page for it.
        /// </summary>
        public IBaseAppView<T> SetupModelAndGetView<T>(object commandParameter, object loadParameter = null,
            bool preload = false, ParentPageKey pageKey = ParentPageKey.None) where T : class, INavigatingViewModel
        {
            // A key with numeric value zero uses the shared model and page constructor; any other
            // key uses the keyed model and a page constructor that takes the key.
            var usesReusablePage = (int)pageKey != 0;
            var viewModel = usesReusablePage ? GetReusableModel<T>(pageKey) : GetModel<T>();

            viewModel.TransferredData = commandParameter;
            viewModel.ParentPage = pageKey;
            if (_appStatusHelper.IsOffline)
                viewModel.IsAppOffline = true;
            
            // Maintenance mode also marks the model as offline and shows the maintenance banner.
            if (_appStatusHelper.IsSiteUnderMaintenance)
            {
                viewModel.IsAppOffline = true;
                viewModel.HandleBannerProperties(BannerType.SiteUnderMaintenance);
            }
            
            viewModel.IsOfflineStorageEnabled = _persistedDataWrapper.GetObject("IsOfflineStorageEnabled", false);
            // The offline-not-supported screen is shown only when offline storage is on, the model
            // has no locally stored documents and the app is offline.
            viewModel.ShowOfflineNotSupportedScreen = viewModel.IsOfflineStorageEnabled && viewModel.LocalStorageDocuments.IsEmpty() && viewModel.IsAppOffline;
            viewModel.HandleOfflineAlertViewProperties(_appStatusHelper.IsSiteUnderMaintenance);

            var modelType = typeof(T);
            if (!_pageRegistrations.ContainsKey(modelType))
                throw new ArgumentException($"No page registered for the type ${modelType}.");
            // Every model must have a Load command, because it is either run now or handed to the
            // page.
            if (!viewModel.Load.IsAssigned())
                throw new ArgumentException($"Load is not assigned for type ${modelType}.");

            // Preloading runs Load immediately, and only when it can execute with the given
            // parameter.
            if (preload && viewModel.Load.CanExecute(loadParameter))
                viewModel.Load.Execute(loadParameter);

            var view = usesReusablePage
                ? GetReusablePageForModel<T>(pageKey)
                : GetPageForModel<T>();

            // Without preload, Load becomes the view's AppearingCommand instead.
            if (!preload)
            {
                view.AppearingCommand = viewModel.Load;
            }

            return view;
        }
        /// <summary>
        /// Converts a notification payload into conversation-thread data and opens that thread on
        /// the main-page navigation.
        /// </summary>
        private async Task NavigateToConversationThreadAsync(Dictionary<string, object> options,
            INavigation navigation)
        {
            try
            {
                var projectId = options.GetValueFromGenericDictionary<int>("projectId");
                var commentFk = options.GetValueFromGenericDictionary<int>("commentFK");
                var commentType = options.GetValueFromGenericDictionary<int>("commentType");
                var associatedItemName = options.GetValueFromGenericDictionary<string>("associatedItemName");
                var questionId = options.GetValueFromGenericDictionary<int>("questionId");

                // A commentFK of 0 means a question thread keyed by questionId, so commentFK 0
                // with questionId 42 gives a Question thread 42; a non-zero commentFK such as 17
                // is used as the thread id, and commentType sets the kind.
                var navigationData = new ConversationThreadPageDataTransfer()
                {
                    CType = commentFk == 0 ? CommentType.Question : (CommentType)commentType,
                    ProjectId = projectId,
                    ThreadId = commentFk == 0 ? questionId : commentFk,
                    ThreadName = associatedItemName
                };

                // On Android the navigation is delayed by two seconds.
                if (DeviceInfo.Platform == DevicePlatform.Android)
                    await Task.Delay(TimeSpan.FromSeconds(2));
                await NavigateModalAsync<IConversationThreadPageViewModel>(navigation, navigationData, false);
            }
            catch (Exception e)
            {
                // Failures while reading the payload or navigating are logged, not rethrown.
                _analyticsService.LogException(e);
            }
        }
        /// <summary>
        /// Resolves the model for T from the container and caches it in the shared list, with the
        /// error screen switched off.
        /// </summary>
        private void CreateAndAddModel<T>() where T : class, INavigatingViewModel
        {
            var modelType = typeof(T);
            if (!_modelRegistrations.ContainsKey(modelType))
                throw new ArgumentException($"Cannot create a model of unregistered type {modelType}");

            try
            {
                var model = CoreInitializer.Container.GetService<T>();
                model.ShowErrorScreen = false;
                _createdModels.Add(model);
            }
            catch (Exception e)
            {
                // A resolution failure is written to the console and nothing is cached.
                Console.WriteLine(e);
            }
        }
        /// <summary>
        /// Builds a new page whose constructor takes the parent key; the registered page type must
        /// have such a constructor.
        /// </summary>
        private IBaseAppView<T> GetReusablePageForModel<T>(ParentPageKey key) where T : class, INavigatingViewModel =>
            (IBaseAppView<T>)Activator.CreateInstance(_pageRegistrations[typeof(T)], key);
        private IBaseAppView<T> GetPageForModel<T>() where T : class, INavigatingViewModel =>
            (IBaseAppView<T>)Activator.CreateInstance(_pageRegistrations[typeof(T)]);

        /// <summary>
        /// Forwards any non-blank app-status message to every cached model.
        /// </summary>
        private async void OnAppStatusChanged(object sender, MessageEventArgs e)
        {
            if (e == null || e.Message.IsBlank()) return;
            await BroadcastToAllModels(e.Message);
        }

        /// <summary>
        /// New data that a background fetch stored for a document reaches the models showing that
        /// document (their local-first loads showed the copy stored before).
        /// </summary>
        private async void OnDocumentsChangeStatus(object sender, DocumentBase document)
        {
            // Only fetches that brought new data matter; the document id is sent as the broadcast
            // message to each cached model that lists it among its local documents.
            if (!document.IsNewDataAvailableFromFetchSync) return;
            foreach (var model in _createdModels.Concat(_createdReusableModels.Select(m => m.Model))
                         .Where(m => m.LocalStorageDocuments?.Contains(document.DocumentId) == true).ToList())
                await model.ReceiveBroadcast(document.DocumentId);
        }

        /// <summary>
        /// Pushes onto the main-page navigation either as a form-sheet modal wrapped in a
        /// NavigationPage or as a normal page, then records the inner page as CurrentPage.
        /// </summary>
        private async Task NavigateModalAsync(Page page, bool useActualModal)
        {
            if (useActualModal)
            {
                var navPage = new NavigationPage(page);
                navPage.On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.FormSheet);
                await _mainPageNavigation.PushModalAsync(navPage);
            }
            else
            {
                await _mainPageNavigation.PushAsync(page);
            }

            CurrentPage = page;
            await Task.CompletedTask;
        }

        /// <summary>
        /// Cache entry pairing a keyed model with the parent page key it was created for.
        /// </summary>
        private class ReusablePageModel
        {
            public ParentPageKey ParentPage { get; set; }
            public INavigatingViewModel Model { get; set; }
        }
    }
}
