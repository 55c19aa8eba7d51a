/*
 * Android page handler that recolours the window's decor view and navigation bar for each page and
 * puts the previous colours back on disconnect. On connect it first takes a snapshot of the
 * current system UI state. Full-screen pages then get black, ordinary pages get white with dark
 * icons, and pages inside a TabbedPage get a transparent bar. Ordinary pages that are neither
 * modal nor tabbed also have the bottom inset added to their bottom margin.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using AndroidX.Core.View;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Platform = Microsoft.Maui.ApplicationModel.Platform;
using _Color = Microsoft.Maui.Graphics.Color;
using _Colors = Microsoft.Maui.Graphics.Colors;
using SyreRa.UI.Pages;
using MAUI;

namespace SyreRa.Components.Android.Handlers;
public class CustomPageHandler : PageHandler
{
    /// <summary>
    /// The decor view is kept so the restore step recolours the same view after disconnect.
    /// </summary>
    private global::Android.Views.View? _decor;
    /// <summary>
    /// In the snapshot fields, null means not yet captured. Only the first captured value is kept,
    /// so repeated saves cannot overwrite the earlier colours.
    /// </summary>
    private _Color? _previousDecorColor;
    private int? _previousNavBarColor;
    private int? _previousStatusBarColor;
    private int? _previousInsetsAppearance;
    private bool? _previousNavIconsDark;

    protected override void ConnectHandler(ContentViewGroup platformView)
    {
        base.ConnectHandler(platformView);

        if (VirtualView is not Page mauiPage)
            return;

        var window = Platform.CurrentActivity?.Window;
        if (window == null) return;

        // Must be set before SaveSystemUiState, which reads this view's background.
        _decor = window.DecorView;
        SaveSystemUiState(window);

        var isFullScreen = mauiPage is IFullScreenPage;
        var hasBottomNav = HasBottomNav(mauiPage);

        _decor?.SetBackgroundColor(isFullScreen ? _Colors.Black.ToPlatform() : _Colors.White.ToPlatform());

        if (isFullScreen)
        {
            window.SetNavigationBarColor(_Colors.Black.ToPlatform());
            SetNavBarIcons(window, false);
        }
        else if (!hasBottomNav)
        {
            window.SetNavigationBarColor(_Colors.White.ToPlatform());
            SetNavBarIcons(window, true);
        }
        else
        {
            window.SetNavigationBarColor(global::Android.Graphics.Color.Transparent);
        }

        // Stops the system from drawing its own contrast scrim behind the navigation bar over the
        // colour chosen above.
        window.NavigationBarContrastEnforced = false;
        _decor?.RequestApplyInsets();

        if (isFullScreen || IsModal(mauiPage) || hasBottomNav)
            return;

        int extraBottom = Helper.BottomInset;

        // Runs later on the view's message queue. Only margin-type layout parameters get the extra
        // space; for example, a 48 px inset raises a 0 margin to 48.
        platformView.Post(() =>
        {
            if (platformView.LayoutParameters is global::Android.Views.ViewGroup.MarginLayoutParams lp)
            {
                lp.BottomMargin += extraBottom;
                platformView.LayoutParameters = lp;
                platformView.RequestLayout();
            }
        });
    }

    protected override void DisconnectHandler(ContentViewGroup platformView)
    {
        base.DisconnectHandler(platformView);

        var window = Platform.CurrentActivity?.Window;
        if (window == null) return;

        // Only the captured values are restored. The colour snapshots are then cleared, so a later
        // connect captures them again.
        RestoreSystemUiState(window);

        _decor = null;
        _previousDecorColor = null;
        _previousNavBarColor = null;
        _previousStatusBarColor = null;
        _previousInsetsAppearance = null;
    }

    private void SaveSystemUiState(global::Android.Views.Window window)
    {
        // The decor colour is captured only when the background is a plain ColorDrawable. Any
        // other background is neither saved nor restored.
        if (_decor?.Background is ColorDrawable drawable)
        {
            if (_previousDecorColor == null)
                _previousDecorColor = drawable.Color.ToColor();
        }
            

        if (_previousNavBarColor == null)
            _previousNavBarColor = window.NavigationBarColor;

        if (_previousStatusBarColor == null)
            _previousStatusBarColor = window.StatusBarColor;

        var insetsController = WindowCompat.GetInsetsController(window, window.DecorView);
        if (_previousNavIconsDark == null)
            _previousNavIconsDark = insetsController?.AppearanceLightNavigationBars;
    }

    private void RestoreSystemUiState(global::Android.Views.Window window)
    {
        if (_previousDecorColor != null)
            _decor?.SetBackgroundColor(_previousDecorColor.ToPlatform());

        if (_previousNavBarColor != null)
            window.SetNavigationBarColor(new global::Android.Graphics.Color(_previousNavBarColor.Value));

        if (_previousStatusBarColor != null)
            window.SetStatusBarColor(new global::Android.Graphics.Color(_previousStatusBarColor.Value));
            
        if (_previousNavIconsDark != null)
            SetNavBarIcons(window, _previousNavIconsDark.Value);

        _decor?.RequestApplyInsets();
    }

    /// <summary>
    /// darkIcons maps to AppearanceLightNavigationBars: true gives dark icons meant for a light
    /// bar.
    /// </summary>
    private static void SetNavBarIcons(global::Android.Views.Window window, bool darkIcons)
    {
        var insetsController = WindowCompat.GetInsetsController(window, window.DecorView);
        if (insetsController == null) return;

        insetsController.AppearanceLightNavigationBars = darkIcons;
    }

    private static bool HasBottomNav(Page page)
    {
        // Walks up the parent chain; any TabbedPage ancestor counts as bottom navigation.
        var node = page.Parent;
        while (node != null)
        {
            if (node is TabbedPage)
                return true;
            node = node.Parent;
        }
        return false;
    }

    private static bool IsModal(Page page)
    {
        // Only the first application window's modal stack is checked.
        var nav = Microsoft.Maui.Controls.Application.Current?.Windows.FirstOrDefault()?.Navigation;
        if (nav?.ModalStack == null)
            return false;
        // A page counts as modal if it is itself on the modal stack, if it is the current or a
        // stacked page of a modal NavigationPage, or if it has a modal page among its ancestors.
        foreach (var modalPage in nav.ModalStack)
        {
            if (modalPage == page)
                return true;
                  
            if (modalPage is NavigationPage navPage)
            {
                if (navPage.CurrentPage == page)
                    return true;

                if (navPage.Navigation?.NavigationStack?.Contains(page) == true)
                    return true;
            }
              
            var parent = page.Parent;
            while (parent != null)
            {
                if (parent == modalPage)
                    return true;
                parent = parent.Parent;
            }
        }
        return false;
    }
}
