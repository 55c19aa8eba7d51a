/*
 * Defines a searchable picker for time clock items. Items come grouped under string keys. A
 * separate default item has its own description, visibility flag, selected flag and selection
 * command. A flag controls the no-matches screen.
 */
using SyreRa.Components.DisplayModels;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock
{
    public interface ITimeClockSelectableItemsPageViewModel : INavigatingViewModel
    {
        ICommand CancelSearch { get; }
        string DefaultItemDescription { get; set; }
        ICommand DefaultItemSelected { get; }
        ICommand GroupedItemSelected { get; }
        bool IsDefaultItemSelected { get; set; }
        bool IsDefaultItemVisible { get; set; }
        string PageTitle { get; set; }
        string SearchBarText { get; set; }
        ICommand SearchEntries { get; }
        ObservableRangeCollection<Grouping<string, SelectableItemDisplayModel>> SelectableTimeClockItems { get; set; }
        bool ShowNoMatchesScreen { get; set; }
    }
}
