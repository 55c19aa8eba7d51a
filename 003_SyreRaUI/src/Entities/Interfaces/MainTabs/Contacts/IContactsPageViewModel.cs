/*
 * Declares the contact list page. Contacts are grouped under single-character keys, with search
 * text, a text-changed command and a cancel-search command. The page also has add, select, filter
 * and refresh commands and flags for the add toolbar item and the empty states.
 */
using System.Windows.Input;
using SyreRa.UI.Entities.DisplayModels.Contacts;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;

public interface IContactsPageViewModel : INavigatingViewModel
{
    ICommand AddContact { get; }

    ICommand CancelSearch { get; }

    /// <summary>
    /// Grouping keys are char, so each section header is a single character.
    /// </summary>
    ObservableRangeCollection<Grouping<char, FullContactDisplayModel>> Contacts { get; }

    ICommand ItemSelected { get; }

    ICommand NavigateToFilterPage { get; }

    ICommand RefreshData { get; }

    string? SearchText { get; set; }

    bool ShowAddToolbarItem { get; }

    bool ShowNoMatchesFoundScreen { get; set; }

    ICommand TextChanged { get; }

    /// <summary>
    /// ShowNoContactsScreen is get-only, while ShowNoMatchesFoundScreen is settable, so only the
    /// no-matches state can be set through the interface.
    /// </summary>
    bool ShowNoContactsScreen { get; }
}
