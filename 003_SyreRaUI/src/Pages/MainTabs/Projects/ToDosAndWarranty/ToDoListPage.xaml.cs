/*
 * Page hosting a web view, where the hardware back button first tries the web view's own back
 * navigation and a separate handler pops the page off the navigation stack.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ToDosAndWarranty;
using UI.UI.WebViewRelated;

namespace SyreRa.UI.Pages.MainTabs.Projects.ToDosAndWarranty;

public partial class ToDoListPage : BaseAppPage<IToDoListPageViewModel>
{
    public ToDoListPage()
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
        // Returning true consumes the back press once CompletedInternalBack is set; otherwise the
        // base handler decides.
        return WebViewControl.WebView.CompletedInternalBack || base.OnBackButtonPressed();
    }
}
