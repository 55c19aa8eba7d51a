/*
 * Declares the change order list page on top of the shared search contract. It has title and
 * subtitle text, change orders grouped by string keys and an empty-state flag with its text. It
 * also holds a currency symbol, create button text and toolbar icon source, two permission flags,
 * and refresh, details and add commands.
 */
using System.Windows.Input;
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

/// <summary>
/// Through ISyreRaSearchViewModel it also gets the search text, no-matches flag and cancel, search
/// and filter navigation commands.
/// </summary>
public interface IChangeOrderListPageViewModel : ISyreRaSearchViewModel
{
    string? PageTitle { get; set; }

    string? PageSubTitle { get; set; }

    ObservableRangeCollection<Grouping<string, ChangeOrderItemDisplayModel>> ChangeOrderList { get; set; }

    bool ShowNoChangeOrdersScreen { get; set; }

    ICommand RefreshChangeOrders { get; }

    ICommand NavigateToChangeOrderDetails { get; }

    string? NoChangeOrdersForProjectText { get; set; }

    string? ProjectCurrencySymbol { get; set; }

    string? CreateChangeOrderButtonText { get; set; }

    /// <summary>
    /// CanUserEditFinancials and CanUsersAddEditChangeOrders are separate flags, so financial
    /// editing and change order creation can be allowed on their own.
    /// </summary>
    bool CanUserEditFinancials { get; set; }

    string? CreateChangeOrderToolbarIconSource { get; set; }

    ICommand AddChangeOrder { get; }

    bool CanUsersAddEditChangeOrders { get; set; }
}
