using SyreRa.UI.Entities.Interfaces.Auth;

namespace SyreRa.UI.Pages.Auth;

/// <summary>
/// Sign-in with email and password, the reset-password screen, and in Debug the server
/// environment picker.
/// </summary>
public partial class SignInPage : BaseAppPage<ISignInPageViewModel>
{
    public SignInPage()
    {
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);
    }
}
