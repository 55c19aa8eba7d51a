/*
 * Runs the project financials landing page and ties its view model to navigation, page lifecycle
 * and screen size. While the page is visible, it unlocks screen orientation and listens for
 * permission changes and app state messages. When it disappears, it locks orientation back to
 * portrait and removes those subscriptions. If the financials permission is lost, the page is
 * popped through a view model command; when the app resumes, data is reloaded through the Load
 * command.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Xaml;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;
using SyreRa.Core.Entities.Messages;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.EventArgs;

namespace SyreRa.UI.Pages.MainTabs.Projects.Financials.Pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ProjectFinancialsLandingPage : IBaseAppView<IProjectFinancialsLandingPageViewModel>
{
    private double _width;
    private double _height;

    #region Constructor:
    /// <summary>
    /// Gives the view model the page's Navigation so that its commands, such as the permission
    /// pop-out, can navigate from this page.
    /// </summary>
    public ProjectFinancialsLandingPage()
    {
        InitializeComponent();

        // SETUP VIEW MODEL:
        Model.Navigation = Navigation;
    }
    #endregion

    #region On Appearing:
    // ON APPEARING:
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Unlocks Screen orientation:
        WeakReferenceMessenger.Default.Send(new ScreenOrientationMessage(OrientationLockState.Unlocked));

        #region Messenger Methods:

        // Permissions Have Changed Subscription:
        MessagingCenter.Instance.Subscribe<IPermissionsHelper, UserPermissions>(
            this,
            "Permissions Have Changed",
            PermissionsChanged);

        // App State Changed Event:
        MessagingCenter.Instance.Subscribe<MainTabPage, AppStateChangeEventArgs>(this, "AppStateChanged", (s, e) =>
        {
            // APP IS RESUMING:
            if (e.AppState.Equals(AppState.OnResume))
            {
                // LOAD:
                if (Model.Load.CanExecute(null))
                    Model.Load.Execute(null);
            }
        });
        #endregion
    }

    #endregion

    #region On Disappearing:

    // ON DISAPPEARING:
    protected override void OnDisappearing()
    {
        // Removes the subscriptions made in OnAppearing; without this, the permission and resume
        // handlers would keep firing for a page that is no longer shown.
        base.OnDisappearing();

        #region Messenger Methods

        // Unsubscribes:
        MessagingCenter.Instance.Unsubscribe<IPermissionsHelper, UserPermissions>(this, "Permissions Have Changed");

        #endregion
        
        // Locks Screen orientation to portrait mode only:
        WeakReferenceMessenger.Default.Send(new ScreenOrientationMessage(OrientationLockState.LockedToPortraitOnly));
        
        // App State Changed Event:
        MessagingCenter.Instance.Unsubscribe<MainTabPage, AppStateChangeEventArgs>(this, "AppStateChanged");
    }
    #endregion

    #region Methods:

    // PERMISSIONS HAVE CHANGED:
    private void PermissionsChanged(IPermissionsHelper sender, UserPermissions permissions)
    {
        // USER CANNOT VIEW FINANCIALS:
        if (!permissions.CanViewFinancials)
        {
            // Runs the pop-out on the main thread, since the message may arrive off the UI thread
            // and navigation must run on it.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Pops Page out:
                if (Model.PopOutWhenViewFinancialsPermissionDenied.CanExecute(null))
                    Model.PopOutWhenViewFinancialsPermissionDenied.Execute(null);
            });
        }
    }
    #endregion

    #region View Model:
    /// <summary>
    /// Resolved from the service container on every read, so the constructor, lifecycle handlers
    /// and size handler all reach the view model through this property.
    /// </summary>
    public IProjectFinancialsLandingPageViewModel Model => 
        Container.GetService<IProjectFinancialsLandingPageViewModel>();

    object IBaseAppView.Model => Model;
        
    #endregion

    #region Dispose Page
    public void DisposePage()
    {
    }
    #endregion

    #region On Size Allocated | Fire for Screen Orientations:

    /// <summary>
    /// The guard skips repeated calls with an unchanged size; for example, 800 by 400 sets
    /// landscape to true, 400 by 800 sets it to false, and a square size counts as portrait.
    /// </summary>
    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        
        // IF HEIGHT AND WIDTH ARE THE SAME, RETURN:
        if (_width == width && _height == height)
            return;
        
        // Records Width and Height:
        _width = width;
        _height = height;
        
        // SETS IS LANDSCAPE MODE:
        Model.IsLandscapeMode = _width > _height;
    }


    #endregion
}
