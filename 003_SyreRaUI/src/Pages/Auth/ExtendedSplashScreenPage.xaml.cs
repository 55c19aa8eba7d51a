using SyreRa.UI.Entities.Interfaces.Auth;

namespace SyreRa.UI.Pages.Auth;

/// <summary>
/// The app's first page: its view model checks the saved sign-in and moves on to the right page.
/// </summary>
public partial class ExtendedSplashScreenPage : BaseAppPage<IExtendedSplashScreenViewModel>
{
    public ExtendedSplashScreenPage()
    {
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);
    }
}
