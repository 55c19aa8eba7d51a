/*
 * Contract for a page that lists budget line items as the core response type, not a display model.
 * It also carries a title, the user's currency symbol, and commands to open one item or back out
 * when access is denied.
 */
using SyreRa.Core.Entities.Responses.Projects.Financials;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials
{
    public interface IBudgetMoreDetailsPageViewModel : INavigatingViewModel
    {
        ObservableRangeCollection<BudgetLineItem> BudgetLineItemsList { get; set; }
        ICommand PopOutWhenViewFinancialsPermissionDenied { get; }
        string Title { get; set; }
        string UserCurrencySymbol { get; set; }
        ICommand NavigateToBudgetLineItemDetail { get; }
    }
}
