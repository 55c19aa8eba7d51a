/*
 * A files page whose back button first steps back inside its web view, leaving the page only when
 * that navigation did not happen.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Files;

namespace SyreRa.UI.Pages.MainTabs.Projects.Files;

public partial class FilesListPage : BaseAppPage<IFilesListPageViewModel>
{
    public FilesListPage()
    {
        InitializeComponent();
    }
    
    private async void NavigateBack(object sender, EventArgs args)
    {
        await Navigation.PopAsync();
    }

    protected override bool OnBackButtonPressed()
    {
        WebViewControl.WebView.TryGoBack();
        // Short-circuit: when the web view went back internally, true is returned and the default
        // handling is skipped.
        return WebViewControl.WebView.CompletedInternalBack || base.OnBackButtonPressed();
    }
}
