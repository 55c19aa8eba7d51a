/*
 * Builds its XAML layout when constructed and removes itself from the navigation stack when the
 * back handler fires.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.CeoDashboard;

namespace SyreRa.UI.Pages.MainTabs.CeoDashboard;

public sealed partial class CeoDashboardPage : BaseAppPage<ICeoDashboardPageViewModel>
{
    public CeoDashboardPage()
    {
        InitializeComponent();
    }
    
    /// <summary>
    /// Async void matches the event-handler signature, so no caller awaits the pop.
    /// </summary>
    private async void NavigateBack(object sender, EventArgs args)
    {
        await Navigation.PopAsync();
    }
}
