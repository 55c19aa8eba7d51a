/*
 * Loads this page's XAML, typed to its view model interface, and removes the page from the
 * navigation stack when its back handler fires.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

public partial class ChangeOrderDetailsWebViewPage : BaseAppPage<IChangeOrderDetailsWebViewPageViewModel>
{
    public ChangeOrderDetailsWebViewPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// This is an async void event handler, so the event's sender cannot await it or catch a
    /// failure from PopAsync.
    /// </summary>
    private async void NavigateBack(object sender, EventArgs args)
    {
        await Navigation.PopAsync();
    }
}
