/*
 * Contract for a searchable, navigable page view model that shows a single-row list of selectable
 * items, with a title, page type and currency symbol set from outside and a flag for an empty-list
 * screen.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.Enums.Shared;
using SyreRa.UI.Entities.Interfaces.MainTabs;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.Shared;

public interface IDefaultOneRowDisplayListPageViewModel :
    ISyreRaSearchViewModel,
    INavigatingViewModel
{
    ObservableRangeCollection<SelectableItemDisplayModel> DisplayList { get; set; }

    string ProjectCurrencySymbol { get; set; }

    string PageTitle { get; set; }

    DefaultOneRowListPageType PageType { get; set; }

    bool IsSearchEnabled { get; set; }

    ICommand HandleListItemSelected { get; }

    /// <summary>
    /// Nothing ties this flag to DisplayList, so implementers must keep it in step with the list's
    /// contents.
    /// </summary>
    bool ShowNoItemsScreen { get; set; }
}
