/*
 * Declares the bindable surface of a searchable conversation list page. It carries search text, a
 * title, a no-matches flag and four commands for cancel, search, open and refresh, with
 * conversations grouped under string keys.
 */
using System.Windows.Input;
using SyreRa.UI.Entities.DisplayModels.Communications;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Communications;

public interface IBidConversationsPageViewModel : INavigatingViewModel
{
    bool ShowNoMatchesFoundScreen { get; set; }

    string? SearchBarText { get; set; }

    string? PageTitle { get; set; }

    ICommand CancelSearch { get; }

    ICommand SearchItems { get; }

    ICommand NavigateToConversation { get; }

    ICommand RefreshData { get; }

    /// <summary>
    /// The property is settable, so an implementation may swap in a whole new grouped collection as
    /// well as edit it in place. Each MvvmHelpers Grouping carries a string Key next to its items.
    /// </summary>
    ObservableRangeCollection<Grouping<string, BidConversationDisplayModel>> BidConversations { get; set; }
}
