/*
 * Shows a contact activity in a web view, letting the back button step through web history before
 * leaving the page.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;

namespace SyreRa.UI.Pages.MainTabs.Contacts;

public partial class ContactActivityDetailPage : BaseAppPage<IContactActivityDetailsPageViewModel>
{
    public ContactActivityDetailPage()
    {
        InitializeComponent();
    }
    
    private async void NavigateBack(object sender, EventArgs args)
    {
        await Navigation.PopAsync();
    }

    protected override bool OnBackButtonPressed()
    {
        var currentUrl = WebViewControl.WebView.CurrentUrl.ToLowerInvariant();
        var contactUrl = $"{Model.Url.ToLowerInvariant()}#contactactivity";

        // Both URLs are lowercased, so the match ignores case; at the starting anchor the default
        // back handling runs.
        if (currentUrl == contactUrl)
            return base.OnBackButtonPressed();

        WebViewControl.WebView.TryGoBack();
        // Returning true marks the press as handled, so the page stays open after an internal web
        // step.
        return WebViewControl.WebView.CompletedInternalBack || base.OnBackButtonPressed();
    }
}
