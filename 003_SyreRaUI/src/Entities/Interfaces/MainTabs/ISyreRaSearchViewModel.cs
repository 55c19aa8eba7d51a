/*
 * Search contract that other page view models extend. It has a search-allowed flag, the search
 * text, a no-matches flag and commands to search, cancel and open a filter page.
 */
using System.Windows.Input;
using SyreRa.UI.Entities.Interfaces.MainTabs;

namespace SyreRa.UI.Entities.Interfaces.MainTabs;

public interface ISyreRaSearchViewModel : INavigatingViewModel
{
    bool CanPerformSearch { get; set; }

    bool ShowNoMatchesFoundScreen { get; set; }

    string? SearchBarText { get; set; }

    ICommand CancelSearch { get; }

    ICommand Search { get; }

    /// <summary>
    /// Unlike the other commands, NavigateToFilterPage has a setter, so an implementing or deriving
    /// page can replace which command is used for filtering.
    /// </summary>
    ICommand NavigateToFilterPage { get; set; }
}
