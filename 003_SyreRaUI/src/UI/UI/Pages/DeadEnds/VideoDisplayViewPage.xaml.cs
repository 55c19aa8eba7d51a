/*
 * A full-screen page that hides the navigation bar and, while shown, broadcasts a landscape
 * orientation lock and sets a black status bar with light content. On leaving, it broadcasts
 * portrait and restores a white bar with dark content.
 */
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.Messaging;
using SyreRa.Core.Entities.Messages;
using SyreRa.UI.Pages;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace UI.UI.Pages.DeadEnds;

public partial class VideoDisplayViewPage : ContentPage, IFullScreenPage
{
    /// <summary>
    /// Kept so both lifecycle handlers restyle the same attached behavior instance.
    /// </summary>
    private readonly StatusBarBehavior _statusBarBehavior;

    public VideoDisplayViewPage()
    {
        InitializeComponent();

        NavigationPage.SetHasNavigationBar(this, false);

        _statusBarBehavior = new StatusBarBehavior();
        Behaviors.Add(_statusBarBehavior);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Only registered recipients of this message apply the lock.
        WeakReferenceMessenger.Default.Send(new ScreenOrientationMessage(OrientationLockState.Landscape));
        _statusBarBehavior.StatusBarColor = Colors.Black;
        _statusBarBehavior.StatusBarStyle = StatusBarStyle.LightContent;
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Reverses what OnAppearing set.
        WeakReferenceMessenger.Default.Send(new ScreenOrientationMessage(OrientationLockState.Portrait));
        _statusBarBehavior.StatusBarColor = Colors.White;
        _statusBarBehavior.StatusBarStyle = StatusBarStyle.DarkContent;
    }

    #region IFullScreenPage

    /// <summary>
    /// Matches the black status bar shown on this page.
    /// </summary>
    public Color DecorBackgroundColor => Colors.Black;

    #endregion
}
