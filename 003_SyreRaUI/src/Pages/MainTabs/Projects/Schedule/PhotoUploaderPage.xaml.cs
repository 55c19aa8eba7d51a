/*
 * Shows a page built around a web view control, and lets the hardware back button step back
 * through web history before leaving the page.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using UI.UI.WebViewRelated;
using Page = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule;

public partial class PhotoUploaderPage : BaseAppPage<IPhotoUploaderWebViewPageViewModel>
{
    public PhotoUploaderPage(ParentPageKey key)
    {
        SetPageKey(key);
        InitializeComponent();
    }
    
    /// <summary>
    /// Event handler that pops this page off the navigation stack.
    /// </summary>
    private async void NavigateBack(object sender, EventArgs args)
    {
        await Navigation.PopAsync();
    }

    protected override bool OnBackButtonPressed()
    {
        WebViewControl.WebView.TryGoBack();
        // If the web view reports an internal back step, returning true keeps this page open.
        // Otherwise the default back behavior applies.
        return WebViewControl.WebView.CompletedInternalBack ||  base.OnBackButtonPressed();
    }
}
