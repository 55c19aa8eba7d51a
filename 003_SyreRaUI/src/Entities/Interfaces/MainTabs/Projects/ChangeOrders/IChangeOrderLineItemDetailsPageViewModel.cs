/*
 * Detail contract for one change order line item. It has the item model, three decimal amounts
 * with their two label strings, the project currency and a page title.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

public interface IChangeOrderLineItemDetailsPageViewModel : INavigatingViewModel
{
    ChangeOrderLineItemDisplayModel LineItemDisplay { get; set; }

    /// <summary>
    /// The paired names show that each amount and its label may stand for one of two fields. The
    /// display text strings carry the label that matches whichever value is held.
    /// </summary>
    decimal ClientPriceOrRevisedBudget { get; set; }

    decimal AllowanceOrBudget { get; set; }

    decimal DifferenceAmount { get; set; }

    string AllowanceOrBudgetDisplayText { get; set; }

    string ClientPriceOrRevisedBudgetDisplayText { get; set; }

    string ProjectCurrency { get; set; }

    string PageTitle { get; set; }
}
