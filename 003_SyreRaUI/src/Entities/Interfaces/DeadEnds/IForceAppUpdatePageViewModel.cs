/*
 * View model for a forced-update page: commands to open the store or sign out, plus an environment
 * selector flag.
 */
using System.Windows.Input;
using SyreRa.UI.Entities.Interfaces;

namespace SyreRa.UI.Entities.Interfaces.DeadEnds
{
    public interface IForceAppUpdatePageViewModel : INavigatingViewModel
    {
        bool IsEnvironmentSelectorVisible { get; }
        ICommand OpenStore { get; }
        ICommand SignOut { get; }
    }
}
