using SyreRa.UI.Entities.Interfaces.Auth;

namespace SyreRa.UI.Pages.Auth;

/// <summary>
/// Shown when the start-up sign-in could not reach the server; Retry signs in again.
/// </summary>
public partial class RetrySignInPage : BaseAppPage<IRetrySignInPageViewModel>
{
    public RetrySignInPage()
    {
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);
    }
}
