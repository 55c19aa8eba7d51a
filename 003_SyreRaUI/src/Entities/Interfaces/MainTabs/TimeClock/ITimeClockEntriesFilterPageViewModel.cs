/*
 * Defines the employee filter for time clock entries: employees grouped under string headers and a
 * command that fires when one is selected.
 */
using SyreRa.Components.DisplayModels;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock
{
    public interface ITimeClockEntriesFilterPageViewModel : INavigatingViewModel
    {
        ObservableRangeCollection<Grouping<string, SelectableItemDisplayModel>> EmployeesList { get; set; }
        ICommand EmployeeSelected { get; }
    }
}
