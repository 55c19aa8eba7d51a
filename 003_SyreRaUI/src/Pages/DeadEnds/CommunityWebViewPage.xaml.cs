/*
 * Lets the user step back through a web view's own history before leaving the page, for both the
 * hardware back press and the back button handler. The page closes only when that internal back
 * did not complete or navigation failed, through default back handling or the view model's pop
 * command.
 */
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.DeadEnds;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CommunityWebViewPage 
		: BaseAppPage<Entities.Interfaces.DeadEnds.ICommunityWebViewPageViewModel>
{
    public CommunityWebViewPage()
    {
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);
    }

    protected override bool OnBackButtonPressed()
    {
        WebViewControl.WebView?.TryGoBack();
        // Returning true consumes the press, so the page stays open after the web view moved back
        // one entry.
        if (WebViewControl.WebView != null && WebViewControl.WebView.CompletedInternalBack && !WebViewControl.WebView.NavigationFailed)
            return true;

        return base.OnBackButtonPressed();
    }

    private async void BackButton_OnClicked(object sender, EventArgs e)
    {
        WebViewControl.WebView.TryGoBack();
        if (WebViewControl.WebView.CompletedInternalBack && !WebViewControl.WebView.NavigationFailed)
            return;
        await PopPageAsync();
    }

    private async Task PopPageAsync()
    {
        await Task.CompletedTask;
        // Checking CanExecute first means the page stays open when the command refuses to run.
        if (Model.PopReadOnlyWebViewPage.CanExecute(null))
            Model.PopReadOnlyWebViewPage.Execute(null);
    }
}
