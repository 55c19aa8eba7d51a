/*
 * Contract for a searchable, navigable page view model where items are chosen from a list grouped
 * by string key, ending with a Done toolbar command.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.Enums.Shared;
using SyreRa.UI.Entities.Interfaces.MainTabs;
using MvvmHelpers;
using System.Linq;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.Shared;

public interface IDefaultOneRowMultiSelectableItemsListPageViewModel :
    ISyreRaSearchViewModel,
    INavigatingViewModel
{
    /// <summary>
    /// Each grouping pairs a string key with its items, so a grouped list view can show one section
    /// per key.
    /// </summary>
    ObservableRangeCollection<IGrouping<string, SelectableItemDisplayModel>> DisplayList { get; set; }

    string PageTitle { get; set; }

    bool IsSearchEnabled { get; set; }

    ICommand HandleListItemSelected { get; }

    ICommand HandleDoneToolbarSelected { get; }
}
