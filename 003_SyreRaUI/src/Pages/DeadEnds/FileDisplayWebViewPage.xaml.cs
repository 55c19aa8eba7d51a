/*
 * Shows a full-screen page whose WebView stays hidden behind an activity indicator until a
 * navigation finishes, and darkens the status bar while the page is visible, setting it back to
 * white with dark content when it leaves.
 */
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core;
using SyreRa.Components.Web;
using SyreRa.UI.Entities.PageModels.DeadEnds;

namespace SyreRa.UI.Pages.DeadEnds;

public partial class FileDisplayWebViewPage : ContentPage
{
    public FileDisplayWebViewPage()
    {
        InitializeComponent();

        NavigationPage.SetHasNavigationBar(this, false);

        _statusBarBehavior = new StatusBarBehavior();
        Behaviors.Add(item: _statusBarBehavior);

        // Fires after every navigation, but nothing hides the WebView again, so later loads show
        // no indicator.
        WebView.Navigated += (_, _) =>
        {
            WebView.IsVisible = true;
            ActivityIndicator.IsVisible = false;
        };
    }

    /// <summary>
    /// Created once in the constructor and reused by both appearance handlers.
    /// </summary>
    private readonly StatusBarBehavior _statusBarBehavior;

    protected override void OnAppearing()
    {
        base.OnAppearing();

        _statusBarBehavior.StatusBarColor = Colors.Black;
        _statusBarBehavior.StatusBarStyle = StatusBarStyle.LightContent;
    }


    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        _statusBarBehavior.StatusBarColor = Colors.White;
        _statusBarBehavior.StatusBarStyle = StatusBarStyle.DarkContent;
    }
}
