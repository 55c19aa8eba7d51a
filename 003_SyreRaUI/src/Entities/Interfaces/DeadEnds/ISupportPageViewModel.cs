/*
 * Support page contract: commands to call a phone number, send an email, and show a long-press
 * menu for each.
 */
using SyreRa.UI.Entities.Interfaces;
using System.Windows.Input;


namespace SyreRa.UI.Entities.Interfaces.DeadEnds
{
    public interface ISupportPageViewModel : INavigatingViewModel
    {
        ICommand ShowEmailLongPressMenu { get; }
        ICommand ShowPhoneLongPressMenu { get; }
        ICommand CallPhoneNumber { get; }
        ICommand SendEmail { get; }
    }
}
