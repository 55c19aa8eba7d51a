/*
 * Defines the navigation service for view models. Models are registered against a view type and a
 * concrete type. Navigation calls are generic over the model type and take MAUI's INavigation plus
 * optional command and load parameters. Most calls have a twin overload that takes a
 * ParentPageKey, so the same model type can be addressed under a given parent key. The service
 * also passes data between models, broadcasts messages to all of them, and clears its data.
 */
using SyreRa.Core.Entities.Constants;
using MvvmHelpers;
using System.Collections.Generic;
using System.Threading.Tasks;
using INavigation = Microsoft.Maui.Controls.INavigation;

namespace SyreRa.UI.Entities.Interfaces.Navigation
{
    public interface INavigationHelper
    {
        Microsoft.Maui.Controls.Page CurrentPage { get; set; }
        Task BroadcastToAllModels(string message);
        Task ClearData();
        T GetModel<T>() where T : class, INavigatingViewModel;
        /// <summary>
        /// The same commandParameter and loadParameter pair recurs across the navigate calls, so a
        /// target model receives both kinds of input in the same way, whichever route reached it.
        /// </summary>
        Task NavigateAndRemovePreviousAsync<T>(INavigation navigation, object commandParameter = null, object loadParameter = null) where T : class, INavigatingViewModel;
        Task NavigateAndRemovePreviousAsync<T>(INavigation navigation, ParentPageKey key, object commandParameter = null, object loadParameter = null) where T : class, INavigatingViewModel;
        Task NavigateModalAndRemovePreviousAsync<T>(INavigation navigation, object commandParameter, object loadParameter = null) where T : class, INavigatingViewModel;
        Task NavigateModalAndRemovePreviousAsync<T>(INavigation navigation, ParentPageKey key, object commandParameter, object loadParameter = null) where T : class, INavigatingViewModel;
        Task NavigateAsync<T>(INavigation navigation, object commandParameter = null, bool isAnalyticsTracked = false, object loadParameter = null) where T : class, INavigatingViewModel;
        Task NavigateAsync<T>(INavigation navigation, ParentPageKey key, bool preload = false, object commandParameter = null, bool isAnalyticsTracked = false, object loadParameter = null) where T : class, INavigatingViewModel;
        Task NavigateModalAsync<T>(INavigation navigation, object commandParameter = null, bool useActualModal = false, object loadParameter = null) where T : class, INavigatingViewModel;
        Task NavigateModalAsync<T>(INavigation navigation, object commandParameter, bool useActualModal, ParentPageKey key, object loadParameter = null) where T : class, INavigatingViewModel;
        /// <summary>
        /// Read-only pages are keyed by an ObservableObject type rather than an
        /// INavigatingViewModel. They pair with RegisterReadOnlyPage, which maps that type to a
        /// Page type.
        /// </summary>
        Task NavigateToReadOnlyPageAsync<T>(INavigation navigation, T observableObject, bool isAnalyticsTracked = false, bool isModal = false) where T : ObservableObject;
        Task PopAsync<T>(INavigation navigation) where T : INavigatingViewModel;
        Task PopAsync(INavigation navigation, bool isModal = false);
        Task PopModalAsync();
        Task PopToAsync<T>(INavigation navigation, bool isAnimated = true, bool useMainPageNavigation = false) where T : class, INavigatingViewModel;
        Task PopToAsync<T>(INavigation navigation, bool isAnimated, ParentPageKey parentPage, bool useMainPageNavigation = false) where T : class, INavigatingViewModel;
        Task PopToRootAndNavigateAsync<T>(INavigation navigation, object commandParameter = null, bool isAnalyticsTracked = false, object loadParameter = null) where T : class, INavigatingViewModel;
        /// <summary>
        /// T is the model interface, and T2 is a view whose IBaseAppView&lt;T&gt; constraint ties
        /// it to T. T3 is the concrete model, which must derive from or implement T.
        /// </summary>
        void Register<T, T2, T3>()
            where T : class, INavigatingViewModel
            where T2 : IBaseAppView<T>
            where T3 : T;
        void RegisterReadOnlyPage<T, T2>()
            where T : ObservableObject
            where T2 : Microsoft.Maui.Controls.Page;
        Task RemovePreviousPageAsync(INavigation navigation);
        /// <summary>
        /// Both the sender and recipient model types are type arguments. The second overload also
        /// takes a ParentPageKey.
        /// </summary>
        void SendDataToModel<TSender, TRecipient>(object dataToSend) where TSender : class, INavigatingViewModel where TRecipient : class, INavigatingViewModel;
        void SendDataToModel<TSender, TRecipient>(object dataToSend, ParentPageKey pageKey) where TSender : class, INavigatingViewModel where TRecipient : class, INavigatingViewModel;
        void SetMainPage<T>(Microsoft.Maui.Controls.Application app, bool useNavigationPage = true, object loadParameter = null, bool preload = false, object transferData = null) where T : class, INavigatingViewModel;
        /// <summary>
        /// Returns T's view typed as IBaseAppView&lt;T&gt;; pageKey defaults to ParentPageKey.None.
        /// </summary>
        IBaseAppView<T> SetupModelAndGetView<T>(object commandParameter = null, object loadParameter = null, bool preload = false, ParentPageKey pageKey = ParentPageKey.None) where T : class, INavigatingViewModel;
        /// <summary>
        /// A settable string-keyed dictionary whose values are typed only as object, so readers
        /// must cast each entry.
        /// </summary>
        Dictionary<string, object> NotificationPayloadOptions { get; set; }
    }
}
