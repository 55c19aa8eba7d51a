/*
 * Search page contract for choosing a purchase order assignee. It holds AssignedToAnyoneFilterRow
 * apart from the user list, plus a title, a no-matches flag, and a command back to the filter
 * page.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders
{
    public interface IPurchaseOrdersAssigneeFilterPageViewModel : ISyreRaSearchViewModel
    {
        SelectableUserDisplayModel AssignedToAnyoneFilterRow { get; set; }
        ObservableRangeCollection<SelectableUserDisplayModel> AssignableUsersDisplayList { get; set; }
        ICommand PopoutToPurchaseOrdersFilterPage { get; }
        string PageTitle { get; set; }
        bool ShowNoMatchesFoundScreen { get; set; }
    }
}
