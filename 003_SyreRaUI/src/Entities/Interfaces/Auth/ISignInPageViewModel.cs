/*
 * Sign-in view model contract built on INavigatingViewModel: bindable email and password text,
 * read-only state flags for signing in, password visibility, the reset screen and the environment
 * selector, and commands to sign in, reset a password and switch screen context.
 */
using System.Windows.Input;
using SyreRa.UI.Entities.Interfaces;

namespace SyreRa.UI.Entities.Interfaces.Auth
{
    public interface ISignInPageViewModel : INavigatingViewModel
    {
        string EmailAddress { get; set; }
        bool IsSigningIn { get; }
        bool IsEnvironmentSelectorVisible { get; }
        string Password { get; set; }
        ICommand ResetPassword { get; }
        bool ShowPassword { get; }
        bool ShowResetScreen { get; }
        ICommand SignIn { get; }
        ICommand SwitchScreenContext { get; }
    }
}
