/*
 * Contract for a purchase order's payments-or-credits page: an observable list of two-row amount
 * display models, with the currency symbol and page title.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders
{
    public interface IPurchaseOrderPaymentsAndCreditsPageViewModel : INavigatingViewModel
    {
        ObservableRangeCollection<DefaultTwoRowAmountDisplayModel> PaymentsOrCreditsDisplayList { get; set; }
        string CurrencySymbol { get; set; }
        string PageTitle { get; set; }
    }
}
