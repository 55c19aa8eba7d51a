/*
 * Defines the time clock landing page: a list of tab models and a command to add a new time entry.
 */
using SyreRa.UI.Entities.ViewModels;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock
{
    public interface ITimeClockLandingPageViewModel : INavigatingViewModel
    {
        ICommand AddNewTimeEntry { get; }
        ObservableRangeCollection<CustomTabViewModel> TabsList { get; }
    }
}
