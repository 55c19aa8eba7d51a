/*
 * View model for a maintenance page that shows a message and a SkiaSharp Lottie animation loaded
 * from file, with a command back to sign-in.
 */
using SyreRa.UI.Entities.Interfaces;
using SkiaSharp.Extended.UI.Controls;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.DeadEnds
{
    public interface IMaintenancePageViewModel : INavigatingViewModel
    {
        bool IsEnvironmentSelectorVisible { get; }
        string Message { get; }
        SKFileLottieImageSource ImageSource { get; }
        ICommand NavigateToSignInPage { get; }
    }
}
