/*
 * Hosts a page with an embedded web view, where the hardware back button steps back through web
 * history before leaving the page.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;

namespace SyreRa.UI.Pages.MainTabs.Projects.Selections;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SelectionListPage : BaseAppPage<ISelectionListPageViewModel>
{
    public SelectionListPage()
    {
        InitializeComponent();
    }

    private async void NavigateBack(object sender, EventArgs args) => await Navigation.PopAsync();

    protected override bool OnBackButtonPressed()
    {
        WebViewControl.WebView.TryGoBack();
        // True consumes the back press when the web view reports an internal back; otherwise the
        // base handling runs.
        return WebViewControl.WebView.CompletedInternalBack || base.OnBackButtonPressed();
    }
}
