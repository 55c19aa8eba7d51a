/*
 * A generic base for MAUI content pages that lazily resolves its view model from the app's
 * dependency-injection container and caches it. If a parent page key is set, the model comes from
 * a keyed factory. On first appearance the page hands the model its Navigation and binds the model
 * to the page template. OnAppearing and OnDisappearing subscribe to and unsubscribe from app
 * status messages and run the assigned commands. The page key must be set before Model is first
 * read, because the resolved model is cached afterward.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Events;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Messages;
using SyreRa.Core.Initializers;
using SyreRa.UI.ContentViews;
using SyreRa.UI.Entities.EventArgs;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;

namespace SyreRa.UI.Pages;

public abstract class BaseAppPage<T> : ContentPage, IBaseAppView<T>, IBaseAppView where T : class, INavigatingViewModel
{
    /// <summary>
    /// True until the first OnAppearing runs, so navigation wiring and template setup happen once
    /// per page instance.
    /// </summary>
    private bool _isFirstTimeConstructed;
    private T _model;

    private ParentPageKey _pageKey;

    protected BaseAppPage()
    {
        _isFirstTimeConstructed = true;

        NavigationPage.SetBackButtonTitle(this, string.Empty);
    }

    public virtual T Model => GetModel();
    public ICommand AppearingCommand { get; set; }
    public ICommand DisappearingCommand { get; set; }
    public bool IsAHybridWebviewPage { private get; set; }
    public bool IsWebViewNavBarIsNative { private get; set; }

    object? IBaseAppView.Model => Model;

    /// <summary>
    /// Only forwards to PageCleanUp, which does nothing here unless a subclass overrides it.
    /// </summary>
    public void DisposePage()
    {
        PageCleanUp();
    }

    protected virtual void SetPageKey(ParentPageKey pageKey)
    {
        _pageKey = pageKey;
    }

    private T GetModel()
    {
        if (_model != null) return _model;

        // A key other than None uses a factory registered as Func<ParentPageKey, T>, giving a
        // model per parent key. Otherwise the plain T registration is used; if that returns null,
        // nothing is cached and the next read tries again.
        _model = _pageKey != ParentPageKey.None ?
                    GetKeyedModel() :
                    CoreInitializer.Container.GetService<T>();

        return _model;
    }

    private T GetKeyedModel()
    {
        Func<ParentPageKey, T> getModelFunc =
                CoreInitializer.Container.GetRequiredService<Func<ParentPageKey, T>>();

        return getModelFunc(_pageKey);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (_isFirstTimeConstructed)
        {
            Model.Navigation = Navigation;
            InitializeTemplate();
            _isFirstTimeConstructed = false;
        }

        // For hybrid web view pages whose nav bar is not native, the native bar shows only while
        // the offline-not-supported screen is up. This is checked again on each AppStatusChanged
        // message.
        if (IsAHybridWebviewPage && !IsWebViewNavBarIsNative)
        {
            MessagingCenter.Instance.Subscribe<object, MessageEventArgs>(this, "AppStatusChanged", (_, _) =>
            {
                NavigationPage.SetHasNavigationBar(this, Model.ShowOfflineNotSupportedScreen);
            });

            NavigationPage.SetHasNavigationBar(this, Model.ShowOfflineNotSupportedScreen);
        }

        // When offline storage is on and the unsupported screen is showing, the appearing command
        // and the iOS resume subscription are skipped.
        if (Model is {IsOfflineStorageEnabled: true, ShowOfflineNotSupportedScreen: true }) 
            return;
            
        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
			// On iOS, an OnResume state change sent by the tab page runs the appearing command
			// again while this page is subscribed.
			MessagingCenter.Instance.Subscribe<MainTabPage, AppStateChangeEventArgs>(this, "AppStateChanged", (_, e) =>
            {
                if (e.AppState == AppState.OnResume)
                    AppearingCommand?.Execute(null);
            });
        }
        
        AppearingCommand?.Execute(null);

        Console.WriteLine(@"Opened page: " + GetType().Name);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        DisappearingCommand?.Execute(null);

        MessagingCenter.Instance.Unsubscribe<object, MessageEventArgs>(this, "AppStatusChanged");

        if (Model.IsNull()) return;

        // Resets the load flag so the next appearance starts from an unloaded state.
        Model.LoadCompleted = false;

		if (DeviceInfo.Platform == DevicePlatform.iOS)
			MessagingCenter.Instance.Unsubscribe<MainTabPage, AppStateChangeEventArgs>(this, "AppStateChanged");
    }

    private void InitializeTemplate()
    {
        if (IsAHybridWebviewPage) return;

        // Pages that are not hybrid web view pages must use a TemplatedContentView as Content; any
        // other content throws on first appearance.
        if (Content is not TemplatedContentView templateContentView)
            throw new Exception("Content must be a TemplatedContentView!");

        // A tap anywhere on the template sends a PageTappedMessage through the weak-reference
        // messenger.
        templateContentView.GestureRecognizers.Add(new TapGestureRecognizer
        {
            Command = new Command(() => WeakReferenceMessenger.Default.Send(new PageTappedMessage(true)))
        });
        templateContentView.SetModel(Model);
    }

    protected virtual void PageCleanUp() { }
}
