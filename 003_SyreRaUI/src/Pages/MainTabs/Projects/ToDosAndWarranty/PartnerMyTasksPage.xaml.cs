/*
 * Page holding a web view whose back button goes back within the web view before leaving;
 * NavigateBack, an event handler, pops the page.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ToDosAndWarranty;

namespace SyreRa.UI.Pages.MainTabs.Projects.ToDosAndWarranty;

public partial class PartnerMyTasksPage : BaseAppPage<IPartnerMyTasksPageViewModel>
{
    public PartnerMyTasksPage()
    {
        InitializeComponent();
    }

    private async void NavigateBack(object sender, System.EventArgs args)
    {
        await Navigation.PopAsync();
    }

    protected override bool OnBackButtonPressed()
    {
        WebViewControl.WebView.TryGoBack();
        // Only when the web view made no internal back step does the default back handling run.
        return WebViewControl.WebView.CompletedInternalBack || base.OnBackButtonPressed();
    }
}
