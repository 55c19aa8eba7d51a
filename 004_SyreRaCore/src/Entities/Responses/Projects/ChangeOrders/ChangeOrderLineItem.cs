/*
 * One selection line on a change order, with its name, category, chosen option, price, allowance
 * and difference, and the source selection item with its source type.
 */
using SyreRa.Core.Entities.Enums.MainTabs.Projects.SpecsAndSelections;

namespace SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

public class ChangeOrderLineItem
{
    public int ChangeOrderLineItemId { get; set; }

    public string Name { get; set; }

    public string Category { get; set; }

    public string Choice { get; set; }

    public decimal Difference { get; set; }

    public Guid TemporaryGuid { get; set; }

    public decimal Price { get; set; }

    public int Allowance { get; set; }

    public int SelectionItemOId { get; set; }

    public SelectionItemSourceType SelectionItemSourceType { get; set; }
}
