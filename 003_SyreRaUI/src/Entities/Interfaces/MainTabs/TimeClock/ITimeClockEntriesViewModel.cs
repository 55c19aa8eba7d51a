/*
 * Defines the time entries list model. Entries are grouped under StringGroupModel keys. A search
 * bar has its own text and search, cancel and UI-update commands. There are also refresh, filter
 * and detail navigation commands, and separate screens for no entries and no matches.
 */
using SyreRa.UI.Entities.DisplayModels;
using SyreRa.UI.Entities.DisplayModels.TimeClock;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock
{
    public interface ITimeClockEntriesViewModel : INavigatingViewModel
    {
        ICommand CancelSearch { get; }
        ObservableRangeCollection<Grouping<StringGroupModel, TimeEntryDisplayModel>> EntriesDisplayList { get; }
        ICommand NavigateToEntryDetails { get; }
        ICommand NavigateToFilterPage { get; }
        ICommand RefreshData { get; }
        string SearchBarText { get; set; }
        ICommand SearchEntries { get; }
        bool ShowNoMatchesFoundScreen { get; set; }
        bool ShowSearchBar { get; set; }
        ICommand UpdateSearchUI { get; }
        bool ShowNoEntriesScreen { get; set; }
    }
}
