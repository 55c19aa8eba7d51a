using SyreRa.UI.Entities.Interfaces.DeadEnds;

namespace SyreRa.UI.Pages.Auth;

/// <summary>
/// Shown while the app is offline or the site is under maintenance; Retry starts over from the
/// splash page.
/// </summary>
public partial class MaintenancePage : BaseAppPage<IMaintenancePageViewModel>
{
    public MaintenancePage()
    {
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);
    }
}
