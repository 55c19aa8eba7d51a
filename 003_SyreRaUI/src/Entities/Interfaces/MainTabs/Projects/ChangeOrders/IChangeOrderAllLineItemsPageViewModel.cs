/*
 * Read-only line item list for a change order, with the project's currency symbol for formatting
 * amounts.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

public interface IChangeOrderAllLineItemsPageViewModel : INavigatingViewModel
{
    ObservableRangeCollection<ChangeOrderLineItemDisplayModel> LineItemsList { get; }

    string ProjectCurrencySymbol { get; }
}
